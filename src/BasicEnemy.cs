/*
 * Moves an enemy each physics step and reacts to being frozen or rammed. FixedUpdate runs one of
 * two movement modes while `active` is true: straight left along -X, or a diagonal zigzag that
 * reverses its vertical direction at two Y bounds and eases the body and engines into a tilt. Both
 * modes can ramp `speed` toward `maxSpeed`. An ice projectile or a collision with another enemy
 * clears `active` and makes the Rigidbody non-kinematic, so scripted motion stops and the physics
 * engine moves the body from then on.
 */
using UnityEngine;

public class BasicEnemy : MonoBehaviour
{
    public AudioSource freezeEffect;
    public Transform engines;
    public GameObject engineTrail1;
    public GameObject engineTrail2;
    public GameObject engineTrail3;
    public GameObject engineTrail4;

    //Bounds for the pingpong behavior
    public bool active = true;
    /// <summary>
    /// Y limits for Pingpong only; Forward ignores them.
    /// </summary>
    public float boundaryYMin = -9f;
    public float boundaryYMax = 9f;

    //Frozen
    public bool frozen = false;
    public Renderer iceShell;

    //Speed
    public float speed = 5f;
    public float maxSpeed = 10f;
    /// <summary>
    /// `deAccelerate` is read only when `accelerate` is false, and it lowers speed only while speed
    /// is above `maxSpeed`, so in that mode `maxSpeed` acts as a floor.
    /// </summary>
    public bool accelerate = false;
    public bool deAccelerate = false;
    public float acceleration = 1f;

    //Behavior
    public Behavior behavior;
    /// <summary>
    /// Chosen per instance; FixedUpdate dispatches on it every step.
    /// </summary>
    public enum Behavior { Forward, Pingpong }

    //Pingpong
    public float pingpongDirection = 1f;

    //Tilt Settings based on Movement
    float maxBodyTilt = 15f;
    /// <summary>
    /// Tilt targets in degrees, plus the Slerp rate per second used by Pingpong.
    /// </summary>
    float maxEngineTilt = 45f;
    float tiltSmooth = 4f;


    Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        // Cached for all movement; positions are written through its transform rather than through
        // velocity.
        rb = GetComponent<Rigidbody>();

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so speeds below are in units
    /// per second.
    /// </summary>
    void FixedUpdate()
    {
        if (active)
        {
            switch (behavior)
            {
                case Behavior.Forward:
                    Forward();
                    break;

                case Behavior.Pingpong:
                    Pingpong();
                    break;
            }
        }
    }

    void Forward()
    {
        // Example: speed 5 at a 0.02 s step moves 0.1 units left.
        rb.transform.position += new Vector3(-1, 0, 0) * speed * Time.deltaTime;

        if (accelerate)
        {
            // Speed can pass `maxSpeed` by up to one step's increment before this check stops it.
            if (speed < maxSpeed)
            {
                speed += acceleration * Time.deltaTime;
            }
        }
        else if (deAccelerate)
        {
            if (speed > maxSpeed)
            {
                speed -= acceleration * Time.deltaTime;
            }
        }
    }

    void Pingpong()
    {
        // Normalizing keeps the diagonal speed equal to `speed`: with direction 1 the vector
        // becomes about (-0.707, 0.707), so at speed 5 each axis moves about 3.54 units/s.
        rb.transform.position += new Vector3(-1, pingpongDirection, 0).normalized * speed * Time.deltaTime;

        // The bound is checked after the move, so the enemy can pass it by up to one step's
        // travel.
        if ((rb.transform.position.y >= boundaryYMax && pingpongDirection > 0) || (rb.transform.position.y <= boundaryYMin && pingpongDirection < 0))
        {
            // The direction only flips while it still heads past the bound, so an enemy beyond it
            // turns back inward once.
            pingpongDirection *= -1f;
        }

        // Exact comparison: only a direction of exactly 1 takes the upward tilt, and any other
        // value takes the else branch.
        if (pingpongDirection == 1)
        {
            // Slerp with t = tiltSmooth × dt (0.08 at a 0.02 s step) closes that fraction of the
            // remaining angle each step, giving an eased approach, not a fixed-duration turn.
            rb.transform.rotation = Quaternion.Slerp(rb.transform.rotation, Quaternion.Euler(0f, 270f, -maxBodyTilt), tiltSmooth * Time.deltaTime);  // to - 
            // Engines are optional; the body tilts without them.
            if (engines)
            {
                engines.transform.localRotation = Quaternion.Slerp(engines.transform.localRotation, Quaternion.Euler(-maxEngineTilt, 0f, 0f), tiltSmooth * Time.deltaTime);  // to -
            }
        }
        else
        {
            rb.transform.rotation = Quaternion.Slerp(rb.transform.rotation, Quaternion.Euler(0f, 270f, maxBodyTilt), tiltSmooth * Time.deltaTime);  // to +
            if (engines)
            {
                engines.transform.localRotation = Quaternion.Slerp(engines.transform.localRotation, Quaternion.Euler(maxEngineTilt, 0f, 0f), tiltSmooth * Time.deltaTime);  // to +
            }
        }

        if (accelerate)
        {
            if (speed < maxSpeed)
            {
                speed += acceleration * Time.deltaTime;
            }
        }
        else if (deAccelerate)
        {
            if (speed > maxSpeed)
            {
                speed -= acceleration * Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Freezing is keyed on exact GameObject names of player projectiles; other player projectiles
    /// do nothing here.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayerProjectile")
        {
            if (other.name == "projectile_player_iceShot" || other.name == "projectile_player_iceBeam")
            {
                freezeEffect.pitch = Random.Range(0.9f, 1.1f);
                freezeEffect.Play();
                frozen = true;
                // Stops scripted movement and hands the body to physics, so it then moves only
                // under forces.
                rb.isKinematic = false;
                iceShell.enabled = true;
                active = false;

                // Each trail is optional, so each is checked on its own.
                if (engineTrail1)
                {
                    engineTrail1.SetActive(false);
                }
                if (engineTrail2)
                {
                    engineTrail2.SetActive(false);
                }
                if (engineTrail3)
                {
                    engineTrail3.SetActive(false);
                }
                if (engineTrail4)
                {
                    engineTrail4.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Stops scripted movement like a freeze, but leaves `frozen`, the ice shell and the engine
    /// trails unchanged.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Enemy")
        {
            rb.isKinematic = false;
            active = false;
        }
    }

}
