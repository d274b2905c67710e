/*
 * Spawns the explosion sound at this position and gives the explosion a random size. It fades
 * three frames one after another, then destroys itself once the last fade completes, about 0.3
 * seconds after Start.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

    public GameObject frame1;
    public GameObject frame2;
    public GameObject frame3;
    public GameObject explosionSound;

    // Use this for initialization
    void Start () {
        Instantiate(explosionSound, transform.position, Quaternion.identity);

        // Width and height get the same factor, so the shape is kept; depth stays 1.
        float scale = Random.Range(0.75f, 1.25f);
        transform.localScale = new Vector3(scale, scale, 1);
        LeanTween.alpha(frame1, 0, 0.1f);
        LeanTween.alpha(frame2, 0, 0.1f).setDelay(0.1f);
        LeanTween.alpha(frame3, 0, 0.1f).setDelay(0.2f).setOnComplete(DestroySelf);
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
