/*
 * Tracks the player's three timed weapon powerups and drops pickups. Start copies the inspector
 * prefabs into static fields so that the static SpawnPowerup can instantiate them from any caller.
 * Update keeps looking up the Player-tagged object until it finds one. After that, each frame it
 * dims or lights the three icons, shows whole seconds left, and switches each weapon off once its
 * time runs out. The startXCounter methods record when a weapon began, so they must be called
 * whenever a weapon flag is turned on, or the countdown runs from the older start time.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupManager : MonoBehaviour {
	
	public PlayerWeapons playerWeapons;
	public static PlayerWeapons staticPlayerWeapons;

	public PlayerHitEffect playerHitEffect;
	public static PlayerHitEffect staticPlayerHitEffect;

	public float powerupTime = 10f;

	public Image spreadShot;
	public Image wedgeShot;
	public Image missiles;

	public static float wedgeCounter;
	public static float spreadCounter;
	public static float missileCounter;

	public Text wedgeText;
	public Text spreadText;
	public Text missilesText;

	public GameObject powerupHP;
	public GameObject powerupEnergy;
	public GameObject powerupSpread;
	public GameObject powerupWedge;
	public GameObject powerupMissile;

	public static GameObject staticPowerupHP;
	public static GameObject staticPowerupEnergy;
	public static GameObject staticPowerupSpread;
	public static GameObject staticPowerupWedge;
	public static GameObject staticPowerupMissile;

	void Start () {
		staticPowerupHP = powerupHP;
		staticPowerupEnergy = powerupEnergy;
		staticPowerupSpread = powerupSpread;
		staticPowerupWedge = powerupWedge;
		staticPowerupMissile = powerupMissile;
	}

	void Update () {
		// Searched each frame until the Player-tagged object exists; the static copies let static
		// code such as SpawnPowerup reach the player's components.
		if (!playerWeapons && GameObject.FindGameObjectWithTag("Player")) {
			playerWeapons = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerWeapons> ();
			staticPlayerWeapons = playerWeapons;
		}
		if (!playerHitEffect && GameObject.FindGameObjectWithTag ("Player")) {
			playerHitEffect = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerHitEffect>();
			staticPlayerHitEffect = playerHitEffect;
		}
		// Without the player's weapons there is nothing to show, so the icons and countdowns are
		// left as they are.
		if (!playerWeapons) {
			return;
		}

		// Icons are full alpha while the weapon is active and 0.25 alpha while it is not.
		if (playerWeapons.spread == true) {
			spreadShot.color = new Vector4(1,1,1,1);
		} else {
			spreadShot.color = new Vector4(1,1,1,0.25f);
		}

		if (playerWeapons.wedge == true) {
			wedgeShot.color = new Vector4(1,1,1,1);
		} else {
			wedgeShot.color = new Vector4(1,1,1,0.25f);
		}

		if (playerWeapons.missiles == true) {
			missiles.color = new Vector4(1,1,1,1);
		} else {
			missiles.color = new Vector4(1,1,1,0.25f);
		}

		if (playerWeapons.wedge == true) {
			// Remaining time is powerupTime minus the time since startWedgeCounter, rounded: with
			// 10 s and a start at 5, at 12.4 it shows 3 (10 − 7.4 = 2.6).
			wedgeText.text = Mathf.Round(powerupTime - (Time.time - wedgeCounter)).ToString();
			// Once more than powerupTime has passed, the weapon is switched off and the label
			// blanked; the same pattern repeats for spread and missiles below.
			if (Time.time - wedgeCounter > powerupTime) {
				playerWeapons.wedge = false;
				wedgeText.text = "";
			}

		}
		if (playerWeapons.spread == true) {
			spreadText.text = Mathf.Round(powerupTime - (Time.time - spreadCounter)).ToString();
			if (Time.time - spreadCounter > powerupTime) {
				playerWeapons.spread = false;
				spreadText.text = "";
			}

		}
		if (playerWeapons.missiles == true) {
			missilesText.text = Mathf.Round(powerupTime - (Time.time - missileCounter)).ToString();
			if (Time.time - missileCounter > powerupTime) {
				playerWeapons.missiles = false;
				missilesText.text = "";
			}
		}
	}

	/// <summary>
	/// Rolls once against chance, then once more to pick the kind; a chance of 0 or less gives
	/// nothing, 1 or more always drops. Depends on Start having set the static prefabs; drops
	/// nothing until a later Update has found the player.
	/// </summary>
	public static void SpawnPowerup(Vector3 position, float speed, float chance) {
		if (Random.value <= chance && staticPlayerHitEffect) {
			float rand = Random.value;
			string powerupChoice = "";

			// The table depends on need. With hp 5+ and energy 1+ only weapons drop, in thirds,
			// and a roll of 0.99 or more picks nothing. With hp 5+ alone, energy joins at 25%
			// each. With energy alone, hp takes 55% (0.45 to 1). With neither, hp takes 40% and
			// energy 15%.
			if (staticPlayerHitEffect.hp >= 5 && EnergyManager.energy >= 1) {
				if (rand < 0.33f) {
					powerupChoice = "spread";
				} else if (rand < 0.66f) {
					powerupChoice = "wedge";
				} else if (rand < 0.99f) {
					powerupChoice = "missiles";
				}
			} else if (staticPlayerHitEffect.hp >= 5) {
				if (rand < 0.25f) {
					powerupChoice = "spread";
				} else if (rand < 0.5f) {
					powerupChoice = "wedge";
				} else if (rand < 0.75f) {
					powerupChoice = "missiles";
				} else if (rand < 1) {
					powerupChoice = "energy";
				}
			} else if (EnergyManager.energy >= 1) {
				if (rand < 0.15f) {
					powerupChoice = "spread";
				} else if (rand < 0.3f) {
					powerupChoice = "wedge";
				} else if (rand < 0.45f) {
					powerupChoice = "missiles";
				} else if (rand < 1) {
					powerupChoice = "hp";
				}
			} else {
				if (rand < 0.15f) {
					powerupChoice = "spread";
				} else if (rand < 0.3f) {
					powerupChoice = "wedge";
				} else if (rand < 0.45f) {
					powerupChoice = "missiles";
				} else if (rand < 0.6f) {
					powerupChoice = "energy";
				} else if (rand < 1) {
					powerupChoice = "hp";
				}
			}

			// The choice string is matched against each kind; the new pickup takes the caller's
			// speed, set through its Powerup component.
			if (powerupChoice == "hp") {
				GameObject powerup = Instantiate (staticPowerupHP, position, Quaternion.identity);
				powerup.GetComponent<Powerup>().speed = speed;
			}
			if (powerupChoice == "energy") {
				GameObject powerup = Instantiate (staticPowerupEnergy, position, Quaternion.identity);
				powerup.GetComponent<Powerup>().speed = speed;
			}
			if (powerupChoice == "wedge") {
				GameObject powerup = Instantiate (staticPowerupWedge, position, Quaternion.identity);
				powerup.GetComponent<Powerup>().speed = speed;
			}
			if (powerupChoice == "spread") {
				GameObject powerup = Instantiate (staticPowerupSpread, position, Quaternion.identity);
				powerup.GetComponent<Powerup>().speed = speed;
			}
			if (powerupChoice == "missiles") {
				GameObject powerup = Instantiate (staticPowerupMissile, position, Quaternion.identity);
				powerup.GetComponent<Powerup>().speed = speed;
			}
		}
	}
	/// <summary>
	/// Starts the wedge countdown from the current time; calling it while the weapon is active
	/// restarts the full powerupTime.
	/// </summary>
	public static void startWedgeCounter() {
		wedgeCounter = Time.time;
	}
	public static void startSpreadCounter() {
		spreadCounter = Time.time;
	}
	public static void startMissileCounter() {
		missileCounter = Time.time;
	}
	
}
