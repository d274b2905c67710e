/*
 * Toggles its own GameObject through chained Invoke calls: hidden 0.2 s, then shown 0.5 s,
 * repeating.
 */
using UnityEngine;

public class BlinkText : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        BlinkOff();
    }

    void BlinkOn()
    {
        gameObject.SetActive(true);
        Invoke("BlinkOff", 0.5f);
    }

    void BlinkOff()
    {
        gameObject.SetActive(false);
        Invoke("BlinkOn", 0.2f);
    }
}
