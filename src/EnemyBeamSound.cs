using UnityEngine;

/// <summary>
/// Plays its audio once with a random pitch, then destroys its GameObject when the sound ends.
/// </summary>
public class EnemyBeamSound : MonoBehaviour
{

    AudioSource beam;

    // Start is called before the first frame update
    void Start()
    {
        beam = GetComponent<AudioSource>(); 
        // A pitch between 0.9 and 1.1 keeps repeated shots from sounding the same.
        beam.pitch = Random.Range(0.9f, 1.1f);

        beam.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if(!beam.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
