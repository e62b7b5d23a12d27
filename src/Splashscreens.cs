/*
 * Steps through splash objects from the last array entry down to the first, switching once more
 * than SplashDuration seconds have passed, then destroys itself; with three entries it goes 2, 1,
 * 0, then destroys.
 */
using UnityEngine;

internal class Splashscreens : MonoBehaviour
{
	public GameObject[] Splashs;
	public	float		SplashDuration;
	
	private int			SplashNumber		 = 0;
	private float		ElapsedTime			 = 0.0f;
	
	private void Awake()
	{
		if( Splashs.Length > 0 )
		{
			SplashNumber = Splashs.Length - 1;
		}
	}

	private void Update ()
	{	
		ElapsedTime += Time.deltaTime;
		
		if( ElapsedTime > SplashDuration )
		{
			ElapsedTime = 0;
			AdvanceSplash();
		}
	}
	
	internal void AdvanceSplash()
	{	
		Splashs[ SplashNumber ].SetActive( false );
		SplashNumber--;
		
		if( SplashNumber >= 0 )
		{
			Splashs[ SplashNumber ].SetActive( true );
		}
		else
		{
			Destroy( gameObject );
		}
	}

}
