/*
 * Moves the goalkeeper sideways from a tilt angle read from InteropWatch and bounces projectiles
 * that touch it. Each Update, GetSmoothBodyX turns the clamped angle into a target offset and
 * eases toward it while driving the animator's Offset parameter. MoveToBodyX then places the
 * keeper that offset times three from its Start position. OnHit, reached through
 * SendMessageUpwards from a FootProjectileInterceptor, pushes balls away and junk aside and
 * reports each to FootGameMode. PlayPhaseAnimation freezes the keeper for the outro until
 * ResetKeeper re-enables it.
 */
using System;
using UnityEngine;
using Core;

public class FootGoalKeeperMotor : MonoBehaviour
{
    private enum AnimState
    {
        Idle,
        Active
    }

    public ParticleSystem failFX;
    public ParticleSystem stopFX;

    private float                           currentOffset;

    private float                           m_dummyClampDevice;

    /// <summary>
    /// Holds the last smoothed offset, which the next frame eases from; it starts at 0.5.
    /// </summary>
    private float                           m_dampedDevice          = 0.5f;

    /// <summary>
    /// Fraction of the mapped tilt range cut off at each end: with 0.3, only 0.3 to 0.7 is used.
    /// </summary>
    private float                           m_clampMargin           = 0.3f;

    private float                           m_positionScale         = 3f;

    private float                           m_smoothSpeed           = 3f;

    private InteropWatch                    m_watch                 = new InteropWatch();

    private float                           m_maxAngleRad           = 1.0471976f;

    private Vector3                         m_neutralPosition       = new Vector3();

    public float speed                                              = 3;

    private Animator                        m_modelAnimator;

    private FootGameMode                    gameMode;

    /// <summary>
    /// Static, so the clamped angle is shared by every keeper instance.
    /// </summary>
    public static float m_forwardAngleRad = 0;

    public float ForwardAngleRad
    {
        get
        {
            return m_forwardAngleRad;
        }
        // Clamps to plus or minus m_maxAngleRad, about 60 degrees.
        set
        {
            m_forwardAngleRad = value;
            if (m_forwardAngleRad > m_maxAngleRad){
                m_forwardAngleRad = m_maxAngleRad;
            }else if (m_forwardAngleRad < -m_maxAngleRad){
                m_forwardAngleRad = -m_maxAngleRad;
            }
        }
    }

    private void Start()
    {
        gameMode                                                    = Singleton<GameServices>.Instance.SceneService.GetCurrentMode<FootGameMode>();
        if(gameMode == null)
        {
            Debug.LogError("No GameMode found");
            enabled = false;
        }

        m_modelAnimator                                             = GetComponentInChildren<Animator>();
        m_neutralPosition                                           = transform.localPosition;
        
        if (m_modelAnimator == null)
        {
            Debug.LogError("No Animator component found in children");
        }
    }

    private void Update()
    {
        MoveToBodyX( GetSmoothBodyX() );
    }

    internal void MoveToBodyX( float _currentOffset )
    {
        transform.localPosition = m_neutralPosition + new Vector3(_currentOffset, 0, 0) * m_positionScale;
    }

    internal void ResetKeeper()
    {
        enabled = true;

        if (m_modelAnimator != null)
        {
            m_modelAnimator.SetTrigger("Reset");
        }
    }

    internal void PlayPhaseAnimation( int criticality )
    {
        // Disabling stops Update from moving the keeper again, and it is then snapped to its
        // neutral position.
        enabled = false;
        MoveToBodyX( 0.0f );

		// Medals 1 to 3 pick their own trigger; any other value, including 4, plays Fourth.
		switch ( criticality )
        {
            case 1:
                m_modelAnimator.SetTrigger("First");
                break;
            case 2:
                m_modelAnimator.SetTrigger("Second");
                break;
            case 3:
                m_modelAnimator.SetTrigger("Third");
                break;
            default:
                m_modelAnimator.SetTrigger("Fourth");
                break;
        }
    }

    protected void OnHit(GameObject _other)
    {
        // Only a projectile not yet marked as hit is handled; tags other than Ball and Junk are
        // ignored.
        if (!_other.GetComponent<FootProjectile>().IsHit())
        {
            if (_other.tag.Equals("Ball"))
            {
                PushBackBall(_other);
                this.stopFX.Play();
            }
            else if (_other.tag.Equals("Junk"))
            {
                PushBackJunk(_other);
                this.failFX.Play();
            }
        }
    }

    private void PushBackBall(GameObject _other)
    {
        float signedX = _other.transform.position.x - transform.position.x;

        // signedX is the projectile's sideways distance from the keeper, so it flies off on its
        // own side: 0.4 to the right gives an x speed between 0.8 and 6.
        _other.GetComponent<Rigidbody>().velocity = new Vector3(UnityEngine.Random.Range(2 * signedX, 15 * signedX),
                                                                UnityEngine.Random.Range(5, 15),
                                                                UnityEngine.Random.Range(5, 15));
        gameMode.OnBallDeflected(_other);
        this.m_modelAnimator.SetTrigger("Block");
    }

    private void PushBackJunk(GameObject _other)
    {
        float signedX = _other.transform.position.x - transform.position.x;
        
        _other.GetComponent<Rigidbody>().velocity = new Vector3(UnityEngine.Random.Range(1 * signedX, 2 * signedX),
                                                                UnityEngine.Random.Range(-1, 2),
                                                                UnityEngine.Random.Range(0, 1));
        gameMode.OnJunkHit(_other);
        this.m_modelAnimator.SetTrigger("Hit");
    }

    private float GetSmoothBodyX()
    {
        ForwardAngleRad = m_watch.GetAngleX();
        // Example: angle 0 maps to range 0.5 and offset 0. Angle 0.6 gives 0.2, clamped to 0.3, so
        // the offset is 1.1 * -0.2 / 0.4 = -0.55, the lowest possible value.
        float range = (-ForwardAngleRad + 1) / 2;
        if (range < m_clampMargin){
            range = m_clampMargin;
        }else if (range > 1 - m_clampMargin){
            range = 1 - m_clampMargin;
        }
        currentOffset = 1.1f*(range - 0.5f) / (1 - 2 * m_clampMargin);
        float offset = currentOffset - m_dampedDevice;
        // Changes smaller than m_smoothSpeed * deltaTime (0.06 at 50 frames a second) are ignored
        // and the animator gets Offset 0. Larger changes set Offset to the change per second.
        if (Mathf.Abs(offset) > m_smoothSpeed * Time.deltaTime)
        {
            m_modelAnimator.SetFloat("Offset", offset * 1f / Time.deltaTime);
            // Far targets ease three times faster. At 50 frames a second, a gap above 0.54 closes
            // by 0.54 of itself, while a smaller gap closes by 0.18.
            if (Mathf.Abs(offset) > m_smoothSpeed * Time.deltaTime * speed * 3)
            {
                currentOffset = Mathf.Lerp(m_dampedDevice, currentOffset, m_smoothSpeed * Time.deltaTime * speed*3);
            }else{
                currentOffset = Mathf.Lerp(m_dampedDevice, currentOffset, m_smoothSpeed * Time.deltaTime * speed);
            }
            
            m_dampedDevice = currentOffset;
        }else{
            m_modelAnimator.SetFloat("Offset", 0);
            currentOffset = m_dampedDevice;
        }
        return currentOffset;

    }
}
