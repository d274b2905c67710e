/*
 * Runs an enemy bullet. It fades in, moves each physics step along its local -right axis at
 * `speed`, and can accelerate up to `maxSpeed`. The bullet removes itself after six seconds, or on
 * touching the player, when it leaves an explosion attached to the player.
 */
using UnityEngine;

public class BulletEnemy : MonoBehaviour
{
    public Rigidbody rb;

    //Speed Variables
    public float speed = 20.0f;
    public float maxSpeed = 40f;
    public bool accelerate = false;
    public float acceleration = 10f;

    public GameObject explosionType;
    public Transform explosionSpawnpoint;

    /// <summary>
    /// Time.time when Start ran; the lifetime check counts from here.
    /// </summary>
    float startOfLife;

    // Start is called before the first frame update
    void Start()
    {
        LeanTween.alpha(gameObject, 1f, 0.1f);
        startOfLife = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Example: a bullet started at t = 10 is destroyed on the first frame after t = 16.
        if (Time.time - startOfLife > 6f)
        {
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        // Heading comes from this object's own rotation, so a Z tilt at spawn angles the shot.
        rb.transform.position = rb.transform.position + transform.right * -speed * Time.deltaTime;

        if (accelerate)
        {
            if (speed < maxSpeed)
            {
                // Can overshoot `maxSpeed` by one step's increment.
                speed += acceleration * Time.deltaTime;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Spawned at the bullet's marker, but parented to the player so it moves with the
            // player.
            GameObject explode = Instantiate(explosionType, explosionSpawnpoint.position, Quaternion.identity);
            explode.transform.parent = other.transform;
            Destroy(gameObject);
        }
    }
}
