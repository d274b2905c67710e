/*
 * Shakes a transform while the public `shake` timer is positive. Each frame it places the
 * transform at a random offset inside a sphere of radius `shakeAmount` around a fixed rest point.
 * The timer counts down by `decreaseFactor` per second, and at zero the transform snaps back to
 * rest.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{

    public Transform camTransform;

    // How long the object should shake for.
    public float shake;

    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            // Falls back to this object's own transform when none is assigned.
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        // The rest point is a fixed value set on each enable, not read from the transform.
        originalPos = new Vector3(0f, 0f, -100f);
    }

    void Update()
    {
        if (shake > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            // Example: shake 0.5 with decreaseFactor 1 shakes for about 0.5 s.
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shake = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
