using UnityEngine;

/// <summary>
/// The player's powerup weapons; PowerupManager shows them and switches them off after its
/// powerupTime.
/// </summary>
public class PlayerWeapons : MonoBehaviour
{
    public bool spread = false;
    public bool wedge = false;
    public bool missiles = false;
}
