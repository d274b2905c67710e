/*
 * Runs a player bullet. It moves along its local +right axis each physics step, optionally
 * accelerating toward `maxSpeed`. On touching an enemy it spawns an explosion parented to that
 * enemy, doubled in X and Y size for freezing shots. It then destroys itself unless
 * `destroyOnCollision` is off.
 */
using UnityEngine;

public class BulletPlayer : MonoBehaviour
{
    public Rigidbody rb;

    public int damage = 1;

    //Speed Variables
    public float speed = 40.0f;
    public float maxSpeed = 80f;
    public bool accelerate = false;
    public float acceleration = 10f;

    public GameObject explosionType;
    public Transform explosionSpawnpoint;

    public bool freeze = false;
    /// <summary>
    /// When false the bullet keeps flying and hits every enemy it passes through.
    /// </summary>
    public bool destroyOnCollision = true;

    // Start is called before the first frame update
    void Start()
    {
        LeanTween.alpha(gameObject, 1f, 0.1f);
    }

    void FixedUpdate()
    {
        // Example: speed 40 at a 0.02 s step moves 0.8 units.
        rb.transform.position = rb.transform.position + transform.right * speed * Time.deltaTime;

        if(accelerate)
        {
            if(speed < maxSpeed)
            {
                speed += acceleration * Time.deltaTime;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            GameObject explode = Instantiate(explosionType, explosionSpawnpoint.position, Quaternion.identity);
            // Freezing shots get a larger explosion.
            if (freeze)
            {
                explode.transform.localScale = new Vector3(2f, 2f, 1f);
            }

            explode.transform.parent = other.transform;

            if (destroyOnCollision)
            {
                Destroy(gameObject);
            }
        }
    }
}
