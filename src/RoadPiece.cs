/*
 * Builds a road piece's path markers from its child transforms, in forward or reversed order, and
 * exposes the first and last poses. GenerateArray collects children whose names end in the marker
 * suffix plus three digits, and it returns the path length. The First/Last getters build the array
 * lazily, in forward order, when it is missing or empty. They fall back to zero or identity when
 * no child matches.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class RoadPiece : MonoBehaviour
{
    private bool _reverse;
    /// <summary>
    /// Filled by GenerateArray in child traversal order, not sorted by the three-digit suffix.
    /// </summary>
    public RoadPieceMarker[] Markers;
    private const string MarkerName = "_GenLoc";

    public bool IsReverse
    {
        get { return _reverse; }
        // The setters discard assigned values, so IsReverse only changes through GenerateArray.
        set { }
    }

    public Vector3 FirstPosition
    {
        get
        {
            if (Markers == null || Markers.Length <= 0)
            {
                GenerateArray();
            }

            if (Markers.Length <= 0)
            {
                return Vector3.zero;
            }

            return Markers[0].Position;
        }
        set { return; }
    }

    public Quaternion FirstRotation
    {
        get
        {
            if (Markers.Length <= 0)
            {
                GenerateArray();
            }

            if (Markers == null || Markers.Length <= 0)
            {
                return Quaternion.identity;
            }

            return Markers[0].Rotation;
        }
        set { }
    }

    public Vector3 LastPosition
    {
        get
        {
            if (Markers == null || Markers.Length <= 0)
            {
                GenerateArray();
            }

            if (Markers.Length <= 0)
            {
                return Vector3.zero;
            }

            return Markers[Markers.Length - 1].Position;
        }
        set { }
    }

    public Quaternion LastRotation
    {
        get
        {
            if (Markers == null || Markers.Length <= 0)
            {
                GenerateArray();
            }

            if (Markers.Length <= 0)
            {
                return Quaternion.identity;
            }

            return Markers[Markers.Length - 1].Rotation;
        }
        set { }
    }

    /// <summary>
    /// Génère un array contenant les transforms de chaque Marker enfant du RoadPiece
    /// La regex match les enfants dont le nom finit par _GenLocXXX avec XXX étant un nombre à trois chiffres
    /// </summary>
    public float GenerateArray (bool Reverse = false)
    {
        float MagnitudeAccumulation = 0; // Accumule la magnitude entre chaque position pour en avoir une distance totale
        GameObject potentialMarker = null;
        // Matches names that end in the marker suffix followed by exactly three digits, so a name
        // with extra text after the digits is skipped.
        Regex LocRegex = new Regex(MarkerName + @"\d\d\d$");
        List<RoadPieceMarker> tempList = new List<RoadPieceMarker>();
        // Includes this object's own transform and, by Unity's default, only active children.
        Transform[] transforms = GetComponentsInChildren<Transform>();
        RoadPieceMarker tempPiece = null;


        for (int m = 0; m < transforms.Length; m++)
        {
            potentialMarker = transforms[m].gameObject;
            if (LocRegex.IsMatch(potentialMarker.name))
            {
                tempPiece = new RoadPieceMarker();
                if (!Reverse)
                { 
                    tempPiece.Position = transforms[m].position;
                    tempPiece.Rotation = transforms[m].rotation;
                    if (tempList.Count > 0)
                    {
                        // Sums the distances between consecutive markers: markers at z = 0, 3 and
                        // 7 give 3 + 4 = 7.
                        MagnitudeAccumulation += (tempList[tempList.Count - 1].Position - tempPiece.Position).magnitude;
                    }
                    tempList.Add(tempPiece);
                }
                else
                {
                    Transform f = transforms[m];
                    // Rotating about its own position flips only the orientation, and the next
                    // lines rotate it back. The scene stays unchanged, and only the copied pose is
                    // turned 180 degrees around its up axis.
                    f.RotateAround(f.position, f.up, 180);
                    tempPiece.Position = f.position;
                    tempPiece.Rotation = f.rotation;
                    f.RotateAround(f.position, f.up, -180);
                    if (tempList.Count > 0)
                    {
                        // Each new marker goes to the front, so the distance is measured to the
                        // current first marker, giving the same total as the forward run.
                        MagnitudeAccumulation += (tempList[0].Position - tempPiece.Position).magnitude;
                    }
                    tempList.Insert(0, tempPiece);
                }
                
            }
        }

        Markers = tempList.ToArray();
        _reverse = Reverse;

        return MagnitudeAccumulation;
    }
}
