/*
 * Base fixture for the scene tests. The constructor resets the engine, seeds Random, sets the
 * static score to 0 and energy to 1, builds the scene and runs one 0.01-second frame. Helpers then
 * advance time in fixed 0.01-second steps, spawn prefabs or assemble player projectiles, send
 * trigger and collision messages directly, and query the live objects. Subclasses work through the
 * scene field that the constructor sets.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's scene and the scripts' statics are shared, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine with the example's scene built anew and Random seeded.</summary>
public abstract class SceneTest
{
    protected readonly GameScene scene;

    protected SceneTest()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        ScoreManager.currentScore = 0;
        EnergyManager.energy = 1f;
        scene = new GameScene();
        Run(0.01f);
    }

    protected static void Run(float seconds)
    {
        // Seconds are rounded to whole frames, so Run(1f) steps 100 times and Run(0.004f) steps
        // none.
        for (int frame = (int)System.Math.Round(seconds * 100); frame > 0; frame--)
        {
            Engine.Step(0.01f);
        }
    }

    protected GameObject Spawn(string prefab, float x = 20f, float y = 0f)
    {
        // Spawns default to x = 20, rotated 270 degrees about Y.
        return Object.Instantiate(scene.prefabs[prefab], new Vector3(x, y, 0), Quaternion.Euler(0f, 270f, 0f));
    }

    protected static GameObject Projectile(string name, string tag = "PlayerProjectile")
    {
        var projectile = new GameObject(name) { tag = tag };
        projectile.AddComponent<BoxCollider>();
        return projectile;
    }

    protected static void Touch(GameObject target, GameObject other, string message = "OnTriggerEnter")
    {
        Collider collider = other.GetComponent<Collider>();
        // OnCollisionEnter gets a Collision wrapping the collider, and every other message gets
        // the bare collider.
        target.SendMessage(message, message == "OnCollisionEnter" ? new Collision(collider) : collider);
    }

    /// <summary>The player's weapons are not part of the scripts: their projectiles are built here.</summary>
    protected GameObject ShootPlayerBullet(bool freeze, bool destroyOnCollision)
    {
        // The components are set on the prefab before Instantiate, so the returned copy starts
        // with these settings.
        GameObject prefab = Engine.Prefab("projectile_player_bullet");
        BulletPlayer bullet = prefab.AddComponent<BulletPlayer>();
        bullet.rb = prefab.AddComponent<Rigidbody>();
        bullet.explosionType = scene.prefabs["WeaponExplosion"];
        bullet.accelerate = true;
        bullet.freeze = freeze;
        bullet.destroyOnCollision = destroyOnCollision;
        GameScene.Fill(bullet);
        return Object.Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
    }

    protected GameObject ShootPlayerBeam()
    {
        GameObject prefab = Engine.Prefab("projectile_player_beam");
        BeamPlayer beam = prefab.AddComponent<BeamPlayer>();
        beam.collisionBox = prefab.AddComponent<BoxCollider>();
        beam.collisionBox.enabled = false;
        beam.explosionType = scene.prefabs["WeaponExplosion"];
        GameScene.Fill(beam);
        return Object.Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
    }

    protected void Speed(float terrainSpeed)
    {
        // Each biome value must have a prefab under its name, or the dictionary lookup throws.
        // Changing the prefabs affects pieces spawned later, and the next statement covers the
        // running terrain.
        foreach (TerrainHandler.CurrentBiome biome in System.Enum.GetValues<TerrainHandler.CurrentBiome>())
        {
            scene.prefabs[biome.ToString()].GetComponent<TerrainHandler>().speed = terrainSpeed;
        }
        scene.terrain.speed = terrainSpeed;
    }

    /// <summary>Runs the game and lists the terrain pieces in the order they appear, by biome.</summary>
    protected static List<string> Pieces(float seconds)
    {
        var seen = new HashSet<TerrainHandler>();
        var pieces = new List<string>();
        for (float t = 0f; t < seconds; t += 0.01f)
        {
            Engine.Step(0.01f);
            // seen.Add is true only the first time, so each piece is listed once, in the order
            // found. "(Clone)" is stripped so the names match the prefab names.
            pieces.AddRange(All<TerrainHandler>().Where(seen.Add).Select(piece => piece.name.Replace("(Clone)", "")));
        }
        return pieces;
    }

    protected static T[] All<T>() => Object.FindObjectsOfType<T>();

    /// <summary>
    /// Fails the test unless exactly one instance exists.
    /// </summary>
    protected static T Only<T>() => Assert.Single(All<T>());

    /// <summary>
    /// Returns false when no sources are given.
    /// </summary>
    protected static bool Playing(params AudioSource[] sources) => sources.Any(s => s.isPlaying);
}
