/*
 * Builds the pool at Awake by stacking copies of midPrefab 10 units apart along z. Example: length
 * 3 places copies at z 0, 10 and 20 under this transform and moves end to z 30.
 */
using UnityEngine;

public class PoolManager: MonoBehaviour
{
	public GameObject				midPrefab;
	public GameObject				end;
	public int						length = 3;
	

	private void Awake()
	{
		// With length 0, end is left where it was placed in the scene.
		if (length == 0) return;

		for (int i=0; i<length; i++)
		{
			GameObject clone = (GameObject)Instantiate(midPrefab);
			clone.transform.position = new Vector3(0,0, (float)(i*10));
			clone.transform.parent = transform;
		}

		end.transform.position = new Vector3(0,0,length*10);
	}
}
