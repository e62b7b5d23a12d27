/*
 * Maps a body reading to the character's sideways position on a Vehicle each frame while the
 * vehicle runs. Subclasses supply the reading through GetCurrentBodyX. Start (via base.Start) must
 * run before Update, because Update relies on the limits that Start computes.
 */
using UnityEngine;

public abstract class Controller : MonoBehaviour {

	protected Vehicle VehicleComponent;
	protected float RangeCoeff = 3.0f;    // A sensitivity property to accept roll degree inputs larger than 90° and smaller than -90°
	protected float LowerRangeLimit;
	protected float UpperRangeLimit;


	protected virtual void Awake() {
        VehicleComponent = GetComponent<Vehicle>(); 
	}

	protected virtual void Start() {
		// With RangeCoeff 3 the limits are 0.333 and 0.667. Update stretches this input band onto
		// 0..1.
		LowerRangeLimit = 0.5f - (0.5f / RangeCoeff);
		UpperRangeLimit = 0.5f + (0.5f / RangeCoeff);
	}

	protected virtual void OnDestroy(){	}

	internal virtual void RestoreVehicleState(int roadPiece, int roadMarker, float markerDelta, float position) {
		VehicleComponent.SetCharacterPosition (position, true);
		VehicleComponent.SetRoadPosition (roadPiece, roadMarker, markerDelta);
	}

	protected virtual void Update() {
		if (VehicleComponent.IsRunning) {
			float posX = GetCurrentBodyX();
			if (posX < LowerRangeLimit) {
				posX = LowerRangeLimit;
			} else if (posX > UpperRangeLimit) {
				posX = UpperRangeLimit;
			}
			// Remaps the clamped input around 0.5: 0.6 becomes 0.8, and the two limits map to
			// exactly 0 and 1.
			posX = (posX - 0.5f) * RangeCoeff + 0.5f;
			VehicleComponent.SetCharacterPosition (posX, false);
		}
	}

	protected virtual float GetCurrentBodyX () {
		return 0.0f;
	}
}
