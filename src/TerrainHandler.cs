/*
 * Moves one terrain segment leftward and chains the next one in. A segment first slides toward x =
 * 0. The frame it arrives, it spawns the following segment and one enemy wave at x = 299.9, then
 * carries on to x = −300 and destroys itself. Its currentBiome picks which terrain prefab and
 * which wave set it spawns, and the new segment is given the next biome, so the run steps from
 * arctic through the transitions to desert. Waves are drawn through PickWave from a list kept on
 * the GameManager and shared by every segment. Nothing moves while the game state is waiting.
 */
using UnityEngine;

public class TerrainHandler : MonoBehaviour {

    public enum CurrentBiome {
        arctic, arcticToTemperate, temperate, temperateToDesert, desert
    }

    public GameObject arctic;
    public GameObject arcticToTemperate;
    public GameObject temperate;
    public GameObject temperateToDesert;
    public GameObject desert;

    public GameManager gameManager;

    public GameObject wave1Arctic;
    public GameObject wave2Arctic;
    public GameObject wave3Arctic;
    public GameObject wave4Arctic;
    public GameObject wave5Arctic;

    public GameObject wave1ArcticToTemperate;
    public GameObject wave2ArcticToTemperate;
    public GameObject wave3ArcticToTemperate;
    public GameObject wave4ArcticToTemperate;
    public GameObject wave5ArcticToTemperate;

    public GameObject wave1Temperate;
    public GameObject wave2Temperate;
    public GameObject wave3Temperate;
    public GameObject wave4Temperate;
    public GameObject wave5Temperate;

    public GameObject wave1TemperateToDesert;
    public GameObject wave2TemperateToDesert;
    public GameObject wave3TemperateToDesert;
    public GameObject wave4TemperateToDesert;
    public GameObject wave5TemperateToDesert;

    public GameObject wave1Desert;
    public GameObject wave2Desert;
    public GameObject wave3Desert;
    public GameObject wave4Desert;
    public GameObject wave5Desert;

	public float speed = 3f;
    /// <summary>
    /// 3 means heading for x = 0 and not yet having spawned a successor; 2 means the successor
    /// exists and the segment is leaving toward x = −300. Only these two values are used.
    /// </summary>
    private int currentPos = 3;

    public CurrentBiome currentBiome;

	void Update () {
        if (!gameManager) {
            // Looked up by name until found; every segment needs it for the game state and the
            // shared wave list.
            gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        if (gameManager.gameState != GameManager.GameState.waiting) {
            if (currentPos == 3) {
                // MoveTowards lands exactly on the target once within one step, which lets the
                // exact x == 0 test below succeed.
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(0, -10, -90), speed * Time.deltaTime);
            }

            // Checked in the same frame as the move, and currentPos is set to 2 at once, so each
            // segment spawns exactly one successor.
            if (transform.position.x == 0 && currentPos == 3) {
                currentPos = 2;

                if (currentBiome == CurrentBiome.arctic) {
                    // The new segment starts 299.9 units to the right of this one and is marked
                    // arcticToTemperate, so when it reaches x = 0 it spawns the arcticToTemperate
                    // prefab and waves.
                    GameObject tempTerrain = Instantiate(arctic, new Vector3(299.9f, -10, -90), Quaternion.Euler(270, 180, 0));
                    tempTerrain.GetComponent<TerrainHandler>().currentBiome = CurrentBiome.arcticToTemperate;

                    // Exactly one of the five arctic waves is placed at the new segment's x, from
                    // the shared draw.
                    int wave = PickWave();
                    if (wave == 1) {
                        Instantiate(wave1Arctic, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 2) {
                        Instantiate(wave2Arctic, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 3) {
                        Instantiate(wave3Arctic, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 4) {
                        Instantiate(wave4Arctic, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 5) {
                        Instantiate(wave5Arctic, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    }
                } else if (currentBiome == CurrentBiome.arcticToTemperate) {
                    GameObject tempTerrain = Instantiate(arcticToTemperate, new Vector3(299.9f, -10, -90), Quaternion.Euler(270, 180, 0));
                    tempTerrain.GetComponent<TerrainHandler>().currentBiome = CurrentBiome.temperate;

                    int wave = PickWave();
                    if (wave == 1) {
                        Instantiate(wave1ArcticToTemperate, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 2) {
                        Instantiate(wave2ArcticToTemperate, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 3) {
                        Instantiate(wave3ArcticToTemperate, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 4) {
                        Instantiate(wave4ArcticToTemperate, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 5) {
                        Instantiate(wave5ArcticToTemperate, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    }
                }
                else if (currentBiome == CurrentBiome.temperate) {
                    GameObject tempTerrain = Instantiate(temperate, new Vector3(299.9f, -10, -90), Quaternion.Euler(270, 180, 0));
                    tempTerrain.GetComponent<TerrainHandler>().currentBiome = CurrentBiome.temperateToDesert;

                    int wave = PickWave();
                    if (wave == 1) {
                        Instantiate(wave1Temperate, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 2) {
                        Instantiate(wave2Temperate, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 3) {
                        Instantiate(wave3Temperate, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 4) {
                        Instantiate(wave4Temperate, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 5) {
                        Instantiate(wave5Temperate, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    }
                }
                else if (currentBiome == CurrentBiome.temperateToDesert) {
                    GameObject tempTerrain = Instantiate(temperateToDesert, new Vector3(299.9f, -10, -90), Quaternion.Euler(270, 180, 0));
                    tempTerrain.GetComponent<TerrainHandler>().currentBiome = CurrentBiome.desert;

                    int wave = PickWave();
                    if (wave == 1) {
                        Instantiate(wave1TemperateToDesert, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 2) {
                        Instantiate(wave2TemperateToDesert, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 3) {
                        Instantiate(wave3TemperateToDesert, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 4) {
                        Instantiate(wave4TemperateToDesert, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 5) {
                        Instantiate(wave5TemperateToDesert, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    }
                }
                else if (currentBiome == CurrentBiome.desert) {
                    // The last biome: the new desert segment keeps the currentBiome stored on the
                    // desert prefab rather than being given one here.
                    Instantiate(desert, new Vector3(299.9f, -10, -90), Quaternion.Euler(270, 180, 0));

                    int wave = PickWave();
                    if (wave == 1) {
                        Instantiate(wave1Desert, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 2) {
                        Instantiate(wave2Desert, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 3) {
                        Instantiate(wave3Desert, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 4) {
                        Instantiate(wave4Desert, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    } else if (wave == 5) {
                        Instantiate(wave5Desert, new Vector3(299.9f, 0, 0), Quaternion.identity);
                    }
                }
            }

            // Runs in the same frame as the switch, so the segment keeps moving without a pause at
            // x = 0.
            if (currentPos == 2) {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(-300, -10, -90), speed * Time.deltaTime);
            }

            // Reached exactly because MoveTowards snaps to its target; a segment reaching −300 has
            // already spawned its successor.
            if (transform.position.x == -300) {
                Destroy(gameObject);
            }
        }
	}

    /// <summary>
    /// Draws a wave number from the shared list without replacement, refilling it with 1 to 5 when
    /// empty, so each refill yields every wave once before any number repeats, across all biomes.
    /// </summary>
    private int PickWave() {
        if (gameManager.availableWaves.Count == 0) {
            gameManager.availableWaves.Add(1);
            gameManager.availableWaves.Add(2);
            gameManager.availableWaves.Add(3);
            gameManager.availableWaves.Add(4);
            gameManager.availableWaves.Add(5);
        }
            
        // The float range includes count − 1 and is rounded, so the end indexes get about half a
        // share: with 5 left, index 0 comes from [0, 0.5), 4 from [3.5, 4], and 1 to 3 from bands
        // twice as wide.
        int index = (int)Mathf.Round(Random.Range(0f, gameManager.availableWaves.Count - 1));
        int res = gameManager.availableWaves[index];
        // Removing the drawn entry is what keeps a wave from repeating until the list is refilled.
        gameManager.availableWaves.RemoveAt(index);

        return res;
    }

}
