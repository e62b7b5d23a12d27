/*
 * Shows one randomly chosen child of the junk object when it wakes.
 */
using UnityEngine;

public class FootJunk : MonoBehaviour {

    private void Awake()
    {
        int randomIndex = UnityEngine.Random.Range(0, transform.childCount);
        transform.GetChild(randomIndex).gameObject.SetActive(true);
    }
}
