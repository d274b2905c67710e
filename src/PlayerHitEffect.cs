using UnityEngine;

/// <summary>
/// The player's health; at 5 or more PowerupManager.SpawnPowerup stops offering hp.
/// </summary>
public class PlayerHitEffect : MonoBehaviour
{
    public int hp = 5;
}
