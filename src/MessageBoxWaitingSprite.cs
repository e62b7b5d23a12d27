/*
 * Spins the sprite clockwise about z in 10-degree steps each time more than 0.05 s has built up,
 * then resets the timer.
 */
using UnityEngine;

public class MessageBoxWaitingSprite : MonoBehaviour {
	private UISprite		Sprite;
	private const float		rotateBy			= 10.0f;
	private float			Angle				= 0.0f;
	private float			CheckingFrequency	= 0.05f;
	private float			DTime				= 0.0f;
	
	// Use this for initialization
	void Start ()
	{
		Sprite			= GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		DTime += Time.deltaTime;

		if( DTime > CheckingFrequency )
		{
			Angle -= rotateBy;
			// Wraps the angle: after -360 the next step gives -370, which is stored as -10.
			if( Angle < -360 )
			{
				Angle += 360.0f;
			}


			if( Sprite )
			{
				Sprite.transform.rotation = Quaternion.AngleAxis( Angle, new Vector3(0.0f, 0.0f, 1.0f) );
			}
			
			DTime = 0;
		}
	}	
}
