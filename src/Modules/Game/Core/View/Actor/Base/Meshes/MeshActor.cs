using UnityEngine;

namespace Modules.Game.Core.View.Actor.Base.Meshes
{
    /// <summary>
    /// Actor drawn by the mesh filter and mesh renderer on its own object.
    /// </summary>
    public class MeshActor : GameActor
    {
        #region Properties

        public MeshFilter MeshFilter
        {
            get
            {
                return _meshFilter;
            }
        }

        #endregion

        #region Variables

        protected MeshFilter _meshFilter;
        protected MeshRenderer _meshRenderer;

        #endregion

        #region Methods
        #region Inherited methods

        protected override void Initialize()
        {
            base.Initialize();

            _meshFilter = GetComponent<MeshFilter>();
            _meshRenderer = GetComponent<MeshRenderer>();
        }

        #endregion

        public void SetMesh( Mesh mesh )
        {
            _meshFilter.sharedMesh = mesh;
        }

        public override void SetColor( Color color )
        {
            // Reading .material gives this renderer its own copy, so other meshes keep their colour.
            _meshRenderer.material.color = color;

            base.SetColor( color );
        }

        #endregion
    }
}
