/*
 * Stores a texture scale and offset and writes them to _MainTex of its private material whenever
 * that material is set. Preview texture changes arrive through OnPreviewTextureChanged and are
 * passed to UpdateTexture.
 */
using UnityEngine;

public class FeedbackTextureMesh : MonoBehaviour
{
    private bool visible = true; //initial visibility
    private Material TextureMaterial;
    
    private Vector2 TextureSize = new Vector2 (0.608f, 0.9f);
    private Vector2 TextureOffset = new Vector2 (0.005f, 0.055f);

    void Start()
    {
		visible = true;
        gameObject.SetActive (visible);
    }

    void OnDestroy()
    {

    }

    void OnPreviewTextureChanged(Texture2D texPreview)
    {
        UpdateTexture(texPreview);
    }

    public void UpdateTexture(Texture2D CameraTexture)
    {

    }

    /// <summary>
    /// The new values are always stored. They reach _MainTex only while TextureMaterial is
    /// non-null, so a call made without a material is not applied later.
    /// </summary>
    public void SetTextureSizeAndOffset(Vector2 _TextureSize, Vector2 _TextureOffset)
    {
        TextureSize = _TextureSize;
        TextureOffset = _TextureOffset;

        if (TextureMaterial != null)
        {
            TextureMaterial.SetTextureScale("_MainTex", TextureSize);
            TextureMaterial.SetTextureOffset("_MainTex", TextureOffset);
        }
    }
}
