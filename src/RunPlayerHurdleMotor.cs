/*
 * Drives a player-lane hurdle. Once a runner's controller binds to it, it stretches its box
 * colliders forward each frame in proportion to that runner's speed. On collision it asks the
 * bound handler for an outcome and plays the matching animation. Awake captures the main
 * collider's default shape so ResetHurdle can restore it.
 */
using UnityEngine;

public class RunPlayerHurdleMotor : MonoBehaviour
{
	public BoxCollider childCollider = null;
	public BoxCollider mainCollider = null;
	
	private IHurdleHandler _hurdleController = null;
	private RunnerMotor _racer = null;
	
	private Animator _animator = null;
	
	Vector3 _defaultHurdleColliderCenter = new Vector3();
	Vector3 _defaultHurdleColliderSize = new Vector3();
	
	void Awake()
	{
		_animator = GetComponent<Animator>();
		
		if(_animator == null)
		{
			enabled = false;
			Debug.LogError("No Animator component found on this Hurdle.");
		}
		
		if(mainCollider == null)
		{
			enabled = false;
			Debug.LogError("No main collider component bound to this Hurdle.");
		}
		else
		{
			_defaultHurdleColliderCenter = mainCollider.center;
			_defaultHurdleColliderSize = mainCollider.size;
		}
		
		if(childCollider == null)
		{
			enabled = false;
			Debug.LogError("No Child collider component bound to this Hurdle.");
		}
	}
	
	void Update()
	{
		if(_racer != null)
		{
			// Both boxes deepen along z with speed, so a faster runner meets a deeper box; at
			// speed 4 the main box is 2 deep and centred at about 1.78, and the child box is 1.6
			// deep.
			mainCollider.size = new Vector3(1f, 1f, _racer.GetCurrentSpeed() / 2);
			childCollider.size = new Vector3(1f, 1f, _racer.GetCurrentSpeed() / 2.5f);
			
			mainCollider.center = new Vector3(0f, 0f, _racer.GetCurrentSpeed() / 2.25f);
		}
	}
	
	internal void ResetHurdle()
	{
		_animator.SetTrigger("Reset");
		
		_hurdleController = null;
		_racer = null;
		

		mainCollider.center = _defaultHurdleColliderCenter;
		mainCollider.size = _defaultHurdleColliderSize;
	}
	
	internal void BindHandler(IHurdleHandler controller, RunnerMotor racer)
	{
		_hurdleController = controller;
		_racer = racer;
	}
	
	public void OnRunnerCollision(GameObject other)
	{
		// The handler decides the outcome, and BindHandler must have run first; None, Null or any
		// other value plays no animation.
		switch (_hurdleController.OnHurdleCollision())
		{
			case RunAIHurdleMotor.HurdleEvent.Falling:
				_animator.SetTrigger("Fall");
				break;

			case RunAIHurdleMotor.HurdleEvent.Kicked:
				_animator.SetTrigger("Kicked");
				break;

			case RunAIHurdleMotor.HurdleEvent.Touched:
				_animator.SetTrigger("Touched");
				break;

			default:
				break;
        }
		
		// Dropping the runner stops Update from resizing the colliders after the hit.
		_racer = null;
	}
}
