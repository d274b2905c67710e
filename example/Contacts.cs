// Plays the physics engine's part for the example: a body that is not kinematic falls, and two
// enabled box colliders touch while their boxes overlap in x and y. A new touch sends OnTriggerEnter
// to both objects (OnCollisionEnter between enemies, and between an enemy and the ground), and a
// touch that ends sends OnTriggerExit.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Contacts
{
    static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

    public static void Deliver()
    {
        foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
        {
            body.transform.position += new Vector3(0, -10f * Time.deltaTime, 0);
        }
        BoxCollider[] colliders = Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled).ToArray();
        var now = new HashSet<(BoxCollider, BoxCollider)>();
        for (int i = 0; i < colliders.Length; i++)
        {
            for (int j = i + 1; j < colliders.Length; j++)
            {
                BoxCollider a = colliders[i], b = colliders[j];
                if (Overlap(a, b) && now.Add((a, b)) && !touching.Contains((a, b)))
                {
                    Touch(a, b);
                }
            }
        }
        foreach ((BoxCollider a, BoxCollider b) in touching.Where(pair => !now.Contains(pair)))
        {
            if (a.gameObject && b.gameObject)
            {
                a.gameObject.SendMessage("OnTriggerExit", b);
                b.gameObject.SendMessage("OnTriggerExit", a);
            }
        }
        touching = now;
    }

    static void Touch(BoxCollider a, BoxCollider b)
    {
        bool solid = a.tag == "Enemy" && (b.tag == "Enemy" || b.tag == "Ground") || a.tag == "Ground" && b.tag == "Enemy";
        string message = solid ? "OnCollisionEnter" : "OnTriggerEnter";
        a.gameObject.SendMessage(message, solid ? new Collision(b) : b);
        b.gameObject.SendMessage(message, solid ? new Collision(a) : a);
    }

    static bool Overlap(BoxCollider a, BoxCollider b)
    {
        Vector3 distance = a.transform.position + a.center - (b.transform.position + b.center);
        return System.Math.Abs(distance.x) < (a.size.x + b.size.x) / 2 && System.Math.Abs(distance.y) < (a.size.y + b.size.y) / 2;
    }
}
