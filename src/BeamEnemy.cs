/*
 * Runs a short-lived enemy beam. Start fades both frames in over 0.1 s. Once that finishes, the
 * hit box is enabled for `lifeTime` seconds, then the frames fade out and the object destroys
 * itself. Each physics step the beam copies its gun barrel's position and rotation, and touching
 * the player spawns an explosion attached to the player.
 */
using UnityEngine;

public class BeamEnemy : MonoBehaviour
{
    public BoxCollider collisionBox;
    public GameObject explosionType;

    public GameObject frame1;
    public GameObject frame2;

    public Transform gunBarrel;

    /// <summary>
    /// Seconds the hit box stays live between fade-in and fade-out.
    /// </summary>
    float lifeTime = 0.5f;

    // Start is called before the first frame update
    public void Start()
    {
        LeanTween.alpha(frame1, 1f, 0.1f);
        // Only the second tween triggers EnableHit, so the beam cannot hit during the fade-in.
        LeanTween.alpha(frame2, 1f, 0.1f).setOnComplete(EnableHit);
    }

    void EnableHit()
    {
        collisionBox.enabled = true;
        Invoke("DisableBeam", lifeTime);
    }

    void FixedUpdate()
    {
        // Without a barrel the beam stays where it spawned.
        if (gunBarrel)
        {
            transform.position = gunBarrel.transform.position;
        }

        if (gunBarrel)
        {
            transform.rotation = gunBarrel.transform.rotation;
        }
    }

    void DisableBeam()
    {
        LeanTween.alpha(frame2, 0f, 0.1f);
        // DestroySelf waits for the frame1 fade to finish.
        LeanTween.alpha(frame1, 0f, 0.1f).setOnComplete(DestroySelf);
    }

    void OnTriggerEnter(Collider other)
    {
        // The beam is not destroyed on a hit, so every Player collider entering it gets its own
        // explosion.
        if (other.tag == "Player")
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
