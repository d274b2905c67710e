/*
 * Tracks an enemy's hit points and plays its hit and death effects. Hits from player projectiles
 * or collisions briefly swap in white hit models, and reaching zero through a projectile, or
 * touching the player or ground, triggers Explode. Explode runs its rewards once: it adds score
 * and energy, rolls a powerup, spawns explosions and destroys the object 0.2 s later. It reads
 * `speed` from the BasicEnemy on the same object.
 */
using UnityEngine;

public class EnemyHitEffect : MonoBehaviour
{
    public AudioSource crash1;
    public AudioSource crash2;
    public AudioSource crash3;
    public AudioSource crash4;
    public AudioSource enemyOnHit;

    //Two models - one for normal and one in white to flash when hit
    //  set them as children of the enemy prefab
    public Renderer body;
    /// <summary>
    /// Hit models are assumed present whenever their normal counterpart is; only `engines` is
    /// null-checked.
    /// </summary>
    public Renderer bodyHitModel;
    public Renderer engines;
    public Renderer enginesHitModel;

    public GameObject explosion;
    public Transform explosionSpawnpoint;

    //Enemy Stats
    float hitTime = 0.05f;
    /// <summary>
    /// Only named bullet and missile projectiles and enemy collisions lower it.
    /// </summary>
    public int hp = 1;
    public int scoreValue = 1;
    public float energyDrop = 1f;
    /// <summary>
    /// Passed to PowerupManager.SpawnPowerup along with position and speed.
    /// </summary>
    public float powerupChance = 0.1f;

    public bool heavyExplosion = false;

    BasicEnemy basicEnemy;
    /// <summary>
    /// Set by the first Explode call.
    /// </summary>
    bool exploded = false;

    // Start is called before the first frame update
    void Start()
    {
        // Explode reads `speed` from it, so a BasicEnemy must be present.
        basicEnemy = gameObject.GetComponent<BasicEnemy>();
    }

    void ShowHitModel()
    {
        body.enabled = false;
        // Both engine renderers are gated on `engines`.
        if(engines)
        {
            engines.enabled = false;
        }
        bodyHitModel.enabled = true;
        if (engines)
        {
            enginesHitModel.enabled = true;
        }

        // Each hit schedules its own restore, so overlapping hits all end with the normal model
        // shown.
        Invoke("HideHitModel", hitTime);
    }

    void HideHitModel()
    {
        body.enabled = true;
        if (engines)
        {
            engines.enabled = true;
        }
        bodyHitModel.enabled = false;
        if (engines)
        {
            enginesHitModel.enabled = false;
        }
    }   

    void OnTriggerEnter(Collider other)
    {
        // The hp check ignores hits once the enemy has reached zero.
        if (other.tag == "PlayerProjectile" && hp > 0)
        {
            enemyOnHit.pitch = Random.Range(0.9f, 1.1f);
            enemyOnHit.Play();
            // Example: at hp 3, two bullet hits leave 1 and flash; a third leaves 0 and explodes.
            if (other.name == "projectile_player_bullet")
            {
                hp--;
            } 
            else if (other.name == "MissilePlayer")
            {
                hp--;
            }

            // Other player projectiles, such as freezing shots, still flash the model without
            // taking hp.
            if (hp > 0)
            {
                ShowHitModel();
            }
            else
            {
                Explode();
            }
        }
        else if(other.tag == "Player" && hp > 0)
        {
            PlayCrash();
            Explode();
        }
        
    }

    void Explode()
    {
        // Rewards are given here, once: later calls while the enemy waits to be destroyed do
        // nothing.
        if (exploded)
        {
            return;
        }
        exploded = true;
        ScoreManager.currentScore += scoreValue;

        body.enabled = false;
        if (engines)
        {
            engines.enabled = false;
        }
        // Shows the white model as the death flash.
        bodyHitModel.enabled = true;
        if (engines)
        {
            enginesHitModel.enabled = true;
        }
        Instantiate(explosion, explosionSpawnpoint.transform.position, Quaternion.identity);
        if (heavyExplosion)
        {
            // Two extra blasts, at 0.1 s and 0.2 s, with random offsets around the marker.
            Invoke("SpawnExtraExplosion", 0.1f);
            Invoke("SpawnExtraExplosion", 0.2f);
        }
        // Destruction is delayed so the extra explosions can be scheduled first.
        Invoke("DestroySelf", 0.2f);
        PowerupManager.SpawnPowerup(transform.position, basicEnemy.speed, powerupChance);
        EnergyManager.AddEnergy(energyDrop);
    }

    void SpawnExtraExplosion()
    {
        // X varies by ±3 and Y by ±1, and Z is forced to 0.
        Instantiate(explosion, new Vector3(explosionSpawnpoint.transform.position.x + Random.Range(-3f, 3f), explosionSpawnpoint.transform.position.y + Random.Range(-1f, 1f), 0f), Quaternion.identity);
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.tag == "Enemy")
        {
            // A collision at hp 0 explodes the enemy.
            if (hp > 0)
            {
                // Example: at hp 1 one bump leaves 0 without exploding; the next enemy collision
                // explodes it.
                PlayCrash();
                ShowHitModel();
                hp--;
            }
            else
            {
                Explode();
            }
        }
        else if(collision.collider.tag == "Ground")
        {
            // Hitting the ground explodes the enemy whatever its hp.
            PlayCrash();
            Explode();
        }
    }

    public void PlayCrash()
    {
        // Random.value lies in [0, 1], and the four bands each cover a quarter: for example, 0.6
        // plays crash3. The last band includes 1, so one sound always plays.
        float rand = Random.value;

        //Play a random crashsound
        if (rand <= 0.25f)
        {
            crash1.pitch = Random.Range(0.9f, 1.1f);
            crash1.Play();
        }
        else if (rand <= 0.50)
        {
            crash2.pitch = Random.Range(0.9f, 1.1f);
            crash2.Play();
        }
        else if (rand <= 0.75f)
        {
            crash3.pitch = Random.Range(0.9f, 1.1f);
            crash3.Play();
        }
        else if (rand <= 1f)
        {
            crash4.pitch = Random.Range(0.9f, 1.1f);
            crash4.Play();
        }
    }
}
