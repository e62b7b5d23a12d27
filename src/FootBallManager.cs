/*
 * Kicks one projectile at a time toward the keeper. Update counts time and, once preSpawnTime has
 * passed, sets the Animator's Fire trigger. OnFireAnimation then spawns either a ball or, with
 * probability junkSpawnRate, a random junk prefab. Shoot gives each waiting projectile its own
 * random spot, a deviated force, a random spin unless it is a chicken, and a timed destruction.
 * StopShooting and ResetState toggle the shooting flag that gates the spawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core;

public class FootBallManager : MonoBehaviour
{
    /// <summary>
    /// These are half-widths of the random spread. Unity's integer Random.Range excludes its
    /// maximum, so x deviation falls in -5 to 4, height in -10 to 9, and each torque axis in -20 to
    /// 19.
    /// </summary>
    private static int forceDeviation       = 5;
    private static int forceDeviationHeight = 10;
    private static int torqueForce          = 20;

    public GameObject ballPrefab;
    public GameObject[] junkPrefabs;
    /// <summary>
    /// Base kick force per spot, indexed by the Spot enum value, so it needs at least three
    /// entries: LEFT 0, MIDDLE 1, RIGHT 2.
    /// </summary>
    public Vector3[] forces;
    public ParticleSystem fireFX;

    public float preSpawnTime               = 2;
    public float lifetime                   = 6f;
    public float junkSpawnRate               = 0.2f;

    public enum Spot
    {
        LEFT,
        MIDDLE,
        RIGHT
    };

    /// <summary>
    /// The three spots a kick can aim at.
    /// </summary>
    private static List<Spot> fullSpots     = new List<Spot> { Spot.LEFT, Spot.MIDDLE, Spot.RIGHT };

    private Animator                        anim;
    private List<Rigidbody>                 projectiles = new List<Rigidbody>();
    private List<Spot>                      spots       = new List<Spot>();
    private float                           timeElapsed = 0;
    private bool                            shooting    = true;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        timeElapsed += Time.deltaTime;

        if (timeElapsed >= preSpawnTime)
        {
            if (projectiles.Count == 0)
            {
                anim.SetTrigger("Fire");
                // The timer restarts only when a trigger is sent, so triggers come at least
                // preSpawnTime apart.
                timeElapsed = 0f;
            }
        }
    }

    void OnFireAnimation()
    {
        // A kick whose animation ends after StopShooting launches nothing.
        if (!shooting)
        {
            return;
        }

        // With the default 0.2, about one kick in five is junk; an empty junkPrefabs array always
        // gives a ball.
        if (Random.value < junkSpawnRate && junkPrefabs.Length > 0)
        {
            GameObject newJunk = 
                (GameObject)Instantiate(junkPrefabs[Random.Range(0, junkPrefabs.Length)], transform.position + Vector3.up, Quaternion.identity);
            newJunk.transform.parent = transform;
            // The Rigidbody may sit on a child of the junk prefab, so that child is what Shoot
            // pushes and times for destruction.
            projectiles.Add(newJunk.GetComponentInChildren<Rigidbody>());
            if (newJunk.name.Contains("Chicken"))
            {
                Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Chicken");
            }
            Invoke("PlayAlertSound", 1);
        }
        else
        {
            GameObject newBall = 
                (GameObject)Instantiate(ballPrefab, transform.position + Vector3.up, Quaternion.identity);
            newBall.transform.parent = transform;
            projectiles.Add(newBall.rigidbody);
        }

        Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Kick");

        fireFX.Play();
        Shoot();
    }

    private void Shoot()
    {
        spots.Clear();
        spots.AddRange(fullSpots);

        // Removing each chosen spot below keeps spots distinct within one shot, so at most three
        // projectiles can get a spot at once.
        if (projectiles.Count > spots.Count)
        {
            Debug.LogError("There's more Children than Spots...");
        }

        foreach (Rigidbody projectile in projectiles)
        {
            int spotIndex   = Random.Range(0, spots.Count);
            Spot chosenSpot = spots[spotIndex];
            spots.RemoveAt(spotIndex);
            projectile.AddForce(GetForceWithDeviation(chosenSpot));

            //Random rotation on projectile

            if (projectile.GetComponent<FootChickenProjectile>() == null)
            {
                // Chickens get no torque; FootChickenProjectile orients itself along its path
                // instead.
                projectile.AddTorque(GetTorque());
            }

            // Each launched projectile's object is destroyed lifetime seconds later (6 by
            // default), whether or not it was stopped.
            StartCoroutine(DelayAndDestroy(projectile.gameObject));
        }
        projectiles.Clear();
    }

    /// <summary>
    /// Plays the alert sound
    /// </summary>
    protected void PlayAlertSound()
    {
        Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Alert");
        Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Alert");
    }

    /// <summary>
    /// Returns a random deviation
    /// </summary>
    /// <param name="spot"></param>
    /// <returns></returns>
    private Vector3 GetForceWithDeviation(Spot spot)
    {
        // Example: a base force of (0, 200, 800) with draws of 3 and -7 gives (3, 193, 800); the z
        // component is not varied.
        Vector3 force = forces[(int)spot];
        Vector3 forceWithDeviation = new Vector3(force.x, force.y, force.z);
        forceWithDeviation += new Vector3(Random.Range(-forceDeviation, forceDeviation),
                                          Random.Range(-forceDeviationHeight, forceDeviationHeight), 0);

        return forceWithDeviation;
    }

    /// <summary>
    /// Get the projectile Good ol random spinning on itself
    /// </summary>
    /// <returns></returns>
    private Vector3 GetTorque()
    {
        return new Vector3(Random.Range(-torqueForce, torqueForce), Random.Range(-torqueForce, torqueForce), Random.Range(-torqueForce, torqueForce));
    }

    /// <summary>
    /// Reset Manager references
    /// </summary>
    internal void ResetState()
    {
        // FootGameMode calls this on leaving the intro, so the first kick waits a full
        // preSpawnTime and shooting is allowed again.
        timeElapsed = 0f;
        projectiles.Clear();
        shooting = true;
    }

    /// <summary>
    /// No further kick is launched until ResetState starts the next round.
    /// </summary>
    internal void StopShooting()
    {
        shooting = false;
    }

    /// <summary>
    /// Destroys the object after the lifetime delay
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    IEnumerator DelayAndDestroy(GameObject go)
    {
        yield return new WaitForSeconds(lifetime);
        Destroy(go);
        yield return 0;
    }
}
