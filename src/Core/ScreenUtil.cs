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
                    bdn();
                }
                return referenceResolution;
            }
        }
    }
}
