/*
 * Moves the player along a circuit made of road pieces and markers, and slides its child ship
 * sideways. Awake finds the circuit by tag and sets MaxOffset to half the track width. Start finds
 * the child animator and subscribes to the child TriggerReceiver. After StartAnimation sets
 * VS_Running, each Update eases acceleration by slope, adds it to speed and advances the track
 * position by speed times frame time. It then places and rotates the avatar between the current
 * marker and the next. ShipTriggered turns trigger reports into score and combo changes, and the
 * ending line stops the vehicle and raises the static EndingReached.
 */
using UnityEngine;
using Core;

public class Vehicle : MonoBehaviour
{

	/// <summary>
	/// In Update, VS_Running moves the vehicle along the track, VS_Starting only raises
	/// CurrentHeight, and VS_Stopped does neither.
	/// </summary>
	public enum VehicleStates
	{
		VS_Stopped,
		VS_Running,
		VS_Starting
	};

	/// <summary>
	/// Animator of the vehicle
	/// </summary>
	[HideInInspector]
	internal Animator			animator;

	/// <summary>
	/// Transform of the soot
	/// </summary>
	protected Transform			ShipTransform;
	
	/// <summary>
	/// Lateral half-range for the ship; the default is replaced by Circuit.TrackWidth / 2 in Awake
	/// when a circuit is found.
	/// </summary>
	protected float 			MaxOffset = 10.0f;

	/// <summary>
	/// The ship's local x offset, which SetCharacterPosition writes back to ShipTransform on every
	/// call.
	/// </summary>
	protected float 			CurrentPosition;

	[HideInInspector]
	internal SkiFxManager 		fxManager;
	SkiGameMode					skiGameMode;
	/// <summary>
	/// Static, so it is shared by every Vehicle; listeners such as SkiRaceState subscribe on enter
	/// and remove themselves on exit.
	/// </summary>
	internal static event System.Action EndingReached;
		
	SkiJump						m_jumpComponent;

	bool						m_hasBegun = false;
	
	/// <summary>
	/// The road piece at which the circuit was last rebuilt; Update rebuilds again only after
	/// roadPiece moves past it.
	/// </summary>
	private int					m_lastSki = 0;

	public float 				inertiaCoef = 3.0f;

	protected float 			TargetPosition;

	/// <summary>
	/// Speed in track distance per second; StartAnimation sets both this and the acceleration to 0.
	/// </summary>
	protected float				_currentSpeed = 20.0f;
	public float				MaxSpeed = 100.0f;
	protected float 			_currentAcceleration = 8.0f;
	/// <summary>
	/// Target acceleration on level ground; ComputeAcceleration scales it by the slope.
	/// </summary>
	private float 				AdditionalAccelerationCap = 9.0f;

	public float 				SpeedRatio = 1.0f;
	public float 				HandlingRatio = 1.0f;
	public float 				VehiSpeedDecreaseRatio = 1.0f;

	private CircuitManager		Circuit;

	/// <summary>
	/// Together with roadMarker and markerDelta, this is the vehicle's track position: the piece
	/// index, the marker index within that piece and the distance travelled past that marker.
	/// </summary>
	internal int				roadPiece;
	internal int				roadMarker;

	protected Transform			AvatarTransform;

	internal float				markerDelta;

	protected VehicleStates		State = VehicleStates.VS_Stopped;

	// Circuit Following
	float 						MarkerWidth = 3.0f;
	/// <summary>
	/// Index 0 and 1 hold track positions MarkerWidth ahead of and behind the vehicle; only
	/// SetRoadPosition fills them, to aim the avatar when it is placed.
	/// </summary>
	private int[]				RoadPieces = new int[2];
	private int[]				RoadMarkers = new int[2];
	private float[]				MarkerDeltas = new float[2];

	// Aerial
	private float 				MayflyHeight = 0.125f;
	/// <summary>
	/// Rise per second while VS_Starting; at 1.0, reaching the 0.125 hover height takes 0.125
	/// seconds.
	/// </summary>
	private float 				HeightIncr = 1.0f;
	/// <summary>
	/// Added along the avatar's up axis each time its position is set from the track.
	/// </summary>
	private float				CurrentHeight = 0.0f;

	protected virtual void Awake()
	{
		// Without an object tagged "CircuitMgr", Circuit stays null, Update skips all track
		// movement and MaxOffset keeps its default.
		GameObject CircuitManager = GameObject.FindGameObjectWithTag("CircuitMgr");
		m_jumpComponent = this.GetComponentInChildren<SkiJump>();
		if(CircuitManager != null)
		{
			Circuit = CircuitManager.GetComponent<CircuitManager>();
		}
		if(Circuit != null)
		{
			MaxOffset = Circuit.TrackWidth / 2.0f;
		}
		AvatarTransform = transform;
	}

	protected virtual void Start()
	{
		animator = gameObject.GetComponentInChildren<Animator>();
		fxManager = GetComponentInChildren<SkiFxManager>();
		
		if(animator != null)
		{
			#region Ship
			ShipTransform = animator.transform;
			// The lateral position starts where the ship's animator already sits, and the target
			// matches it, so the first input does not snap the ship.
			CurrentPosition = animator.transform.localPosition.x;
			TargetPosition = CurrentPosition;
			//Attach to any trigger events 
			GetComponentInChildren<TriggerReceiver>().onTriggered += this.ShipTriggered;
			#endregion
		}
	}
	
	protected virtual void Update()
	{
		// Frames with zero deltaTime, such as a paused time scale, change nothing.
		if (State == VehicleStates.VS_Running && Time.deltaTime != 0.0f)
		{
			float deltaTime = Time.deltaTime;
			
			ComputeAcceleration();
			
			if (State == VehicleStates.VS_Running)
			{
				// For example, acceleration 8 over a 0.02 second frame adds 0.16 to the speed.
				_currentSpeed += deltaTime * _currentAcceleration;
			}

			if (_currentSpeed < 0.0f) _currentSpeed = 0.0f;
			// Speed below zero is clamped, but speed above MaxSpeed is only eased toward it with
			// ScreenUtil.FInterpTo.
			if (_currentSpeed > MaxSpeed) ScreenUtil.FInterpTo(ref _currentSpeed, MaxSpeed, 1.0f);
			
			if (Circuit != null)
			{
				// Distance to advance this frame; speed 20 over 0.02 seconds moves 0.4 along the
				// track.
				float SpeedDelta = deltaTime * _currentSpeed;
				
				//compute next circuitsituation
				RoadPieceMarker Marker = null;
				RoadPieceMarker NextMarker = null;
				float InterMarkerDelta = 1.0f;
				ComputeNextCircuitPosition(ref Marker, ref NextMarker, ref roadPiece, ref roadMarker, ref markerDelta, ref InterMarkerDelta, SpeedDelta);
				
				//get virtual position
				int QueryRoadPiece = 0;
				int QueryRoadMarker = 0;
				float QueryMarkerDelta = 1.0f;
				float QueryInterMarkerDelta = 1.0f;
				Vector3 QueryPosition = AvatarTransform.position;
				Circuit.ComputeRelativeCircuitPosition(QueryPosition, ref QueryRoadPiece, ref QueryRoadMarker, ref QueryMarkerDelta, ref QueryInterMarkerDelta);
				
				//short cut special case ==> too slow !!
				if (m_lastSki < roadPiece && roadPiece > 1 && roadMarker > 4)
				{
					( Circuit as DynCircuitManager).BuildCircuit(true, true);
					
					// This branch runs when roadPiece has passed m_lastSki, is beyond piece 1 and
					// is past marker 4; for example, m_lastSki 0, piece 2 and marker 5 qualify.
					// After the circuit is rebuilt, the position is queried again with piece 1 and
					// the current marker passed in. The piece it returns becomes roadPiece and
					// m_lastSki, and this frame's advance is recomputed from there.
					QueryRoadPiece = 1;
					QueryRoadMarker = roadMarker;
					QueryMarkerDelta = 1.0f;
					QueryInterMarkerDelta = 1.0f;
					Circuit.ComputeRelativeCircuitPosition(AvatarTransform.position, ref QueryRoadPiece, ref QueryRoadMarker, ref QueryMarkerDelta, ref QueryInterMarkerDelta);
					
					roadPiece = QueryRoadPiece;
					m_lastSki = roadPiece;
					
					ComputeNextCircuitPosition(ref Marker, ref NextMarker, ref roadPiece, ref roadMarker, ref markerDelta, ref InterMarkerDelta, SpeedDelta);
				}
				
				// The fraction of the way between the two markers; markerDelta 1.5 on a segment 6
				// long gives 0.25.
				float BlendFactor = markerDelta / InterMarkerDelta;
				
				//compute next position along the ski track
				float[] TrackTotalDistance = new float[2];
				
				Vector3  TargetPos = Circuit.GetPointPosition(RoadPieces[1], RoadMarkers[1], MarkerDeltas[1] / TrackTotalDistance[1]);
				// The rotation is set before the position so that AvatarTransform.up below uses
				// the new orientation for the height offset.
				Quaternion NewRotation = Quaternion.Slerp(Marker.Rotation, NextMarker.Rotation, BlendFactor);
				AvatarTransform.rotation = NewRotation;
				AvatarTransform.position = Circuit.GetPointPosition(roadPiece, roadMarker, BlendFactor) + AvatarTransform.up * CurrentHeight;
				
				
			}
		}
		else if (State == VehicleStates.VS_Starting)
		{
			// Only the height changes here. It is clamped to MayflyHeight, so an overshooting
			// frame lands exactly on 0.125.
			if (CurrentHeight < MayflyHeight)
			{
				CurrentHeight += Time.deltaTime * HeightIncr;
				
				if (CurrentHeight >= MayflyHeight)
				{
					CurrentHeight = MayflyHeight;
				}
			}
		}
	}

	private void OnDestroy()
	{
	}
	
	internal float CurrentSpeed
	{
		get { return _currentSpeed; }
		set { _currentSpeed = value; }
	}
	
	internal float CurrentAcceleration
	{
		get { return _currentAcceleration; }
		set { _currentAcceleration = value; }
	}
	
	internal float Acceleration
	{
		get { return _currentAcceleration; }
		private set { }
	}
	
	internal float Position
	{
		get { return CurrentPosition; }
		private set { }
	}
	
	internal bool IsRunning
	{
		get { return State == VehicleStates.VS_Running; }
	}
	
	/// <summary>
	/// Set the horizontale position of the player, called each tick if there was an input movement
	/// </summary>
	///<param name="Immediate"> if true then not Lerp for the LookAt </param>
	public void SetCharacterPosition(float NewPositionCoefficient, bool Immediate)
	{ 		
		// ShipTransform is set only in Start when a child animator exists, so without one this
		// call does nothing.
		if (ShipTransform != null)
		{
			float Coeff = NewPositionCoefficient;
			
			// yeha bricolage
			if (Coeff < 0.0f)
			{
				Coeff = 0.0f;
				
			}
			else if (Coeff > 1.0f)
				Coeff = 1.0f;
			
			// This equals (2·Coeff − 1)·MaxOffset, mapping 0 to −MaxOffset, 0.5 to 0 and 1 to
			// +MaxOffset; for example, Coeff 0.75 with MaxOffset 5 gives 2.5.
			float NewTargetPosition = (0.0f - 1.0f + Coeff) * MaxOffset + Coeff * MaxOffset;
			
			//smooth inertia when user change to face it
			//this is a time dependent correction toward the user wished position allowed
			float Inertia = NewTargetPosition - mTargetAccumulator;
			
			// TargetPosition changes only when the call is immediate or the request is at least
			// mAccumulatorCap away from the accumulator. The accumulator then moves to within the
			// cap of it: with the accumulator at 1 and a new target of 3, the inertia is 2 and the
			// accumulator becomes 2.5.
			if (Immediate || Mathf.Abs(Inertia) >= mAccumulatorCap)
			{
				TargetPosition = NewTargetPosition;
				
				mTargetAccumulator += (Inertia > 0.0f ? Inertia - mAccumulatorCap : Inertia + mAccumulatorCap);
			}
			
			
			if (State == VehicleStates.VS_Running)
			{
				// Skipping if Blockable
				if (animator.GetCurrentAnimatorStateInfo(0).IsTag("Unblockable") )
				{
					if (Immediate)
					{
						CurrentPosition = TargetPosition;
					}
					else
					{
						// The ship eases toward the accumulator at a rate of 0.08 / HandlingRatio,
						// while the accumulator eases toward the requested target at inertiaCoef,
						// giving a two-stage lag.
						ScreenUtil.FInterpTo(ref CurrentPosition, mTargetAccumulator, 0.08f / HandlingRatio);
						ScreenUtil.FInterpTo(ref mTargetAccumulator, NewTargetPosition, inertiaCoef);
					}
					
					// Avoid Animation bug
					if ( animator.GetCurrentAnimatorStateInfo(0).IsName("Tree") )
					{
						animator.SetLayerWeight(1, 0.0f);
					}
					else
					{
						// The layer weight is the remaining gap over the full width; a gap of 5
						// with MaxOffset 5 gives 0.25.
						animator.SetLayerWeight(1, Mathf.Abs(CurrentPosition - NewTargetPosition) / (MaxOffset*2.0f) );
					}
					
					// Status is 1 when the target's x is greater than the current one, and -1
					// otherwise, including when they are equal.
					animator.SetInteger("Status", (NewTargetPosition > CurrentPosition ? 1 : -1) );
				}
			}
			// Written on every call whatever the state, keeping the ship's local y and z.
			ShipTransform.localPosition = new Vector3(CurrentPosition, ShipTransform.localPosition.y, ShipTransform.localPosition.z);
		}
	}
	
	protected virtual void ComputeAcceleration()
	{
		// Target = cap × (1 + dot(down, forward)): 9 when level, 18 facing straight down and 0
		// facing straight up; with forward pointing 30 degrees below horizontal the dot is 0.5,
		// giving 13.5.
		float TargetAcceleration = AdditionalAccelerationCap;
		
		Vector3 Down = new Vector3(0,-1,0);
		float Dot = Vector3.Dot(Down, AvatarTransform.forward);
		
		float Projection = 1.0f + Dot;
		
		TargetAcceleration *= Projection;
		
		ScreenUtil.FInterpTo(ref _currentAcceleration, TargetAcceleration, 1.2f /*delta*/);
	}

	#region CircuitFollowing
	/// <summary>
	/// Compute next position on the track, by evaluation of internal states of the avatar
	/// </summary>
	/// <param name="AdvancementDelta">Distance travelled along the track</param>
	private void ComputeNextCircuitPosition(ref RoadPieceMarker Marker, ref RoadPieceMarker NextMarker, ref int RoadPiece, ref int RoadMarker, ref float MarkerDelta, ref float InterMarkerDelta, float AdvancementDelta)
	{
		// Without a circuit, none of the ref arguments change.
		if (Circuit != null)
		{
			Marker = Circuit.RoadPieces[RoadPiece].Markers[RoadMarker];
			NextMarker = Circuit.GetNextMarker(RoadPiece, RoadMarker);
			InterMarkerDelta = (NextMarker.Position - Marker.Position).magnitude;
			MarkerDelta += AdvancementDelta;
			
			// Going forward, each whole segment is consumed by stepping to the next marker. With
			// segments 2 and 3 long, a markerDelta of 1.8 plus an advance of 0.4 gives 2.2, so it
			// steps once and leaves 0.2 on the 3-long segment.
			if (MarkerDelta > 0.0f)
			{
				while (MarkerDelta >= InterMarkerDelta)
				{
					Circuit.IncrementMarker(ref RoadPiece, ref RoadMarker);
					Marker = Circuit.RoadPieces[RoadPiece].Markers[RoadMarker];
					NextMarker = Circuit.GetNextMarker(RoadPiece, RoadMarker);
					MarkerDelta -= InterMarkerDelta;
					InterMarkerDelta = (NextMarker.Position - Marker.Position).magnitude;
				}
			}
			else
			{
				// Going backward, each step moves to the previous marker and adds that segment's
				// length, until the delta is non-negative again.
				while (MarkerDelta < 0.0f)
				{
					Circuit.DecrementMarker(ref RoadPiece, ref RoadMarker);
					Marker = Circuit.RoadPieces[RoadPiece].Markers[RoadMarker];
					NextMarker = Circuit.GetNextMarker(RoadPiece, RoadMarker);
					InterMarkerDelta = (NextMarker.Position - Marker.Position).magnitude;
					MarkerDelta += InterMarkerDelta;
				}
			}
		}
	}
	
	///////////////////
	// VARIABLES
	///////////////////
	private float mAccumulatorCap = 0.5f;
	/// <summary>
	/// mTargetAccumulator trails the requested lateral target and stays mAccumulatorCap short of it
	/// after a jump; OnDrawGizmos draws it as a sphere of that radius.
	/// </summary>
	private float mTargetAccumulator = 0.0f;
	
	/// <summary>
	/// Set the position of the avatar along the road, in case of spawning situation
	/// </summary>
	internal void SetRoadPosition(int RoadPiece, int RoadMarker, float MarkerDelta)
	{
		this.roadPiece = RoadPiece;
		this.roadMarker = RoadMarker;
		this.markerDelta = MarkerDelta;
		
		RoadPieceMarker Marker = null;
		RoadPieceMarker NextMarker = null;
		float InterMarkerDelta = 1.0f;
		// A zero advance normalizes the given delta onto the right segment and fills the marker
		// pair and segment length.
		ComputeNextCircuitPosition(ref Marker, ref NextMarker, ref this.roadPiece, ref this.roadMarker, ref this.markerDelta, ref InterMarkerDelta, 0.0f);
		
		float BlendFactor = this.markerDelta / InterMarkerDelta;

		RoadPieceMarker SideMarker = null;
		RoadPieceMarker SideNextMarker = null;
		float[] TrackTotalDistance = new float[2];
		
		RoadPieces[0] = this.roadPiece;
		RoadPieces[1] = this.roadPiece;
		
		RoadMarkers[0] = this.roadMarker;
		RoadMarkers[1] = this.roadMarker;
		
		MarkerDeltas[0] = this.markerDelta;
		MarkerDeltas[1] = this.markerDelta;
		
		// Two copies of the position are moved MarkerWidth forward and backward, each receiving
		// its own segment length in TrackTotalDistance.
		ComputeNextCircuitPosition(ref SideMarker, ref SideNextMarker, ref RoadPieces[0], ref RoadMarkers[0], ref MarkerDeltas[0], ref TrackTotalDistance[0], MarkerWidth);
		
		ComputeNextCircuitPosition(ref SideMarker, ref SideNextMarker, ref RoadPieces[1], ref RoadMarkers[1], ref MarkerDeltas[1], ref TrackTotalDistance[1], -MarkerWidth);
		
		// The direction from the rear point to the front point becomes the avatar's forward
		// vector.
		Vector3 TargetPos = Circuit.GetPointPosition(RoadPieces[0], RoadMarkers[0], MarkerDeltas[0] / TrackTotalDistance[0]) - Circuit.GetPointPosition(RoadPieces[1], RoadMarkers[1], MarkerDeltas[1] / TrackTotalDistance[1]);
		TargetPos.Normalize();
		
		// The interpolated rotation is set only so that AvatarTransform.up can serve as the up
		// hint for LookRotation.
		Quaternion NewRotation = Quaternion.Slerp(Marker.Rotation, NextMarker.Rotation, BlendFactor);
		AvatarTransform.rotation = NewRotation;
		
		AvatarTransform.rotation = Quaternion.LookRotation(TargetPos,AvatarTransform.up);
		AvatarTransform.position = Circuit.GetPointPosition(this.roadPiece, this.roadMarker, BlendFactor) + AvatarTransform.up * CurrentHeight;
	}
	#endregion
	
	public void StartAnimation()
	{
		animator.SetTrigger("StartTrigger");
		// Zeroing speed and acceleration makes Update ramp up from a standstill once the state is
		// VS_Running.
		_currentAcceleration = 0;
		_currentSpeed = 0;
		fxManager.enabled = true;
		
		State = VehicleStates.VS_Running;
	}

	public virtual void StartRunning()
	{
		// This class only starts the effects here; the vehicle moves only after StartAnimation
		// sets VS_Running.
		fxManager.StartFX();
	}
	
	void HitLeftBorder()
    {}
	
	void HitRightBorder()
    {}
	
    #region TriggerBehaviour
    private void ShipTriggered(TriggerType Type,bool colliding)
    {
		if(skiGameMode == null)
		{
			// Looked up once on the first trigger report and then reused.
			skiGameMode = Singleton<GameServices>.Instance.SceneService.GetCurrentMode<SkiGameMode>();
		}

		// Reports are ignored unless the vehicle is running, so once the ending line sets
		// VS_Stopped, later triggers have no effect.
		if(State == VehicleStates.VS_Running )
		{
			//Up dates the trigger 
			switch(Type)
			{
			case TriggerType.ETT_AreaObstacle :
				// The combo drops by maxCombo on both entry and exit, because TriggerItem also
				// reports obstacle exits; the score penalty, tree animation and shake happen only
				// on entry.
				skiGameMode.AddCombo (-skiGameMode.maxCombo);
				
				// Collide or enter to the areaObstacle
				if(colliding)
				{
					animator.SetLayerWeight(1,0.0f);
					animator.SetTrigger("Tree");

					skiGameMode.AddScore(-skiGameMode.malusPerTree);
					
					skiGameMode.shaker.DoShake(0.1f, 0.2f);
				}
				
				break;
			case TriggerType.ETT_Jump :
				if(colliding)
				{
					//add couple point per FLAX
					skiGameMode.AddCombo (skiGameMode.maxCombo);
					skiGameMode.AddScore(skiGameMode.pointsPerFlag);
					
					animator.SetLayerWeight(1,0.0f);
					// Random.Range with int bounds excludes the upper one, so the trigger is
					// "Jump1" or "Jump2".
					animator.SetTrigger("Jump"+Random.Range(1,3));
				}
				break;
			case TriggerType.ETT_Combo :
				if(colliding)
				{
					skiGameMode.AddCombo (1);
				}
				break;
			case TriggerType.ETT_Bonus :
				if(colliding)
				{
					skiGameMode.AddScore(skiGameMode.pointsPerFlag);
					skiGameMode.AddCombo (skiGameMode.comboPerFlag);
				}
				break;
			// This case ignores the colliding flag. State is set to VS_Stopped before
			// EndingReached fires, so SkiRaceState's next NextState moves to the outro.
			case TriggerType.ETT_EndingLine :
				//Code Ending game
				animator.SetLayerWeight(1,0.0f);
				animator.SetTrigger("EndTrigger");
				
				int idSfxEnd = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_End");
				
				fxManager.StopFX();
				fxManager.enabled = false;
				State = VehicleStates.VS_Stopped;
				
				if(EndingReached != null)
				{
					EndingReached();
				}
				break;
			case TriggerType.ETT_Malus :
				// Only entries reach here, because TriggerItem reports no exit for the malus type.
				skiGameMode.AddCombo (-skiGameMode.maxCombo);
				break;
			}
		}
    }
    
    //Gizmo Ajustment
    private void OnDrawGizmos()
    {
		Gizmos.color = Color.black;
		// Marks the lateral accumulator along the avatar's right axis, with the accumulator cap as
		// the radius.
		Vector3 gizPos = transform.position + transform.right * mTargetAccumulator;
		Gizmos.DrawWireSphere(gizPos,mAccumulatorCap);
    }

    #endregion
}
