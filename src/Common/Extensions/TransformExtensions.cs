using UnityEngine;

namespace Common.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Sets the local z and keeps the local x and y.
        /// </summary>
        public static void SetLocalZ(this Transform transform, float z)
        {
            Vector3 localPosition = transform.localPosition;
            localPosition.z = z;
            transform.localPosition = localPosition;
        }
    }
}
