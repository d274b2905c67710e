// The start: builds the scene, presses a key after a moment and runs the game's frames, delivering
// the contacts that physics would; prints what a player would see every 1.5 s of game time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// A fixed seed makes each run print the same output.
UnityEngine.Random.InitState(1);
var scene = new GameScene();
// These sets collect every distinct object seen over the run, so the totals include objects
// destroyed since.
var waves = new HashSet<GameObject>();
var enemies = new HashSet<GameObject>();
var shots = new HashSet<GameObject>();
var drops = new HashSet<GameObject>();
const float frame = 0.02f;

// 7600 frames of 0.02 s make 152 s of game time while timeScale stays 1, because Step scales
// deltaTime by timeScale.
for (int i = 1; i <= 7600; i++)
{
    if (i == 100)
    {
        // PressKey only queues the key; it counts as down during the next Step, which is the one
        // just below.
        Engine.PressKey(KeyCode.Space);
    }
    Engine.Step(frame);
    // Runs after Step, so falling bodies and contact messages follow each frame's scripts.
    Contacts.Deliver();
    // A wave is the parent of its spawners; the set keeps one entry per wave.
    waves.UnionWith(UnityEngine.Object.FindObjectsOfType<EnemySpawner>().Select(s => s.transform.parent.gameObject));
    enemies.UnionWith(UnityEngine.Object.FindObjectsOfType<EnemyHitEffect>().Select(e => e.gameObject));
    shots.UnionWith(UnityEngine.Object.FindObjectsOfType<BulletEnemy>().Select(b => b.gameObject));
    shots.UnionWith(UnityEngine.Object.FindObjectsOfType<BeamEnemy>().Select(b => b.gameObject));
    drops.UnionWith(UnityEngine.Object.FindObjectsOfType<Powerup>().Select(p => p.gameObject));
    // 75 frames × 0.02 s = 1.5 s of game time.
    if (i % 75 == 0)
    {
        // The terrain piece farthest right is the most recently placed one.
        TerrainHandler newest = UnityEngine.Object.FindObjectsOfType<TerrainHandler>().OrderBy(t => t.transform.position.x).Last();
        Console.WriteLine($"{Time.time,6:F1}s {scene.gameManager.gameState,-7} terrain {newest.name.Replace("(Clone)", ""),-17} waves {waves.Count,2}"
            + $" enemies {UnityEngine.Object.FindObjectsOfType<EnemyHitEffect>().Length,2}"
            + $" shots {UnityEngine.Object.FindObjectsOfType<BulletEnemy>().Length + UnityEngine.Object.FindObjectsOfType<BeamEnemy>().Length,2}"
            + $" powerups {UnityEngine.Object.FindObjectsOfType<Powerup>().Length} | score {scene.score.GetComponent<UnityEngine.UI.Text>().text,5}"
            + $" energy {EnergyManager.energy:F2} hp {PowerupManager.staticPlayerHitEffect?.hp}"
            + $" spread '{scene.powerups.spreadText.text}' wedge '{scene.powerups.wedgeText.text}' missiles '{scene.powerups.missilesText.text}'");
    }
}
Console.WriteLine($"total: {waves.Count} waves, {enemies.Count} enemies, {shots.Count} enemy shots, {drops.Count} powerups dropped, score {ScoreManager.currentScore}, energy {EnergyManager.energy:F2}");
