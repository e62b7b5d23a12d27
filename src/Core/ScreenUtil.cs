using UnityEngine;

namespace Core
{
    partial class ScreenUtil
    {
        static bool initialized;
        static Vector2 referenceResolution;
        /// <summary>
        /// 4:3 as a float.
        /// </summary>
        static float aspectRatio = 1.3333334f;
        public static Vector2 ReferenceResolution
        {
            get
            {
                // Filled in lazily on first access.
                if (!initialized)
                {
                    InitReferenceResolution();
                }
                return referenceResolution;
            }
        }
        /// <summary>
        /// The HUD is laid out for a 768 units high screen of the 4:3 aspect ratio.
        /// </summary>
        static void InitReferenceResolution()
        {
            referenceResolution = new Vector2(768f * aspectRatio, 768f);
            initialized = true;
        }
        /// <summary>
        /// Moves current toward target by the part speed * deltaTime of the gap, never past it.
        /// </summary>
        internal static void FInterpTo(ref float current, float target, float speed)
        {
            current += (target - current) * Mathf.Clamp01(speed * Time.deltaTime);
        }
    }
}
