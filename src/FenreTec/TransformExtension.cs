/*
 * Resets a Transform's local scale, position and rotation to one, zero and identity.
 */
using UnityEngine;
 
namespace FenreTec
{
    /// <summary>
    /// Helper method for Transform
    /// </summary>
    internal static class TransformExtension
    {
        public static void Initialize(this Transform self)
        {
            self.localScale = Vector3.one;
            self.localPosition = Vector3.zero;
            self.localRotation = Quaternion.identity;
        }
    }
}
