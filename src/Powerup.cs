using UnityEngine;

/// <summary>
/// A dropped powerup: drifts left at the speed SpawnPowerup gives it; touching the player gives hp,
/// energy or a weapon and starts that weapon's counter.
/// </summary>
public class Powerup : MonoBehaviour {

	public enum PowerupType { hp, energy, spread, wedge, missiles }

	public PowerupType powerupType;
	public float speed;

	void FixedUpdate () {
		transform.position += new Vector3(-1, 0, 0) * speed * Time.deltaTime;
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player") {
			if (powerupType == PowerupType.hp) {
				PowerupManager.staticPlayerHitEffect.hp++;
			} else if (powerupType == PowerupType.energy) {
				EnergyManager.AddEnergy(1f);
			} else if (powerupType == PowerupType.spread) {
				PowerupManager.staticPlayerWeapons.spread = true;
				PowerupManager.startSpreadCounter();
			} else if (powerupType == PowerupType.wedge) {
				PowerupManager.staticPlayerWeapons.wedge = true;
				PowerupManager.startWedgeCounter();
			} else if (powerupType == PowerupType.missiles) {
				PowerupManager.staticPlayerWeapons.missiles = true;
				PowerupManager.startMissileCounter();
			}

			SoundEffectManager sfx = GameObject.Find("SoundEffectManager").GetComponent<SoundEffectManager>();
			sfx.PlaySFX(sfx.powerup);
			Destroy(gameObject);
		}
	}
}
