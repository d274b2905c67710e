/*
 * Drives each gameplay job through the scene that SceneTest builds and checks the visible result
 * after stepping game time with Run. Objects come from Spawn, Projectile,
 * ShootPlayerBullet/ShootPlayerBeam or Object.Instantiate on scene.prefabs, and contacts are
 * forced with Touch rather than by physics. Timings are checked by bracketing: one Run just before
 * the expected moment and another just after it. Object.Destroy only marks an object, and removal
 * happens at the end of the frame, so a short Run usually follows before asserting an object is
 * gone.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job of the game, through its scripts as the scene joins them.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void EnemyFlight()
    {
        GameObject forward = Spawn("light_A");
        // boundaryYMax is lowered to 1 so the ping-pong enemy reaches its upper limit within the
        // first second and turns back.
        BasicEnemy pingpong = Spawn("kamikaze_A_up", 40f).GetComponent<BasicEnemy>();
        pingpong.boundaryYMax = 1f;
        Run(0.2f);
        // While climbing, the body and its engines are both tilted with a negative x rotation
        // component.
        Assert.True(pingpong.transform.position.y > 0f && pingpong.transform.rotation.x < 0f && pingpong.engines.localRotation.x < 0f);
        Run(0.8f);
        // After one second of game time the forward flyer sits between x 13 and 14, and its speed
        // has grown to about 7.
        Assert.InRange(forward.transform.position.x, 13f, 14f);
        Assert.InRange(forward.GetComponent<BasicEnemy>().speed, 6.95f, 7.05f);
        // By now the enemy has hit boundaryYMax, so pingpongDirection has flipped to -1 and the y
        // position is falling again, with the tilt reversed to positive x.
        Assert.Equal(-1f, pingpong.pingpongDirection);
        Assert.True(pingpong.transform.position.y < 1f && pingpong.transform.position.x < 36f);
        Assert.True(pingpong.transform.rotation.x > 0f && pingpong.engines.localRotation.x > 0f);
    }

    [Fact]
    public void EnemyFrozenOrKnockedOut()
    {
        GameObject enemy = Spawn("light_A");
        GameObject other = Spawn("light_A", 30f);
        Run(0.1f);
        BasicEnemy move = enemy.GetComponent<BasicEnemy>();
        // A hit from the ice beam freezes the enemy: it stops being active, shows its ice shell,
        // plays the freeze effect, turns off its engine trails and is left non-kinematic.
        Touch(enemy, Projectile("projectile_player_iceBeam"));
        Assert.True(move.frozen && !move.active && move.iceShell.enabled && move.freezeEffect.isPlaying);
        Assert.False(move.engineTrail1.activeSelf || move.engineTrail4.activeSelf || enemy.GetComponent<Rigidbody>().isKinematic);
        float x = enemy.transform.position.x;
        // A moving enemy that collides with the frozen one is knocked out. It becomes inactive but
        // not frozen, and it is non-kinematic too.
        Touch(other, enemy, "OnCollisionEnter");
        Run(0.5f);
        // Half a second later the frozen enemy has not moved at all in x.
        Assert.Equal(x, enemy.transform.position.x);
        Assert.False(other.GetComponent<BasicEnemy>().active || other.GetComponent<BasicEnemy>().frozen || other.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void EnemyFire()
    {
        GameObject enemy = Spawn("light_A");
        // The first shot comes between 0.95 and 1.05 seconds after spawning.
        Run(0.95f);
        Assert.Empty(All<BulletEnemy>());
        Run(0.1f);
        BulletEnemy bullet = Only<BulletEnemy>();
        Assert.Equal("projectile_enemy_bullet", bullet.name);
        // For a rotation about z, the quaternion's z component is sin(angle/2). A bound of 0.0437
        // therefore allows roughly ±5 degrees of aim (2·asin 0.0437 ≈ 5.0°).
        Assert.InRange(bullet.transform.rotation.z, -0.0437f, 0.0437f);
        // The muzzle flash is parented to the firing enemy so that it moves with it.
        Assert.Contains(All<WeaponExplosion>(), flash => flash.transform.parent == enemy.transform);
        Run(2f);
        // By about 3.05 seconds a second shot has been fired.
        Assert.Equal(2, All<BulletEnemy>().Length);
    }

    [Fact]
    public void EnemyBullet()
    {
        GameObject bullet = Object.Instantiate(scene.prefabs["projectile_enemy_bullet"], new Vector3(0, 0, 0), Quaternion.identity);
        Run(0.2f);
        Assert.Equal(1f, bullet.GetComponent<Renderer>().alpha);
        // From x = 0 the bullet has moved about 4 units toward negative x in 0.2 seconds, which is
        // consistent with a speed above 20.
        Assert.InRange(bullet.transform.position.x, -4.5f, -3.5f);
        Assert.True(bullet.GetComponent<BulletEnemy>().speed > 20f);
        Run(5.6f);
        // The bullet is still alive at 5.8 seconds and gone by 6.1 seconds.
        Assert.True(bullet);
        Run(0.3f);
        Assert.False(bullet);
    }

    [Fact]
    public void EnemyBeam()
    {
        var barrel = new GameObject("hardPoint");
        GameObject beam = Object.Instantiate(scene.prefabs["projectile_enemy_beam"], new Vector3(0, 0, 0), Quaternion.identity);
        BeamEnemy script = beam.GetComponent<BeamEnemy>();
        // The beam follows whatever transform gunBarrel points at, so a bare object stands in as
        // the barrel here.
        script.gunBarrel = barrel.transform;
        Run(0.05f);
        // The collision box stays off at 0.05 seconds and is on by 0.15 seconds. At that point
        // frame2 is fully opaque.
        Assert.False(script.collisionBox.enabled);
        Run(0.1f);
        Assert.True(script.collisionBox.enabled);
        Assert.Equal(1f, script.frame2.GetComponent<Renderer>().alpha);
        barrel.transform.position = new Vector3(5, 2, 0);
        barrel.transform.rotation = Quaternion.Euler(0, 0, 30);
        // One frame after the barrel moves and turns, the beam has copied its world position and
        // rotation exactly.
        Run(0.01f);
        Assert.Equal(barrel.transform.position, beam.transform.position);
        Assert.Equal(barrel.transform.rotation, beam.transform.rotation);
        // A hit on the player leaves an explosion parented to the player.
        Touch(beam, scene.player);
        Assert.Contains(All<WeaponExplosion>(), explosion => explosion.transform.parent == scene.player.transform);
        Run(0.3f);
        // Counting from instantiation, the beam is still alive at 0.46 seconds and gone by 0.86
        // seconds.
        Assert.True(beam);
        Run(0.4f);
        Assert.False(beam);
    }

    [Fact]
    public void PlayerBullet()
    {
        GameObject enemy = Spawn("light_A");
        GameObject bullet = ShootPlayerBullet(freeze: false, destroyOnCollision: true);
        Run(0.2f);
        // After 0.2 seconds the player bullet is between x 7 and 8.5, and its speed is above 40.
        Assert.InRange(bullet.transform.position.x, 7f, 8.5f);
        Assert.True(bullet.GetComponent<BulletPlayer>().speed > 40f);
        Touch(bullet, enemy);
        WeaponExplosion explosion = Only<WeaponExplosion>();
        Assert.Equal(enemy.transform, explosion.transform.parent);
        // A plain bullet's hit explosion keeps unit scale, in contrast with the (2, 2, 1) of the
        // beam and of freezing bullets.
        Assert.Equal(new Vector3(1, 1, 1), explosion.transform.localScale);
        Run(0.01f);
        // Because destroyOnCollision was set, the bullet is removed at the end of the frame after
        // the hit.
        Assert.False(bullet);
    }

    [Fact]
    public void PlayerBeam()
    {
        GameObject enemy = Spawn("light_A");
        GameObject beam = ShootPlayerBeam();
        Run(0.05f);
        // The beam sits at (-27, 0, 0) and keeps its collider off until about 0.15 seconds.
        Assert.Equal(new Vector3(-27, 0, 0), beam.transform.position);
        Assert.False(beam.GetComponent<BoxCollider>().enabled);
        Run(0.1f);
        Assert.True(beam.GetComponent<BoxCollider>().enabled);
        // When the player is moved to (-30, 4, 0), the beam follows to (-27, 4, 0) within one
        // frame, so it keeps a +3 offset in x from the player.
        scene.player.transform.position = new Vector3(-30, 4, 0);
        Run(0.01f);
        Assert.Equal(new Vector3(-27, 4, 0), beam.transform.position);
        Touch(beam, enemy);
        WeaponExplosion explosion = Only<WeaponExplosion>();
        Assert.Equal(enemy.transform, explosion.transform.parent);
        // A beam hit scales its explosion to (2, 2, 1).
        Assert.Equal(new Vector3(2, 2, 1), explosion.transform.localScale);
        Run(0.8f);
        // The beam is gone within about 0.97 seconds of being fired.
        Assert.False(beam);
    }

    [Fact]
    public void EnemyDamageAndDeath()
    {
        GameObject enemy = Spawn("medium_A");
        Run(0.01f);
        EnemyHitEffect hit = enemy.GetComponent<EnemyHitEffect>();
        // A medium enemy drops from 3 to 2 hp on one player bullet. Its normal body is swapped for
        // the hit model and the hit sound starts.
        Touch(enemy, Projectile("projectile_player_bullet"));
        Assert.Equal(2, hit.hp);
        Assert.True(hit.enemyOnHit.isPlaying && hit.bodyHitModel.enabled && !hit.body.enabled);
        // The hit flash lasts less than 0.06 seconds, after which the normal body is shown again.
        Run(0.06f);
        Assert.True(hit.body.enabled && !hit.bodyHitModel.enabled);
        Touch(enemy, Projectile("projectile_player_bullet"));
        // A second bullet and then a missile finish the enemy. The kill has to add 300 score and
        // bring energy to 1.25.
        Touch(enemy, Projectile("MissilePlayer"));
        Assert.Equal(300, ScoreManager.currentScore);
        Assert.Equal(1.25f, EnergyManager.energy);
        Run(0.01f);
        // One explosion appears a frame after the kill. The enemy itself survives 0.16 seconds and
        // is gone by 0.22 seconds.
        Assert.Single(All<Explosion>());
        Run(0.15f);
        Assert.True(enemy);
        Run(0.06f);
        Assert.False(enemy);
    }

    [Fact]
    public void EnemySpawning()
    {
        Object.Instantiate(scene.prefabs["wave1Temperate"], new Vector3(50, 0, 0), Quaternion.identity);
        Run(0.01f);
        EnemySpawner marker = All<EnemySpawner>()[0];
        // Touching the player does not trigger a spawn marker. Only touching scene.bounds spawns
        // its enemy.
        Touch(marker.gameObject, scene.player);
        Run(0.01f);
        Assert.Empty(All<EnemyHitEffect>());
        Vector3 position = marker.transform.position;
        Touch(marker.gameObject, scene.bounds);
        EnemyHitEffect enemy = Only<EnemyHitEffect>();
        // The spawned enemy takes the marker's position and a fixed rotation of 270 degrees about
        // y. The marker is removed at the end of that frame.
        Assert.Equal("kamikaze_B_up(Clone)", enemy.name);
        Assert.Equal(position, enemy.transform.position);
        Assert.Equal(Quaternion.Euler(0f, 270f, 0f), enemy.transform.rotation);
        Run(0.01f);
        Assert.False(marker.gameObject);
    }

    [Fact]
    public void TerrainBiomesAndWaves()
    {
        // With Speed(300f) and Space pressed, Pieces(6f) collects the terrain pieces that appear
        // in 6 seconds, by biome name.
        Speed(300f);
        Engine.PressKey(KeyCode.Space);
        List<string> pieces = Pieces(6f);
        // The biomes run arctic, then a transition into temperate, then a transition into desert,
        // each with at least one plain piece.
        Assert.Equal(new[] { "arctic", "arctic", "arcticToTemperate", "temperate", "temperateToDesert", "desert", "desert" }, pieces.Take(7));
        // Every piece except one carries its own wave of spawn markers, so the count of distinct
        // marker parents is one less than the count of pieces.
        Assert.Equal(pieces.Count - 1, All<EnemySpawner>().Select(s => s.transform.parent).Distinct().Count());
        Assert.False(scene.terrain.gameObject);
        // The starting terrain has been destroyed, and every live piece lies between x -300 and
        // 299.9.
        Assert.All(All<TerrainHandler>(), t => Assert.InRange(t.transform.position.x, -300f, 299.9f));
    }

    [Fact]
    public void GameStart()
    {
        // Before Space is pressed the game stays waiting with its single starting terrain piece.
        // The key press switches the game to playing and adds a second piece.
        Run(1f);
        Assert.Equal(GameManager.GameState.waiting, scene.gameManager.gameState);
        Assert.Single(All<TerrainHandler>());
        Engine.PressKey(KeyCode.Space);
        Run(0.02f);
        Assert.Equal(GameManager.GameState.playing, scene.gameManager.gameState);
        Assert.Equal(2, All<TerrainHandler>().Length);
    }

    [Fact]
    public void Energy()
    {
        EnergyManager.energy = 0.5f;
        // Adding 0.75 to 0.5 crosses a whole level, from below 1 to 1.25, so the charge sound
        // plays.
        EnergyManager.AddEnergy(0.75f);
        Assert.Equal(1.25f, EnergyManager.energy);
        Assert.True(scene.sfx.playerEnergyCharge.isPlaying);
        Run(0.01f);
        EnergyManager hud = scene.energy;
        // Each bar is 34 high when full. At energy 1.25 the first bar is full (34), the second
        // holds 0.25 × 34 = 8.5 and the third is empty, and only the first bar's full marker is
        // shown.
        Assert.Equal(new[] { 34f, 8.5f, 0f }, new[] { hud.energy1A, hud.energy2A, hud.energy3A }.Select(bar => bar.sizeDelta.y));
        Assert.True(hud.energy1B.activeSelf && !hud.energy2B.activeSelf && !hud.energy3B.activeSelf);
        // With one whole level, cryoshot's icon and text are opaque while cryobeam's stay at 0.25
        // alpha.
        Assert.Equal(new[] { 1f, 1f, 0.25f, 0.25f }, new[] { hud.iconCryoshot.color.a, hud.textCryoShot.color.a, hud.iconCryobeam.color.a, hud.textCryoBeam.color.a });
        EnergyManager.AddEnergy(5f);
        // Energy is capped at 3.
        Assert.Equal(3f, EnergyManager.energy);
    }

    [Fact]
    public void PowerupDrop()
    {
        // SpawnPowerup takes a position, a speed and a third value. With that value at 1, one
        // powerup appears here with the given speed and position.
        PowerupManager.SpawnPowerup(new Vector3(5, 1, 0), 7f, 1f);
        Powerup powerup = Only<Powerup>();
        Assert.Equal(7f, powerup.speed);
        Assert.Equal(new Vector3(5, 1, 0), powerup.transform.position);
        Assert.Contains(powerup.powerupType, new[] { Powerup.PowerupType.spread, Powerup.PowerupType.wedge, Powerup.PowerupType.missiles });
    }

    [Fact]
    public void PowerupPickup()
    {
        GameObject powerup = Object.Instantiate(scene.prefabs["powerupWedge"], new Vector3(10, 0, 0), Quaternion.identity);
        powerup.GetComponent<Powerup>().speed = 5f;
        Run(1f);
        // At speed 5 the powerup has moved from x 10 to about x 5 in one second.
        Assert.InRange(powerup.transform.position.x, 4.9f, 5.1f);
        Touch(powerup, scene.player);
        Assert.True(scene.player.GetComponent<PlayerWeapons>().wedge);
        // A pickup switches the wedge on, stamps wedgeCounter with the current game time and plays
        // the powerup sound.
        Assert.Equal(Time.time, PowerupManager.wedgeCounter);
        Assert.True(scene.sfx.powerup.isPlaying);
        Run(0.01f);
        Assert.False(powerup);
    }

    [Fact]
    public void PowerupHudAndTimers()
    {
        PlayerWeapons weapons = scene.player.GetComponent<PlayerWeapons>();
        weapons.wedge = true;
        PowerupManager.startWedgeCounter();
        // With 10 seconds on the wedge timer, 3.4 seconds in leaves about 6.6, shown as "7". The
        // wedge icon is opaque and the other icons are at 0.25.
        Run(3.4f);
        Assert.Equal("7", scene.powerups.wedgeText.text);
        Assert.Equal(1f, scene.powerups.wedgeShot.color.a);
        Assert.Equal(0.25f, scene.powerups.spreadShot.color.a);
        // By 10.1 seconds the wedge has ended and its label is cleared. The icon dims one frame
        // later.
        Run(6.7f);
        Assert.False(weapons.wedge);
        Assert.Equal("", scene.powerups.wedgeText.text);
        Run(0.01f);
        Assert.Equal(0.25f, scene.powerups.wedgeShot.color.a);

        // Before a player is in the scene the HUD waits for it and a drop gives nothing.
        Engine.Reset();
        // The static player reference is cleared so that PowerupManager has to look the player up
        // again.
        PowerupManager.staticPlayerHitEffect = null;
        GameScene late = new GameScene();
        // Find and FindGameObjectWithTag skip objects that are not active in the hierarchy, so an
        // inactive player cannot be found.
        late.player.SetActive(false);
        Run(0.01f);
        PowerupManager.SpawnPowerup(new Vector3(5, 1, 0), 7f, 1f);
        Assert.Empty(All<Powerup>());
        late.player.SetActive(true);
        // Once the player is active again, the HUD picks it up and shows the wedge icon dimmed.
        Run(0.01f);
        Assert.Equal(0.25f, late.powerups.wedgeShot.color.a);
    }

    [Fact]
    public void Score()
    {
        Text label = scene.score.GetComponent<Text>();
        Run(0.1f);
        // The score label shows currentScore as plain digits and follows changes one frame later.
        Assert.Equal("0", label.text);
        ScoreManager.currentScore = 250;
        Run(0.01f);
        Assert.Equal("250", label.text);
    }

    [Fact]
    public void SoundEffects()
    {
        SoundEffectManager sfx = scene.sfx;
        sfx.PlaySFX(sfx.playerWeapon);
        Assert.True(sfx.playerWeapon.isPlaying);
        // PlaySFX starts the source with a pitch between 0.9 and 1.1.
        Assert.InRange(sfx.playerWeapon.pitch, 0.9f, 1.1f);
        sfx.PlayCrash();
        // Each call plays exactly one of its set: one crash out of four and one explosion out of
        // five.
        Assert.Single(new[] { sfx.crash1, sfx.crash2, sfx.crash3, sfx.crash4 }, s => s.isPlaying);
        sfx.PlayExplosion();
        Assert.Single(new[] { sfx.explosion1, sfx.explosion2, sfx.explosion3, sfx.explosion4, sfx.explosion5 }, s => s.isPlaying);
    }

    [Fact]
    public void Explosions()
    {
        Explosion explosion = Object.Instantiate(scene.prefabs["Explosion"], new Vector3(0, 0, 0), Quaternion.identity).GetComponent<Explosion>();
        WeaponExplosion weapon = Object.Instantiate(scene.prefabs["WeaponExplosion"], new Vector3(0, 0, 0), Quaternion.identity).GetComponent<WeaponExplosion>();
        Run(0.01f);
        // Creating these two explosions leaves exactly one EnemyBeamSound in the scene.
        Assert.Single(All<EnemyBeamSound>());
        // The explosion starts at a scale between 0.75 and 1.25.
        Assert.InRange(explosion.transform.localScale.x, 0.75f, 1.25f);
        Run(0.1f);
        // At 0.11 seconds the big explosion shows frame3 fully, frame1 not at all and frame2
        // partly faded, and the weapon explosion's frame1 has faded out.
        Assert.Equal(new[] { 0f, 1f }, new[] { explosion.frame1, explosion.frame3 }.Select(f => f.GetComponent<Renderer>().alpha));
        Assert.True(explosion.frame2.GetComponent<Renderer>().alpha < 1f);
        Assert.Equal(0f, weapon.frame1.GetComponent<Renderer>().alpha);
        Run(0.1f);
        // By 0.21 seconds the weapon explosion has grown frame2 to (1.5, 1.5, 1) and is gone,
        // while the big explosion lasts until between 0.21 and 0.31 seconds.
        Assert.Equal(new Vector3(1.5f, 1.5f, 1f), weapon.frame2.transform.localScale);
        Assert.False(weapon.gameObject);
        Assert.True(explosion.gameObject);
        Run(0.1f);
        Assert.False(explosion.gameObject);
    }

    [Fact]
    public void BeamSound()
    {
        GameObject sound = Object.Instantiate(scene.prefabs["enemyBeam"], new Vector3(0, 0, 0), Quaternion.identity);
        Run(0.01f);
        // The beam sound plays at a pitch between 0.9 and 1.1. It is still alive at 1.46 seconds
        // and gone by 1.56 seconds.
        Assert.True(sound.GetComponent<AudioSource>().isPlaying);
        Assert.InRange(sound.GetComponent<AudioSource>().pitch, 0.9f, 1.1f);
        Run(1.45f);
        Assert.True(sound);
        Run(0.1f);
        Assert.False(sound);
    }

    [Fact]
    public void CameraShake()
    {
        Transform camera = scene.cameraShake.transform;
        scene.cameraShake.shake = 0.5f;
        Run(0.01f);
        // The camera rests at (0, 0, -100). A shake of 0.5 moves it by a nonzero amount of at most
        // 0.7.
        Vector3 offset = camera.localPosition - new Vector3(0, 0, -100);
        Assert.InRange(offset.magnitude, 0.0001f, 0.7f);
        // Within 0.6 seconds the shake has decayed to 0 and the camera is back at rest.
        Run(0.6f);
        Assert.Equal(new Vector3(0, 0, -100), camera.localPosition);
        Assert.Equal(0f, scene.cameraShake.shake);
    }

    [Fact]
    public void BlinkingText()
    {
        // The prompt starts hidden, is shown by 0.25 seconds and is hidden again by 0.75 seconds.
        Assert.False(scene.prompt.activeSelf);
        Run(0.25f);
        Assert.True(scene.prompt.activeSelf);
        Run(0.5f);
        Assert.False(scene.prompt.activeSelf);
    }

    [Fact]
    public void Pause()
    {
        // Keypad5 toggles the pause: timeScale goes to 0, and Time.time does not advance over half
        // a second of Run.
        Engine.PressKey(KeyCode.Keypad5);
        Run(0.01f);
        Assert.Equal(0f, Time.timeScale);
        float time = Time.time;
        Run(0.5f);
        Assert.Equal(time, Time.time);
        Engine.PressKey(KeyCode.Keypad5);
        Run(0.01f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void OutOfBounds()
    {
        GameObject enemy = Spawn("light_A");
        Run(0.01f);
        // Leaving the player's trigger does nothing. Leaving scene.bounds removes the enemy.
        Touch(enemy, scene.player, "OnTriggerExit");
        Run(0.01f);
        Assert.True(enemy);
        Touch(enemy, scene.bounds, "OnTriggerExit");
        Run(0.01f);
        Assert.False(enemy);
    }
}
