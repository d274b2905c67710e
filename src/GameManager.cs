using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the game state and the pool of wave numbers that TerrainHandler draws from; the game waits
/// until a key is pressed, then plays.
/// </summary>
public class GameManager : MonoBehaviour {

    public enum GameState {
        waiting, playing
    }

    public GameState gameState = GameState.waiting;

    public List<int> availableWaves = new List<int>();

    void Update () {
        if (gameState == GameState.waiting && Input.anyKeyDown) {
            gameState = GameState.playing;
        }
    }
}
