/*
 * Marks its object to survive scene loads, from Awake.
 */
using UnityEngine;

public class DontDestroyMehOnLoad : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
