/*
 * Lays out a straight track along negative z: length copies of the middle segment spaced 50 units
 * apart, with the end piece moved just past the last one. hurdleCount rows of four hurdles are
 * spread evenly along it, one player hurdle and three AI hurdles per row. Every spawned object is
 * kept in built so the next Generate call destroys it first; the end object is only moved, never
 * spawned.
 */
using System.Collections.Generic;
using UnityEngine;

public class RunTrackManager : MonoBehaviour
{
	public GameObject midPrefab = null;
	public GameObject end = null;
    public GameObject hurdleAIPrefab = null;
    public GameObject hurdlePlayerPrefab = null;
    public GameObject hurdleParent = null;

	public int length = 3;
	public int hurdleCount = 10;

	private List<GameObject> built = new List<GameObject>();
	
	/// <summary>
	/// Builds the segments and hurdle rows afresh, removing those of the previous build.
	/// </summary>
	public void Generate()
	{
		foreach (GameObject previous in built)
		{
			Destroy(previous);
		}
		built.Clear();

		// With zero length nothing is built, and the end piece stays where it was.
		if (length == 0)
		{
			return;
		}
		
		// Gestion de la map
		for (int i = 0; i < length; i++)
		{
			GameObject temp = Instantiate(midPrefab) as GameObject;
			
			temp.transform.position = new Vector3(0f, 0f, -i * 50);
			temp.transform.parent = transform;
			built.Add(temp);
		}
		
		end.transform.position = new Vector3(0f, 0f, -length * 50);


        // Gestion des hurdles
        float realLength = 50 * length;

        // Dividing by hurdleCount + 2 and starting the row index at 2 leaves two empty intervals
        // before the first row; with length 3 and 10 hurdles the track spans 150, the interval is
        // 12.5 and rows sit from z -25 to -137.5.
        float hurdleInterval = realLength / (hurdleCount + 2);

        for (int i = 2; i < (hurdleCount + 2); i++)
        {
            GameObject tempHurdleAI = Instantiate(hurdleAIPrefab) as GameObject;
            tempHurdleAI.transform.position = new Vector3(-16.5f, 0f, -i * hurdleInterval);
			tempHurdleAI.transform.parent = hurdleParent.transform;
			built.Add(tempHurdleAI);

            GameObject tempHurdlePlayer = Instantiate(hurdlePlayerPrefab) as GameObject;
            tempHurdlePlayer.transform.position = new Vector3(-18.75f, 0f, -i * hurdleInterval);
			tempHurdlePlayer.transform.parent = hurdleParent.transform;
			built.Add(tempHurdlePlayer);

            GameObject tempHurdleAI1 = Instantiate(hurdleAIPrefab) as GameObject;
            tempHurdleAI1.transform.position = new Vector3(-21.25f, 0f, -i * hurdleInterval);
			tempHurdleAI1.transform.parent = hurdleParent.transform;
			built.Add(tempHurdleAI1);

            GameObject tempHurdleAI2 = Instantiate(hurdleAIPrefab) as GameObject;
            tempHurdleAI2.transform.position = new Vector3(-23.25f, 0f, -i * hurdleInterval);
			tempHurdleAI2.transform.parent = hurdleParent.transform;
			built.Add(tempHurdleAI2);
        }
	}
}
