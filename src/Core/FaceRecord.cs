/*
 * Holds one gender's look for one mode: the skin and clothing shader values, an optional face
 * photo, and whether the values have been set. SetFaceImage and DisableFaceImage keep HasPhoto in
 * step with PhotoTexture.
 */
using UnityEngine;

namespace Core
{
    internal class FaceRecord
    {
        internal float SkinValue;
        internal float ClothValue;
        internal bool HasPhoto;
        internal Texture2D PhotoTexture;
        internal bool IsCustomized;

        internal FaceRecord()
        {
            HasPhoto = false;
            PhotoTexture = null;
            SkinValue = 0f;
            ClothValue = 0f;
            IsCustomized = false;
        }

        /// <summary>
        /// Builds a record that counts as customized without a photo. The customization page uses
        /// it to keep the shader's current values for a face that had none stored.
        /// </summary>
        internal FaceRecord(float skinValue, float clothValue)
        {
            SkinValue = skinValue;
            ClothValue = clothValue;
            HasPhoto = false;
            IsCustomized = true;
        }

        internal void SetFaceImage(Texture2D photo)
        {
            PhotoTexture = photo;
            HasPhoto = true;
        }

        internal void DisableFaceImage()
        {
            PhotoTexture = null;
            HasPhoto = false;
        }
    }
}
