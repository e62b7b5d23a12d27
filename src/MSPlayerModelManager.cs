/*
 * Picks and dresses the player's character model on Awake, from the current game profile's entry
 * for the active mode name. All four models are hidden. One is then shown according to gender and
 * whether the face record has a photo, tagged Player, and its face and body material slots are
 * found by scanning its renderer. With a photo, the face material gets the photo texture and skin
 * value. The body material always gets the record's skin and cloth values.
 */
using UnityEngine;
using Core;

public class MSPlayerModelManager : MonoBehaviour
{
    public GameObject maleModel;

    public GameObject femaleModel;

    public GameObject malePhotoModel;

    public GameObject femalePhotoModel;

    GameObject activeModel;

    int bodyMaterialIndex;

    /// <summary>
    /// Defaults: face slot 1 and body slot 0, kept when the scan finds no match.
    /// </summary>
    int faceMaterialIndex = 1;

    // Use this for initialization
    void Awake()
    {
        maleModel.SetActive(false);
        femaleModel.SetActive(false);
        malePhotoModel.SetActive(false);
        femalePhotoModel.SetActive(false);

        GameProfile activeData = GameServices.Instance.profileService.GetGameProfile();
        string activeName = GameServices.Instance.SceneService.GetCurrentModeName();

        FaceRecord faceData;
        // Any gender other than Female uses the male models and the male face record.
        EGender gender = activeData.ModeProfiles[activeName].Gender;
        if (gender == EGender.Female)
        {
            faceData = activeData.ModeProfiles[activeName].FemaleFace;
            if (faceData.HasPhoto)
            {
                activeModel = femalePhotoModel;
            }
            else
            {
                activeModel = femaleModel;
            }
        }
        else
        {
            faceData = activeData.ModeProfiles[activeName].MaleFace;
            if (faceData.HasPhoto)
            {
                activeModel = malePhotoModel;
            }
            else
            {
                activeModel = maleModel;
            }
        }
        activeModel.SetActive(true);
        activeModel.gameObject.tag = "Player";
        SeekFaceMaterialIndex();

        if (faceData.HasPhoto)
        {
            activeModel.GetComponentInChildren<SkinnedMeshRenderer>().materials[faceMaterialIndex].mainTexture = faceData.PhotoTexture;
            activeModel.GetComponentInChildren<SkinnedMeshRenderer>().materials[faceMaterialIndex].SetFloat("_vSkin", faceData.SkinValue);
            // The _Level value is not set on devices whose model string contains Kurio7S.
            if (!SystemInfo.deviceModel.Contains("Kurio7S"))
            {
                activeModel.GetComponentInChildren<SkinnedMeshRenderer>().materials[faceMaterialIndex].SetFloat("_Level", 2);
            }
        }

        activeModel.GetComponentInChildren<SkinnedMeshRenderer>().materials[bodyMaterialIndex].SetFloat("_vSkin", faceData.SkinValue);
        activeModel.GetComponentInChildren<SkinnedMeshRenderer>().materials[bodyMaterialIndex].SetFloat("_vCloth", faceData.ClothValue);
    }

    void SeekFaceMaterialIndex()
    {
        SkinnedMeshRenderer renderer = activeModel.GetComponentInChildren<SkinnedMeshRenderer>();
        if (renderer != null)
        {
            for (int i = 0; i < renderer.materials.Length; i++)
            {
                // A name matches with or without the (Instance) suffix that renderer.materials
                // copies carry. Any other material with a _vSkin property becomes the body slot,
                // and the last such one wins.
                if (renderer.materials[i].name.Equals("FacialMaterial (Instance)") || renderer.materials[i].name.Equals("FacialMaterial"))
                {
                    faceMaterialIndex = i;
                }
                else if (renderer.materials[i].HasProperty("_vSkin"))
                {
                    bodyMaterialIndex = i;
                }
            }
        }
    }
}
