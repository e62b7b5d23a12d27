/*
 * Feeds the Controller a value derived from the angle InteropWatch reports, and skips the whole
 * update while time is paused.
 */
using UnityEngine;

public class Player : Controller {

	[HideInInspector]
	public CameraShipFollow PlayerCamera;
	public bool ActiveControls = true;

	private float degMaxForwardAngleRad = (float)(60.0 * System.Math.PI / 180.0);
	/// <summary>
	/// Static, so every Player instance shares and clamps one angle.
	/// </summary>
	static public float m_forwardAngleRad = 0;
	
	private InteropWatch interop = new InteropWatch();
	private float deltaAngleX;
	private float angleX;

	#region Properties

	public float ForwardAngleRad
	{
		get
		{
			return m_forwardAngleRad;
		}	
		set
		{
			m_forwardAngleRad = value;
			// The clamp range is ±60 degrees in radians, about ±1.047.
			if (m_forwardAngleRad > degMaxForwardAngleRad) 
			{
				m_forwardAngleRad = degMaxForwardAngleRad;
			} 
			else if (m_forwardAngleRad < -degMaxForwardAngleRad) 
			{
				m_forwardAngleRad=-degMaxForwardAngleRad;
			}
		}
	}

	#endregion

	protected override void Start () {
		base.Start ();
	}

	protected override void Update () {
		// If the game is not paused
		if (Time.timeScale != 0) {
			base.Update ();
		}
	}

	protected override float GetCurrentBodyX () {
		ForwardAngleRad = interop.GetAngleX();

		// An angle of 0 gives 0.5 and an angle of 0.5 gives 0.25. A clamped ±1.047 lands slightly
		// outside 0..1, and the base class clamps it again.
		deltaAngleX = (-ForwardAngleRad + 1) / 2f;
		
		return deltaAngleX;
	}
}
