/*
 * Runs a short-lived player beam. It fades in, enables its hit box, and after `lifeTime` fades out
 * and destroys itself. Unlike the enemy beam, it locates its barrel by tag and follows only the
 * barrel's position, not its rotation. Each Enemy-tagged collider it touches gets an explosion
 * attached to it.
 */
using UnityEngine;

public class BeamPlayer : MonoBehaviour
{

    public BoxCollider collisionBox;
    public GameObject explosionType;

    public GameObject frame1;
    public GameObject frame2;

    Transform gunBarrel;

    float lifeTime = 0.5f;

    // Start is called before the first frame update
    public void Start()
    {
        // Requires an object tagged PlayerGunBarrel when the beam starts; FindGameObjectWithTag
        // returns null otherwise and `.transform` then throws.
        gunBarrel = GameObject.FindGameObjectWithTag("PlayerGunBarrel").transform;

        LeanTween.alpha(frame1, 1f, 0.1f);
        // EnableHit fires only after the 0.1 s fade-in finishes.
        LeanTween.alpha(frame2, 1f, 0.1f).setOnComplete(EnableHit);
    }

    void EnableHit()
    {
        collisionBox.enabled = true;
        Invoke("DisableBeam", lifeTime);
    }

    void FixedUpdate()
    {
        // Only position is copied, so the beam keeps its spawn rotation.
        if (gunBarrel)
        {
            transform.position = gunBarrel.transform.position;
        }
    }

    void DisableBeam()
    {
        LeanTween.alpha(frame2, 0f, 0.1f);
        LeanTween.alpha(frame1, 0f, 0.1f).setOnComplete(DestroySelf);
    }

    void OnTriggerEnter(Collider other)
    {
        
        // The beam survives hits and can damage several enemies during its life.
        if (other.tag == "Enemy")
        {
            GameObject explode = Instantiate(explosionType, other.transform.position, Quaternion.identity);
            explode.transform.localScale = new Vector3(2f, 2f, 1f);
            explode.transform.parent = other.transform;
        }
    }


    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
