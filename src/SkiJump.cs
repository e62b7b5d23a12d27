/*
 * Makes a board rigidbody hop relative to its parent. SetElevated pins the board at the parent's
 * current height, and Jump releases it with an upward impulse and gravity. Update snaps it back to
 * the parent once it has fallen.
 */
using UnityEngine;

public class SkiJump : MonoBehaviour
{
	private Rigidbody board;
	private Transform boardTrans;
	internal float peakHeight;
	private bool isPhysicsEnabled;
	private bool isElevated;
	private float elevatedHeight;
	
	void Awake()
	{
		board = gameObject.GetComponent<Rigidbody> ();
		boardTrans = transform;
	}

	#region External methods

	internal void SetElevated ()
	{
		elevatedHeight = boardTrans.parent.position.y;
		isElevated = true;
	}

	internal void Jump()
	{
		isElevated = false;
		board.AddForce (new Vector3 (0, 5f, 0), ForceMode.Impulse);
		board.useGravity = true;
		isPhysicsEnabled = true;
	}

	internal void ResetToPosition()
	{
		board.useGravity = false;
		board.velocity = Vector3.zero;
		boardTrans.localPosition = Vector3.zero;
		isPhysicsEnabled = false;
	}

	#endregion
	void Update()
	{
		if (isPhysicsEnabled)
		{
			// check if the surface is reached again
			if (boardTrans.position.y <= (boardTrans.parent.position.y-2) )
			{
				ResetToPosition();
			}
		}

		// if waiting, simulate attachment
		if (isElevated) {
			boardTrans.position = new Vector3 (boardTrans.position.x, elevatedHeight, boardTrans.position.z);
		}
	}
}
