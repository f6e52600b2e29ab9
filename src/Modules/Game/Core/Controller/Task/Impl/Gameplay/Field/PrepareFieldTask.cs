/*
 * Builds the field's visuals: a backdrop made of three combined meshes (face, outline and dim) and
 * a view for each non-empty tile. CombineBackdropLayer visits every grid cell and picks backdrop
 * pieces from the tile's neighbour flags. Each piece prefab is instantiated once, moved to each
 * cell that needs it and snapshotted into a CombineInstance list, so each layer becomes a single
 * mesh instead of many actors. The piece actors are removed once snapshotted, and the combined
 * meshes go to three layer actors that then take colour and depth from the field settings. Release
 * empties the cache and the lists built for the run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.type;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Grid.Types;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Data.Types.Const.Assets;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Base.Meshes;
using Modules.Game.Core.View.Actor.Extensions;
using Modules.Game.Core.View.Actor.Views;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Field
{
    public class PrepareFieldTask : GameTask
    {
        #region Fields public methods

        /// <summary>
        /// One mesh actor per piece prefab name, reused for every cell that needs that piece. It
        /// exists only to supply a mesh and a transform to snapshot.
        /// </summary>
        private Dictionary<string, MeshActor> _backdropCache;
        /// <summary>
        /// Face-layer snapshots, one mesh plus stage-relative matrix per placed piece, merged into
        /// one mesh in CreateBackdrop.
        /// </summary>
        private List<CombineInstance> _backdropFaceCombine;
        /// <summary>
        /// Inner pieces add to the face list only, so this list holds only border, corner-fill and
        /// empty-corner outlines.
        /// </summary>
        private List<CombineInstance> _backdropOutlineCombine;
        /// <summary>
        /// Filled only by the center piece of empty cells flagged isEmptyInner.
        /// </summary>
        private List<CombineInstance> _backdropDimCombine;

        public PrepareFieldTask(GameContext gameContext)
            : base(gameContext)
        {
        }

        protected override void Execute()
        {
            // The cache and lists must exist before PrepareBackdrop, because CombineBackdropPiece
            // writes to them without null checks.
            _backdropCache = new Dictionary<string, MeshActor>();
            _backdropFaceCombine = new List<CombineInstance>();
            _backdropOutlineCombine = new List<CombineInstance>();
            _backdropDimCombine = new List<CombineInstance>();

            var tiles = _gameCacheModel.Tiles;
            // The backdrop is built first, then the tile views, and both read the same cached tile
            // grid.
            PrepareBackdrop(tiles);
            PrepareTiles(tiles);
        }

        protected override void Release()
        {
            // The null checks let Release run even when Execute never did.
            if (_backdropCache != null)
            {
                _backdropCache.Clear();
            }

            _backdropCache = null;

            if (_backdropFaceCombine != null)
            {
                _backdropFaceCombine.Clear();
            }

            _backdropFaceCombine = null;

            if (_backdropOutlineCombine != null)
            {
                _backdropOutlineCombine.Clear();
            }

            _backdropOutlineCombine = null;

            if (_backdropDimCombine != null)
            {
                _backdropDimCombine.Clear();
            }

            _backdropDimCombine = null;

            base.Release();
        }

        #endregion

        #region Fields private methods

        private void PrepareBackdrop(GTile[,] tiles)
        {
            // These three layer actors are kept and each receives one combined mesh. Only the
            // per-prefab piece actors are removed later.
            var backdropFace = _actorManagerService.Create<MeshActor>(PrefabLibrary.BackdropFace);
            var backdropOutline = _actorManagerService.Create<MeshActor>(PrefabLibrary.BackdropOutline);
            var backdropDim = _actorManagerService.Create<MeshActor>(PrefabLibrary.BackdropDim);
            var container = _actorProviderService.GetContainer();

            _actorContainerService.AddToContainer(container, backdropFace);
            _actorContainerService.AddToContainer(container, backdropOutline);
            _actorContainerService.AddToContainer(container, backdropDim);

            // A layer that collected no pieces gets no SetMesh call.
            CreateBackdrop(tiles, backdropFace, backdropOutline, backdropDim);

            var fieldSettings = _gameSettingsModel.FieldSettings;
            backdropFace.SetColor(fieldSettings.BackdropFaceColor);
            backdropOutline.SetColor(fieldSettings.BackdropOutlineColor);
            backdropDim.SetColor(fieldSettings.BackdropDimColor);

            // Each layer gets its own local Z from SortingLayers, which separates the three layers
            // in depth.
            backdropFace.SetLocalZ(SortingLayers.BackdropFace);
            backdropOutline.SetLocalZ(SortingLayers.BackdropOutline);
            backdropDim.SetLocalZ(SortingLayers.BackdropDim);
        }

        private void PrepareTiles(GTile[,] tiles)
        {
            var target = _coreProviderService.GetTarget();
            // Only a RECIPE_SPECIAL target turns on the bottom-row flag that is passed to every
            // tile view.
            var isBottomRowTarget = target.type == TypeTarget.RECIPE_SPECIAL;
            CreateTiles(tiles, isBottomRowTarget);
        }

        private void CreateTiles(GTile[,] tiles, bool isBottomRowTarget)
        {
            // Dimension 0 is treated as columns and dimension 1 as rows, so tiles[i, j] is column
            // i, row j.
            var columns = tiles.GetLength(0);
            var rows = tiles.GetLength(1);
            for (var i = 0; i < columns; i++)
            for (var j = 0; j < rows; j++)
            {
                var tile = tiles[i, j];
                // Empty cells get no tile view, although they can still receive backdrop pieces.
                if (tile.isEmpty)
                    continue;
                // Gives an alternating pattern: (0,0) and (1,1) yield true, while (1,0) and (0,1)
                // yield false.
                var isCheckered = (i + j) % 2 == 0;
                _tileViewProviderService.CreateView(tile, isCheckered, isBottomRowTarget, true, true);
            }
        }

        private void CreateBackdrop(GTile[,] tiles, MeshActor backdropFace, MeshActor backdropOutline, MeshActor backdropDim)
        {
            // Fills the three snapshot lists and removes the temporary piece actors.
            CombineBackdropLayer(tiles);

            // Skipping an empty list avoids combining nothing and leaves that layer actor's mesh
            // untouched.
            if (_backdropFaceCombine.Count != 0)
            {
                var backdropFaceMesh = new Mesh();
                // CombineMeshes is called with its defaults, so each snapshot is transformed by
                // its matrix and all are merged into one submesh.
                backdropFaceMesh.CombineMeshes(_backdropFaceCombine.ToArray());
                SetCombinedMesh(backdropFace, backdropFaceMesh, false);
            }

            if (_backdropOutlineCombine.Count != 0)
            {
                var backdropOutlineMesh = new Mesh();
                backdropOutlineMesh.CombineMeshes(_backdropOutlineCombine.ToArray());
                SetCombinedMesh(backdropOutline, backdropOutlineMesh, false);
            }

            if (_backdropDimCombine.Count != 0)
            {
                var backdropDimMesh = new Mesh();
                backdropDimMesh.CombineMeshes(_backdropDimCombine.ToArray());
                SetCombinedMesh(backdropDim, backdropDimMesh, false);
            }
        }

        /// <summary>
        /// Visits every cell, empty ones included. A tile cell gets one piece per corner, chosen
        /// from that corner's two orthogonal neighbours and its diagonal. An empty cell gets a
        /// concave corner piece wherever both orthogonal neighbours on that corner are tiles, plus
        /// a dim center piece if isEmptyInner is set.
        /// </summary>
        private void CombineBackdropLayer(GTile[,] tiles)
        {
            var columns = tiles.GetLength(0);
            var rows = tiles.GetLength(1);
            for (var i = 0; i < columns; i++)
            for (var j = 0; j < rows; j++)
            {
                var tile = tiles[i, j];
                var position = tile.position;
                var isTile = !tile.isEmpty;
                var hasTileTop = tile.hasTileTop;
                var hasTileDown = tile.hasTileDown;
                var hasTileLeft = tile.hasTileLeft;
                var hasTileRight = tile.hasTileRight;
                var hasTileTopLeft = tile.hasTileTopLeft;
                var hasTileTopRight = tile.hasTileTopRight;
                var hasTileDownLeft = tile.hasTileDownLeft;
                var hasTileDownRight = tile.hasTileDownRight;
                var empty = tile.isEmptyInner;

                if (isTile)
                {
                    // Top-left corner: with no top, left or top-left tile it gets a corner fill,
                    // and with top only it gets BorderLBT. With left only it gets BorderTRL. Any
                    // other mix, such as both sides or the diagonal present, gives InnerTL, which
                    // has no outline piece.
                    if (hasTileTop || hasTileLeft || hasTileTopLeft)
                    {
                        if (!hasTileLeft && !hasTileTopLeft)
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceBorderLBT, position, _backdropFaceCombine);
                            CombineBackdropPiece(PrefabLibrary.BackdropOutlineBorderLBT, position, _backdropOutlineCombine);
                        }
                        else if (!hasTileTop && !hasTileTopLeft)
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceBorderTRL, position, _backdropFaceCombine);
                            CombineBackdropPiece(PrefabLibrary.BackdropOutlineBorderTRL, position, _backdropOutlineCombine);
                        }
                        else
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceInnerTL, position, _backdropFaceCombine);
                        }
                    }
                    else
                    {
                        // Neither side nor the diagonal has a tile, so a corner-fill piece goes
                        // into both the face and outline lists.
                        CombineBackdropPiece(PrefabLibrary.BackdropFaceCornerFillTL, position, _backdropFaceCombine);
                        CombineBackdropPiece(PrefabLibrary.BackdropOutlineCornerFillTL, position, _backdropOutlineCombine);
                    }

                    // The top-right corner uses the same rule with right in place of left, so
                    // right only gives BorderTLR and top only gives BorderRBT.
                    if (hasTileTop || hasTileRight || hasTileTopRight)
                    {
                        if (!hasTileRight && !hasTileTopRight)
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceBorderRBT, position, _backdropFaceCombine);
                            CombineBackdropPiece(PrefabLibrary.BackdropOutlineBorderRBT, position, _backdropOutlineCombine);
                        }
                        else if (!hasTileTop && !hasTileTopRight)
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceBorderTLR, position, _backdropFaceCombine);
                            CombineBackdropPiece(PrefabLibrary.BackdropOutlineBorderTLR, position, _backdropOutlineCombine);
                        }
                        else
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceInnerTR, position, _backdropFaceCombine);
                        }
                    }
                    else
                    {
                        CombineBackdropPiece(PrefabLibrary.BackdropFaceCornerFillTR, position, _backdropFaceCombine);
                        CombineBackdropPiece(PrefabLibrary.BackdropOutlineCornerFillTR, position, _backdropOutlineCombine);
                    }

                    // The bottom-left corner mirrors the rule vertically: down only gives
                    // BorderLTB and left only gives BorderBRL.
                    if (hasTileDown || hasTileLeft || hasTileDownLeft)
                    {
                        if (!hasTileLeft && !hasTileDownLeft)
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceBorderLTB, position, _backdropFaceCombine);
                            CombineBackdropPiece(PrefabLibrary.BackdropOutlineBorderLTB, position, _backdropOutlineCombine);
                        }
                        else if (!hasTileDown && !hasTileDownLeft)
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceBorderBRL, position, _backdropFaceCombine);
                            CombineBackdropPiece(PrefabLibrary.BackdropOutlineBorderBRL, position, _backdropOutlineCombine);
                        }
                        else
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceInnerBL, position, _backdropFaceCombine);
                        }
                    }
                    else
                    {
                        CombineBackdropPiece(PrefabLibrary.BackdropFaceCornerFillBL, position, _backdropFaceCombine);
                        CombineBackdropPiece(PrefabLibrary.BackdropOutlineCornerFillBL, position, _backdropOutlineCombine);
                    }

                    // For bottom-right, down only gives BorderRTB and right only gives BorderBLR.
                    if (hasTileDown || hasTileRight || hasTileDownRight)
                    {
                        if (!hasTileRight && !hasTileDownRight)
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceBorderRTB, position, _backdropFaceCombine);
                            CombineBackdropPiece(PrefabLibrary.BackdropOutlineBorderRTB, position, _backdropOutlineCombine);
                        }
                        else if (!hasTileDown && !hasTileDownRight)
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceBorderBLR, position, _backdropFaceCombine);
                            CombineBackdropPiece(PrefabLibrary.BackdropOutlineBorderBLR, position, _backdropOutlineCombine);
                        }
                        else
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceInnerBR, position, _backdropFaceCombine);
                        }
                    }
                    else
                    {
                        CombineBackdropPiece(PrefabLibrary.BackdropFaceCornerFillBR, position, _backdropFaceCombine);
                        CombineBackdropPiece(PrefabLibrary.BackdropOutlineCornerFillBR, position, _backdropOutlineCombine);
                    }
                }
                else
                {
                    // For an empty cell the diagonal flags are ignored. A corner piece is added
                    // only where both orthogonal neighbours of that corner are tiles; for example,
                    // tiles above and to the left give CornerEmptyTL. One neighbour or none adds
                    // nothing.
                    if (hasTileTop)
                    {
                        if (hasTileLeft)
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceCornerEmptyTL, position, _backdropFaceCombine);
                            CombineBackdropPiece(PrefabLibrary.BackdropOutlineCornerEmptyTL, position, _backdropOutlineCombine);
                        }
                    }

                    if (hasTileTop)
                    {
                        if (hasTileRight)
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceCornerEmptyTR, position, _backdropFaceCombine);
                            CombineBackdropPiece(PrefabLibrary.BackdropOutlineCornerEmptyTR, position, _backdropOutlineCombine);
                        }
                    }

                    if (hasTileDown)
                    {
                        if (hasTileLeft)
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceCornerEmptyBL, position, _backdropFaceCombine);
                            CombineBackdropPiece(PrefabLibrary.BackdropOutlineCornerEmptyBL, position, _backdropOutlineCombine);
                        }
                    }

                    if (hasTileDown)
                    {
                        if (hasTileRight)
                        {
                            CombineBackdropPiece(PrefabLibrary.BackdropFaceCornerEmptyBR, position, _backdropFaceCombine);
                            CombineBackdropPiece(PrefabLibrary.BackdropOutlineCornerEmptyBR, position, _backdropOutlineCombine);
                        }
                    }

                    // The dim center depends only on isEmptyInner, not on any neighbour flag.
                    if (empty)
                    {
                        CombineBackdropPiece(PrefabLibrary.BackdropCenter, position, _backdropDimCombine);
                    }
                }
            }

            // Every piece has already been snapshotted, so the helper actors are removed. Their
            // dictionary entries stay until Release clears the cache.
            foreach (var actor in _backdropCache)
            {
                var backdropPieceActor = actor.Value;
                _actorManagerService.Remove(backdropPieceActor, true);
            }
        }

        /// <summary>
        /// Moves the cached actor for this prefab to the cell's grid position and snapshots it into
        /// the given list. One actor per prefab is enough because each snapshot stores its matrix,
        /// a struct, by value at this moment, so later moves don't change earlier entries.
        /// </summary>
        private void CombineBackdropPiece(string prefab, PVector2 coord, List<CombineInstance> combine)
        {
            // On a miss, TryGetValue leaves backdropActor null, which triggers creation.
            _backdropCache.TryGetValue(prefab, out var backdropActor);
            if (backdropActor == null)
            {
                backdropActor = _actorManagerService.Create<MeshActor>(prefab);
                _backdropCache.Add(prefab, backdropActor);
            }

            var position = _gridService.GetPosition(coord);
            backdropActor.SetLocalPosition(position);
            // Matrices are taken relative to the field model's Stage transform.
            AddToCombine(backdropActor.MeshFilter, combine, _fieldModel.Stage);
        }

        /// <summary>
        /// A prefab without a MeshFilter adds no geometry.
        /// </summary>
        private void AddToCombine(MeshFilter meshFilter, List<CombineInstance> combine, Transform parentTransform)
        {
            if (meshFilter == null)
            {
                return;
            }

            var transform = meshFilter.transform;
            CombineInstance combineInstance = new CombineInstance();
            combineInstance.mesh = meshFilter.sharedMesh;
            // Maps the piece's local vertices to world space and then into the parent's local
            // space, so the combined vertices are relative to the stage.
            var worldToStage = parentTransform.worldToLocalMatrix * transform.localToWorldMatrix;
            combineInstance.transform = worldToStage;
            combine.Add(combineInstance);
        }

        /// <summary>
        /// When flip is set, swapping the first and third index of each triangle reverses its
        /// winding; only submesh 0 is rewritten. Every call here passes false, so the mesh is
        /// assigned unchanged.
        /// </summary>
        private void SetCombinedMesh(MeshActor actor, Mesh mesh, bool flip)
        {
            if (flip)
            {
                int[] triangles = mesh.triangles;
                for (int i = 0; i < triangles.Length; i += 3)
                {
                    int temp = triangles[i + 0];
                    triangles[i + 0] = triangles[i + 2];
                    triangles[i + 2] = temp;
                }

                mesh.SetTriangles(triangles, 0);
            }

            actor.SetMesh(mesh);
        }

        #endregion
    }
}
