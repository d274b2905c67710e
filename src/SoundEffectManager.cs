/*
 * Holds the game's sound sources and plays them with a random pitch between 0.9 and 1.1 so
 * repeated sounds vary. PlaySFX plays any given source; PlayCrash and PlayExplosion pick one of
 * several variants from a single random roll.
 */
using UnityEngine;

public class SoundEffectManager : MonoBehaviour {

	public AudioSource enemyBeam;
	public AudioSource playerWeapon;
	public AudioSource playerCryoShot;
	public AudioSource playerCryoBeam;
	public AudioSource freezeEffect;
    public AudioSource playerEnergyCharge;
    public AudioSource playerOnHit;
    public AudioSource enemyOnHit;
	public AudioSource crash1;
	public AudioSource crash2;
	public AudioSource crash3;
	public AudioSource crash4;
	public AudioSource explosion1;
	public AudioSource explosion2;
	public AudioSource explosion3;
	public AudioSource explosion4;
	public AudioSource explosion5;
    public AudioSource powerup;

    /// <summary>
    /// volumeMin and volumeMax are not read by any method.
    /// </summary>
    private float volumeMin = 0.5f;
    private float volumeMax = 0.7f;

	public void PlaySFX(AudioSource source) {
        // The pitch stays on the source afterwards, so it applies to later plays until set again.
        source.pitch = Random.Range(0.9f, 1.1f);
		source.Play ();
	}

	public void PlayCrash() {
		float rand = Random.value;

		// Each crash variant covers a quarter of the roll; for example 0.3 falls past 0.25 and
		// plays crash2.
		if (rand <= 0.25f) {
            crash1.pitch = Random.Range(0.9f, 1.1f);
            crash1.Play ();
		} else if (rand <= 0.50) {
            crash2.pitch = Random.Range(0.9f, 1.1f);
            crash2.Play ();
		} else if (rand <= 0.75f) {
            crash3.pitch = Random.Range(0.9f, 1.1f);
            crash3.Play ();
		} else if (rand <= 1.00f) {
            crash4.pitch = Random.Range(0.9f, 1.1f);
            crash4.Play ();
		}
	}

	public void PlayExplosion() {
		float rand = Random.value;

		// Five equal bands of 0.2; a roll of 0.65 plays explosion4.
		if (rand <= 0.20f) {
            explosion1.pitch = Random.Range(0.9f, 1.1f);
            explosion1.Play ();
		} else if (rand <= 0.40) {
            explosion2.pitch = Random.Range(0.9f, 1.1f);
            explosion2.Play ();
		} else if (rand <= 0.60f) {
            explosion3.pitch = Random.Range(0.9f, 1.1f);
            explosion3.Play ();
		} else if (rand <= 0.80f) {
            explosion4.pitch = Random.Range(0.9f, 1.1f);
            explosion4.Play ();
		} else if (rand <= 1.00f) {
            explosion5.pitch = Random.Range(0.9f, 1.1f);
            explosion5.Play ();
		}
	}
}
