using UnityEngine;

/// <summary>
/// A pose along a road piece, taken from one of its _GenLoc children.
/// </summary>
[System.Serializable]
public class RoadPieceMarker
{
	public Vector3 Position;
	public Quaternion Rotation = Quaternion.identity;
}
