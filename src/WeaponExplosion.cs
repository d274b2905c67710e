/*
 * Fades frame1 out over 0.1 s, then grows and fades frame2 over the next 0.1 s, and destroys the
 * object when that fade ends.
 */
using UnityEngine;

public class WeaponExplosion : MonoBehaviour {

    public GameObject frame1;
    public GameObject frame2;

	// Use this for initialization
	void Start () {
        LeanTween.alpha(frame1, 0, 0.1f);
        LeanTween.scale(frame2, new Vector3(1.5f, 1.5f, 1f), 0.1f).setDelay(0.1f);
        LeanTween.alpha(frame2, 0, 0.1f).setDelay(0.1f).setOnComplete(DestroySelf);
	}

    private void DestroySelf() {
        Destroy(gameObject);
    }
}
