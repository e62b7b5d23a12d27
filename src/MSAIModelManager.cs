/*
 * On Awake, hides both models and shows one chosen with even odds, because Random.Range(0, 2)
 * yields 0 or 1. It then sets random skin and cloth shader values on that model's first skinned
 * mesh material. RandomizeColor relies on RandomizeGender having set the active model first.
 */
using UnityEngine;

public class MSAIModelManager : MonoBehaviour
{
    public GameObject maleModel;

    public GameObject femaleModel;

    GameObject activeModel;

    // Use this for initialization
    void Awake()
    {
        RandomizeGender();
        RandomizeColor();
    }

    void RandomizeGender()
    {
        maleModel.SetActive(false);
        femaleModel.SetActive(false);
        if (Random.Range(0, 2) == 1)
        {
            maleModel.SetActive(true);
            activeModel = maleModel;
        }
        else
        {
            femaleModel.SetActive(true);
            activeModel = femaleModel;
        }
    }

    void RandomizeColor()
    {
        activeModel.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].SetFloat("_vSkin", Random.value);
        activeModel.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].SetFloat("_vCloth", Random.value);
    }
}
