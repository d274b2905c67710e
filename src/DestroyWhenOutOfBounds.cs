/*
 * Destroys its GameObject when it leaves a trigger tagged GameBounds.
 */
using UnityEngine;

public class DestroyWhenOutOfBounds : MonoBehaviour
{
    void OnTriggerExit(Collider other)
    {
        if(other.tag == "GameBounds")
        {
            Destroy(gameObject);
        }
    }
}
