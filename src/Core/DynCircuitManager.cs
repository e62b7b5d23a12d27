using UnityEngine;

namespace Core
{
	/// <summary>
	/// A track that never ends: its pieces are chained end to start, and the piece the skier has
	/// left behind is moved on to the far end.
	/// </summary>
	public class DynCircuitManager : CircuitManager
	{
		protected virtual void Start()
		{
			BuildCircuit(false, true);
		}

		/// <summary>
		/// With MoveFirstPiece the first piece goes after the last one; with Chain each piece is
		/// placed so that it starts where the one before ends.
		/// </summary>
		internal void BuildCircuit(bool MoveFirstPiece, bool Chain)
		{
			if (MoveFirstPiece)
			{
				RoadPiece first = RoadPieces[0];
				System.Array.Copy(RoadPieces, 1, RoadPieces, 0, RoadPieces.Length - 1);
				RoadPieces[RoadPieces.Length - 1] = first;
			}
			if (Chain)
			{
				for (int i = 1; i < RoadPieces.Length; i++)
				{
					AttachAfter(RoadPieces[i], RoadPieces[i - 1]);
				}
			}
		}

		private void AttachAfter(RoadPiece Piece, RoadPiece Previous)
		{
			Transform pieceTransform = Piece.transform;
			Quaternion toLocal = Quaternion.Inverse(pieceTransform.rotation);
			Vector3 localStart = toLocal * (Piece.FirstPosition - pieceTransform.position);
			Quaternion localRotation = toLocal * Piece.FirstRotation;

			pieceTransform.rotation = Previous.LastRotation * Quaternion.Inverse(localRotation);
			pieceTransform.position = Previous.LastPosition - pieceTransform.rotation * localStart;
			Piece.GenerateArray();
		}
	}
}
