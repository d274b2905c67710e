/*
 * Spawns one enemy when this marker enters a trigger tagged GameBounds. The prefab is picked from
 * a three-by-five grid of `spawnLevel` and `spawnType`, instantiated at the marker's position with
 * a 270° Y rotation, and the marker then destroys itself so it spawns only once.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    /// <summary>
    /// Together with SpawnLevel, selects one prefab field; each kamikaze type has its own up and
    /// down prefab per level.
    /// </summary>
    public enum SpawnType
    {
        light,
        kamikaze_up,
        kamikaze_down,
        medium,
        heavy
    }

    /// <summary>
    /// Selects the A, B or C group of prefabs.
    /// </summary>
    public enum SpawnLevel
    {
        A,
        B,
        C
    }

    public SpawnType spawnType;
    public SpawnLevel spawnLevel;

    //Enemy Prefabs
    public GameObject light_A;
    /// <summary>
    /// The prefab for the chosen level and type must be assigned; Instantiate rejects a null
    /// original.
    /// </summary>
    public GameObject light_B;
    public GameObject light_C;

    public GameObject kamikaze_A_up;
    public GameObject kamikaze_A_down;

    public GameObject kamikaze_B_up;
    public GameObject kamikaze_B_down;

    public GameObject kamikaze_C_up;
    public GameObject kamikaze_C_down;

    public GameObject medium_A;
    public GameObject medium_B;
    public GameObject medium_C;

    public GameObject heavy_A;
    public GameObject heavy_B;
    public GameObject heavy_C;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        // Other triggers are ignored and the marker stays.
        if(other.tag == "GameBounds")
        {
            // Example: level B with type medium spawns medium_B.
            if(spawnLevel == SpawnLevel.A)
            {
                // These checks are independent ifs, but `spawnType` holds one value, so at most
                // one fires per level.
                if(spawnType == SpawnType.light)
                {
                    // A 270° Y rotation matches the heading BasicEnemy's tilt Slerp targets, so
                    // spawned enemies start already facing it.
                    Instantiate(light_A, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
                if (spawnType == SpawnType.kamikaze_up)
                {
                    //kamikaze_A_up
                    Instantiate(kamikaze_A_up, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
                if (spawnType == SpawnType.kamikaze_down)
                {
                    //kamikaze_A_down
                    Instantiate(kamikaze_A_down, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
                if (spawnType == SpawnType.medium)
                {
                    Instantiate(medium_A, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
                if (spawnType == SpawnType.heavy)
                {
                    Instantiate(heavy_A, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
                
            }
            else if(spawnLevel == SpawnLevel.B)
            {


                if (spawnType == SpawnType.light)
                {
                    Instantiate(light_B, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
                if (spawnType == SpawnType.kamikaze_up)
                {
                    //kamikaze_B_up
                    Instantiate(kamikaze_B_up, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
                if (spawnType == SpawnType.kamikaze_down)
                {
                    //kamikaze_B_down
                    Instantiate(kamikaze_B_down, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
                if (spawnType == SpawnType.medium)
                {
                    Instantiate(medium_B, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
                if (spawnType == SpawnType.heavy)
                {
                    Instantiate(heavy_B, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
            }
            else if(spawnLevel == SpawnLevel.C)
            {


                if (spawnType == SpawnType.light)
                {
                    Instantiate(light_C, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
                if (spawnType == SpawnType.kamikaze_up)
                {
                    //kamikaze_C_up
                    Instantiate(kamikaze_C_up, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
                if (spawnType == SpawnType.kamikaze_down)
                {
                    //kamikaze_C_down
                    Instantiate(kamikaze_C_down, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
                if (spawnType == SpawnType.medium)
                {
                    Instantiate(medium_C, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
                if (spawnType == SpawnType.heavy)
                {
                    Instantiate(heavy_C, transform.position, Quaternion.Euler(0f, 270f, 0f));
                }
            }

            // Runs after the spawn step, so the marker is removed even if no branch matched.
            Destroy(gameObject);

        }
    }
}
