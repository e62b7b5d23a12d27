using UnityEngine;

namespace Core
{
	/// <summary>
	/// The ski track: road pieces whose markers run on from one piece into the next. A marker is
	/// addressed by its piece and its index in that piece; where a piece starts on the last marker
	/// of the one before, that shared point counts once, so no step between markers is empty.
	/// </summary>
	public class CircuitManager : MonoBehaviour
	{
		public float TrackWidth = 20.0f;
		public RoadPiece[] RoadPieces;

		private const float SamePointDistance = 0.001f;

		protected virtual void Awake()
		{
			foreach (RoadPiece piece in RoadPieces)
			{
				piece.GenerateArray();
			}
		}

		/// <summary>
		/// The point at Blend (0 to 1) between a marker and the next.
		/// </summary>
		internal Vector3 GetPointPosition(int Piece, int Marker, float Blend)
		{
			Vector3 start = RoadPieces[Piece].Markers[Marker].Position;
			return start + (GetNextMarker(Piece, Marker).Position - start) * Blend;
		}

		/// <summary>
		/// The marker after the given one. Past the end of the track the last step is repeated.
		/// </summary>
		internal RoadPieceMarker GetNextMarker(int Piece, int Marker)
		{
			int nextPiece = Piece;
			int nextMarker = Marker;
			IncrementMarker(ref nextPiece, ref nextMarker);
			if (nextPiece != Piece || nextMarker != Marker)
			{
				return RoadPieces[nextPiece].Markers[nextMarker];
			}

			int previousPiece = Piece;
			int previousMarker = Marker;
			DecrementMarker(ref previousPiece, ref previousMarker);
			RoadPieceMarker last = RoadPieces[Piece].Markers[Marker];
			RoadPieceMarker extended = new RoadPieceMarker();
			extended.Position = last.Position * 2.0f - RoadPieces[previousPiece].Markers[previousMarker].Position;
			extended.Rotation = last.Rotation;
			return extended;
		}

		/// <summary>
		/// Steps to the next marker, across piece boundaries; stays on the last marker of the track.
		/// </summary>
		internal void IncrementMarker(ref int Piece, ref int Marker)
		{
			Vector3 from = RoadPieces[Piece].Markers[Marker].Position;
			do
			{
				if (Marker + 1 < RoadPieces[Piece].Markers.Length)
				{
					Marker++;
				}
				else if (Piece + 1 < RoadPieces.Length)
				{
					Piece++;
					Marker = 0;
				}
				else
				{
					return;
				}
			}
			while ((RoadPieces[Piece].Markers[Marker].Position - from).magnitude < SamePointDistance);
		}

		/// <summary>
		/// Steps to the previous marker, across piece boundaries; stays on the first marker.
		/// </summary>
		internal void DecrementMarker(ref int Piece, ref int Marker)
		{
			Vector3 from = RoadPieces[Piece].Markers[Marker].Position;
			do
			{
				if (Marker > 0)
				{
					Marker--;
				}
				else if (Piece > 0)
				{
					Piece--;
					Marker = RoadPieces[Piece].Markers.Length - 1;
				}
				else
				{
					return;
				}
			}
			while ((RoadPieces[Piece].Markers[Marker].Position - from).magnitude < SamePointDistance);
		}

		/// <summary>
		/// Finds the step between markers nearest to Position, from the piece given in Piece to the
		/// end of the track: Piece and Marker get its first marker, MarkerDelta the distance along it
		/// and InterMarkerDelta its length.
		/// </summary>
		internal void ComputeRelativeCircuitPosition(Vector3 Position, ref int Piece, ref int Marker, ref float MarkerDelta, ref float InterMarkerDelta)
		{
			float bestDistance = float.MaxValue;
			int startPiece = Mathf.Clamp(Piece, 0, RoadPieces.Length - 1);
			for (int p = startPiece; p < RoadPieces.Length; p++)
			{
				for (int m = 0; m < RoadPieces[p].Markers.Length; m++)
				{
					Vector3 start = RoadPieces[p].Markers[m].Position;
					Vector3 step = GetNextMarker(p, m).Position - start;
					float length = step.magnitude;
					if (length < SamePointDistance)
					{
						continue;
					}
					float along = Mathf.Clamp(Vector3.Dot(Position - start, step) / length, 0.0f, length);
					float distance = (start + step * (along / length) - Position).magnitude;
					if (distance < bestDistance)
					{
						bestDistance = distance;
						Piece = p;
						Marker = m;
						MarkerDelta = along;
						InterMarkerDelta = length;
					}
				}
			}
		}
	}
}
