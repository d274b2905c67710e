// The scene the scripts expect, built as a Unity scene and its prefabs would hold it. Art is a blank
// placeholder (a Renderer with nothing to draw) and every sound a blank clip.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every prefab and scene object the scripts expect, keyed by name in prefabs. Link and Fill
/// use reflection to set each script's public fields from that dictionary or from new child
/// objects. Prefabs made by Engine.Prefab are assets, so only their copies run; the player, bounds,
/// managers, HUD and the live terrain are plain objects that run from the first frame.
/// </summary>
public class GameScene
{
    /// <summary>Prefabs by the field name the scripts know them under (light_A, wave3Desert, powerupHP, ...).</summary>
    public readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    public readonly GameManager gameManager;
    public readonly SoundEffectManager sfx;
    public readonly ScoreManager score;
    public readonly EnergyManager energy;
    public readonly PowerupManager powerups;
    public readonly CameraShake cameraShake;
    public readonly GameObject prompt;
    public readonly GameObject player;
    public readonly GameObject bounds;
    public readonly TerrainHandler terrain;

    /// <summary>
    /// Order matters because Link and Enemy read prefabs by name and throw on a missing key.
    /// WeaponExplosion and Explosion come before the projectiles, the projectiles before the
    /// enemies, the enemies before the waves (spawners link to enemy prefabs), and the waves and
    /// every biome prefab before any TerrainHandler is linked. terrainSpeed drives both the waves
    /// and the terrain so they move together.
    /// </summary>
    public GameScene(float terrainSpeed = 10f)
    {
        gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        sfx = Fill(new GameObject("SoundEffectManager").AddComponent<SoundEffectManager>());
        cameraShake = new GameObject("Main Camera").AddComponent<CameraShake>();
        prompt = new GameObject("PressAnyKey");
        prompt.AddComponent<Text>().text = "PRESS ANY KEY";
        prompt.AddComponent<BlinkText>();
        new GameObject("Debug").AddComponent<Debug>();

        // With bounds 90 wide centred on the origin, x runs from -45 to 45, so the player starts
        // at x = -30, well inside the left half.
        player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(-30, 0, 0);
        player.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
        player.AddComponent<PlayerWeapons>();
        player.AddComponent<PlayerHitEffect>();
        Child("GunBarrel", player, new Vector3(3, 0, 0)).tag = "PlayerGunBarrel";
        bounds = new GameObject("GameBounds") { tag = "GameBounds" };
        // The bounds box spans x -45..45 and y -13..13.
        bounds.AddComponent<BoxCollider>().size = new Vector3(90, 26, 1);

        GameObject weaponExplosion = prefabs["WeaponExplosion"] = Fill(Engine.Prefab("WeaponExplosion").AddComponent<WeaponExplosion>()).gameObject;
        Explosion explosion = (prefabs["Explosion"] = Engine.Prefab("Explosion")).AddComponent<Explosion>();
        // Set before Fill, because Fill skips fields that are already non-null.
        explosion.explosionSound = Sound("ExplosionSound", 1f);
        Fill(explosion);
        prefabs["enemyBeam"] = Sound("enemyBeam", 1.5f);
        GameObject bullet = Projectile("projectile_enemy_bullet", new Vector3(1, 0.5f, 1));
        bullet.AddComponent<Renderer>().alpha = 0f;
        BulletEnemy bulletEnemy = bullet.AddComponent<BulletEnemy>();
        // Kinematic, so Contacts.Deliver does not make the bullet fall.
        bulletEnemy.rb = bullet.AddComponent<Rigidbody>();
        bulletEnemy.rb.isKinematic = true;
        bulletEnemy.explosionType = weaponExplosion;
        bulletEnemy.accelerate = true;
        Fill(bulletEnemy);
        GameObject beam = Projectile("projectile_enemy_beam", new Vector3(80, 1, 1));
        BeamEnemy beamEnemy = beam.AddComponent<BeamEnemy>();
        beamEnemy.collisionBox = beam.GetComponent<BoxCollider>();
        // The collider is 80 wide and centred at x = -40, so it reaches from the beam's origin 80
        // units to the left. It starts disabled, so Contacts ignores it until it is switched on.
        beamEnemy.collisionBox.center = new Vector3(-40, 0, 0);
        beamEnemy.collisionBox.enabled = false;
        beamEnemy.explosionType = weaponExplosion;
        // Fill creates frame1 and frame2, each with a renderer; both are then made fully
        // transparent.
        Fill(beamEnemy).frame1.GetComponent<Renderer>().alpha = beamEnemy.frame2.GetComponent<Renderer>().alpha = 0f;

        foreach (Powerup.PowerupType kind in Enum.GetValues<Powerup.PowerupType>())
        {
            GameObject powerup = Projectile("powerup_" + kind, new Vector3(2, 2, 1));
            powerup.tag = "Powerup";
            powerup.AddComponent<Renderer>();
            powerup.AddComponent<Powerup>().powerupType = kind;
        }
        string[] powerupFields = { "powerupHP", "powerupEnergy", "powerupSpread", "powerupWedge", "powerupMissile" };
        for (int i = 0; i < powerupFields.Length; i++)
        {
            // This maps by index onto the enum's declared order, so the two must line up. For
            // example, i = 4 gives (PowerupType)4, which is missiles, so "powerupMissile" gets the
            // "powerup_missiles" prefab.
            prefabs[powerupFields[i]] = prefabs["powerup_" + (Powerup.PowerupType)i];
        }

        // Every public GameObject field of EnemySpawner is taken to name an enemy, and Enemy
        // builds the prefab from that name.
        foreach (FieldInfo field in Fields<EnemySpawner, GameObject>())
        {
            prefabs[field.Name] = Enemy(field.Name);
        }
        foreach (FieldInfo field in Fields<TerrainHandler, GameObject>().Where(f => f.Name.StartsWith("wave")))
        {
            prefabs[field.Name] = Wave(field.Name, terrainSpeed);
        }
        foreach (TerrainHandler.CurrentBiome biome in Enum.GetValues<TerrainHandler.CurrentBiome>())
        {
            // All biome prefabs are registered first; the next loop links each TerrainHandler, and
            // Link needs every biome key to be present.
            prefabs[biome.ToString()] = Engine.Prefab(biome.ToString());
        }
        foreach (TerrainHandler.CurrentBiome biome in Enum.GetValues<TerrainHandler.CurrentBiome>())
        {
            Terrain(prefabs[biome.ToString()], biome, terrainSpeed);
        }
        // A plain object rather than a prefab, so this piece runs in the scene; it is the terrain
        // the game starts on.
        terrain = Terrain(new GameObject("arctic"), TerrainHandler.CurrentBiome.arctic, terrainSpeed);
        terrain.transform.position = new Vector3(0, -10, -90);
        terrain.transform.rotation = Quaternion.Euler(270, 180, 0);

        GameObject hud = new GameObject("HUD");
        score = Child("Score", hud, new Vector3(0, 0, 0)).AddComponent<ScoreManager>();
        score.gameObject.AddComponent<Text>().text = "0";
        energy = Fill(Child("Energy", hud, new Vector3(0, 0, 0)).AddComponent<EnergyManager>());
        // Link fills the prefab fields first, so Fill only creates children for what is still
        // empty.
        powerups = Fill(Link(Child("Powerups", hud, new Vector3(0, 0, 0)).AddComponent<PowerupManager>()));
    }

    GameObject Enemy(string name)
    {
        string kind = name.Split('_')[0];
        // The letter after the underscore gives the level: A is 0, B is 1, C is 2, and any other
        // letter is -1. For example, "medium_C" gives kind "medium" and level 2.
        int level = "ABC".IndexOf(name.Split('_')[1]);
        GameObject enemy = Projectile(name, kind == "heavy" ? new Vector3(5, 3, 1) : new Vector3(3, 2, 1));
        enemy.tag = "Enemy";
        enemy.AddComponent<Rigidbody>().isKinematic = true;

        BasicEnemy move = Fill(enemy.AddComponent<BasicEnemy>());
        move.behavior = kind == "kamikaze" ? BasicEnemy.Behavior.Pingpong : BasicEnemy.Behavior.Forward;
        // Heavy enemies ignore the level. For the others, "medium_C" gives 6 + 2 = 8, and maxSpeed
        // 12.
        move.speed = kind == "heavy" ? 4f : 6f + level;
        move.maxSpeed = move.speed * 1.5f;
        move.accelerate = kind == "light";
        move.pingpongDirection = name.EndsWith("down") ? -1f : 1f;
        move.boundaryYMin = kind == "kamikaze" ? -20f : -9f;
        move.boundaryYMax = kind == "kamikaze" ? 20f : 9f;
        // iceShell exists only because Fill created it on the line above.
        move.iceShell.enabled = false;

        EnemyHitEffect hit = enemy.AddComponent<EnemyHitEffect>();
        // Assigned before Fill, so Fill leaves this field alone.
        hit.explosion = prefabs["Explosion"];
        Fill(hit);
        // For example, "heavy_B" gets 5 + 1 = 6 hp and a score value of 1000 × 2 = 2000.
        hit.hp = (kind == "heavy" ? 5 : kind == "medium" ? 3 : 1) + level;
        hit.scoreValue = (kind == "heavy" ? 1000 : kind == "medium" ? 300 : 100) * (level + 1);
        hit.energyDrop = 0.25f;
        hit.powerupChance = 0.5f;
        hit.heavyExplosion = kind == "heavy";
        hit.bodyHitModel.enabled = hit.enginesHitModel.enabled = false;

        EnemyWeapons weapons = enemy.AddComponent<EnemyWeapons>();
        weapons.useBullet = kind == "light";
        weapons.useBulletSpread = kind == "medium";
        weapons.useBeam = kind == "heavy";
        weapons.fireInterval = kind == "heavy" ? 3f : 2f;
        weapons.bullet = prefabs["projectile_enemy_bullet"];
        weapons.beam = prefabs["projectile_enemy_beam"];
        weapons.enemyBeam = prefabs["enemyBeam"];
        // Both fields point at the same WeaponExplosion prefab.
        weapons.gunBarrel = weapons.flare = prefabs["WeaponExplosion"];
        Fill(weapons);
        return enemy;
    }

    /// <summary>Five spawn markers that travel left with the terrain.</summary>
    GameObject Wave(string name, float speed)
    {
        // For a name such as "wave3Desert", number is 3 and biome is "desert". Enum.Parse is
        // case-sensitive, so the rest of the name must match a CurrentBiome member once its first
        // letter is lowered. The level is the biome's enum value halved with integer division.
        int number = name[4] - '0';
        string biome = char.ToLower(name[5]) + name.Substring(6);
        int level = (int)Enum.Parse<TerrainHandler.CurrentBiome>(biome) / 2;
        GameObject wave = Engine.Prefab(name);
        // The marker moves at the terrain's speed, and maxSpeed is set equal to it.
        wave.AddComponent<BasicEnemy>().speed = speed;
        wave.GetComponent<BasicEnemy>().maxSpeed = speed;
        wave.AddComponent<Rigidbody>().isKinematic = true;
        float[] heights = { 0f, 4f, -4f, 7f, 2.5f };
        for (int i = 0; i < 5; i++)
        {
            // The five spawners sit 20 apart, from x = 0 to 80. The wave number rotates which type
            // comes first, and the height follows the type, not the slot. For example, number 3
            // and i = 0 gives type 3 at height 7.
            var type = (EnemySpawner.SpawnType)((i + number) % 5);
            EnemySpawner spawner = Link(Child("spawner", wave, new Vector3(i * 20, heights[(int)type], 0)).AddComponent<EnemySpawner>());
            spawner.gameObject.AddComponent<BoxCollider>();
            spawner.spawnType = type;
            spawner.spawnLevel = (EnemySpawner.SpawnLevel)level;
        }
        return wave;
    }

    TerrainHandler Terrain(GameObject piece, TerrainHandler.CurrentBiome biome, float speed)
    {
        // The Ground tag is what makes Contacts send OnCollisionEnter between enemies and the
        // terrain.
        piece.tag = "Ground";
        piece.AddComponent<BoxCollider>().size = new Vector3(300, 2, 1);
        TerrainHandler handler = Link(piece.AddComponent<TerrainHandler>());
        handler.currentBiome = biome;
        handler.speed = speed;
        return handler;
    }

    GameObject Projectile(string name, Vector3 size)
    {
        GameObject prefab = Engine.Prefab(name);
        // Enemies and powerups are built through this method too, and their callers overwrite this
        // tag afterwards.
        prefab.tag = "EnemyProjectile";
        prefab.AddComponent<BoxCollider>().size = size;
        prefab.AddComponent<DestroyWhenOutOfBounds>();
        // Each prefab is registered under its own name as it is made.
        return prefabs[name] = prefab;
    }

    /// <summary>
    /// Not registered here; the caller stores the result where it is needed.
    /// </summary>
    static GameObject Sound(string name, float length)
    {
        GameObject sound = Engine.Prefab(name);
        sound.AddComponent<AudioSource>().clip = new AudioClip(length);
        sound.AddComponent<EnemyBeamSound>();
        return sound;
    }

    static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    static IEnumerable<FieldInfo> Fields<TScript, TField>()
    {
        // Only public instance fields whose type is exactly TField match; fields of a derived type
        // do not.
        return typeof(TScript).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(TField));
    }

    /// <summary>Points the script's prefab fields at the prefabs of the same name.</summary>
    T Link<T>(T script) where T : MonoBehaviour
    {
        foreach (FieldInfo field in Fields<T, GameObject>())
        {
            // The dictionary indexer throws KeyNotFoundException when no prefab has the field's
            // name, and fields that are already set are overwritten.
            field.SetValue(script, prefabs[field.Name]);
        }
        return script;
    }

    /// <summary>
    /// Gives every empty object, transform, renderer, sound, bar, icon and label field of the script a
    /// child of its own; objects get a blank renderer, sounds a blank clip.
    /// </summary>
    public static T Fill<T>(T script) where T : MonoBehaviour
    {
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            // Fields that are already set, that are neither GameObject nor Component, or that hold
            // other scripts or a Rigidbody are left as they are.
            if (field.GetValue(script) != null || !(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) || typeof(MonoBehaviour).IsAssignableFrom(type) || type == typeof(Rigidbody))
            {
                continue;
            }
            GameObject child = Child(field.Name, script.gameObject, new Vector3(0, 0, 0));
            // A GameObject field gets the child itself, a Transform field gets the child's
            // transform, and any other component type is added to the child.
            object part = type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : child.AddComponent(type);
            // Only GameObject fields get a blank renderer, so they have something to fade.
            if (part == child)
            {
                child.AddComponent<Renderer>();
            }
            if (part is AudioSource sound)
            {
                sound.clip = new AudioClip(0.5f);
            }
            field.SetValue(script, part);
        }
        return script;
    }
}
