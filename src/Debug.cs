/*
 * Keypad 5 toggles Time.timeScale: from 1 it goes to 0, and from any other value it goes to 1.
 */
using UnityEngine;

public class Debug : MonoBehaviour {

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Keypad5))
        {
            if(Time.timeScale == 1f)
            {
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;
            }
        }
    }
}
