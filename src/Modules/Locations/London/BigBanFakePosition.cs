/*
 * Keeps the object at its starting position except along z, where it follows the assigned camera's
 * z scaled by _offsetCoef.
 */
using Common.Tools.Behaviour;
using UnityEngine;

namespace Modules.Locations.London
{
    public class BigBanFakePosition : CachedBehaviour
    {
        [SerializeField]
        private Transform _lookCamera;
        [SerializeField]
        private float _offsetCoef = 1.0f;
        private Vector3 _startPosition;

        protected override void Initialize()
        {
            base.Initialize();
            
            _startPosition = _cachedTransform.position;
        }

        /// <summary>
        /// LateUpdate runs after every Update in the frame, so camera movement made in Update is
        /// already applied. For example, start z 100, camera z 10 and coefficient 0.5 give z 105.
        /// </summary>
        private void LateUpdate()
        {
            Vector3 position = _startPosition;
            position.z += _lookCamera.position.z * _offsetCoef;
            _cachedTransform.position = position;
        }
    }
}
