/*
 * Checks the rules and branches behind the jobs: speed limits, firing patterns, hit and crash
 * outcomes, spawn naming, wave drawing, powerup choice, energy limits and timer restarts. It uses
 * the same SceneTest helpers as the job tests and steps game time with Run. Some tests loop many
 * times over random draws, so that every allowed outcome appears and no forbidden one does.
 */
using System;
using Object = UnityEngine.Object;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void EnemySpeedChangesStopAtMaxSpeed()
    {
        BasicEnemy speedingUp = Spawn("light_A").GetComponent<BasicEnemy>();
        // Over 5 seconds the accelerating enemy climbs to just above 9, and one set to 12 and
        // slowing down drops to just below 9.
        BasicEnemy slowingDown = Spawn("kamikaze_A_down", 20f, 5f).GetComponent<BasicEnemy>();
        slowingDown.speed = 12f;
        slowingDown.deAccelerate = true;
        Run(5f);
        Assert.InRange(speedingUp.speed, 9f, 9.011f);
        Assert.InRange(slowingDown.speed, 8.989f, 9f);
    }

    [Fact]
    public void EnemyWeaponsFireASpreadAndABeamThatFollowsTheHardPoint()
    {
        Spawn("medium_A");
        EnemyWeapons heavy = Spawn("heavy_A", 20f, 10f).GetComponent<EnemyWeapons>();
        Run(1.05f);
        // For a rotation about z, the angle is 2·asin(z). In degrees, rounded, the spread gives
        // -5, 0 and 5.
        Assert.Equal(new[] { -5.0, 0.0, 5.0 }, All<BulletEnemy>().Select(b => Math.Round(2 * Math.Asin(b.transform.rotation.z) * 180 / Math.PI)).OrderBy(a => a));
        Assert.Contains(All<WeaponExplosion>(), flare => flare.transform.parent == heavy.hardPoint);
        // At 1.05 seconds the heavy enemy has flashed at its hardPoint and started the beam
        // warning sound, but the beam comes later.
        Assert.Single(All<EnemyBeamSound>());
        Assert.Empty(All<BeamEnemy>());
        Run(1f);
        BeamEnemy beam = Only<BeamEnemy>();
        // The beam is tied to the heavy enemy's hardPoint, so it follows that point.
        Assert.Equal(heavy.hardPoint, beam.gunBarrel);
        Assert.Equal("projectile_enemy_beam", beam.name);
    }

    [Fact]
    public void EnemyWeaponsHoldFireOnceTheEnemyIsNotActive()
    {
        GameObject light = Spawn("light_A");
        GameObject heavy = Spawn("heavy_A", 20f, 10f);
        Run(0.5f);
        // The light enemy is frozen before its first shot. The heavy enemy is frozen after its
        // beam warning, so neither of them fires afterwards.
        Touch(light, Projectile("projectile_player_iceShot"));
        Run(1f);
        Assert.Single(All<EnemyBeamSound>());
        Touch(heavy, Projectile("projectile_player_iceShot"));
        Run(0.7f);
        Assert.Empty(All<BulletEnemy>());
        Assert.Empty(All<BeamEnemy>());
    }

    [Fact]
    public void EnemyBulletExplodesOnThePlayerOnly()
    {
        GameObject bullet = Spawn("projectile_enemy_bullet", -30f);
        Run(0.01f);
        // Touching another enemy does nothing. Only the player makes the bullet explode, on the
        // player, and be removed.
        Touch(bullet, Spawn("light_A"));
        Assert.Empty(All<WeaponExplosion>());
        Touch(bullet, scene.player);
        Assert.Equal(scene.player.transform, Only<WeaponExplosion>().transform.parent);
        Run(0.01f);
        Assert.False(bullet);
    }

    [Fact]
    public void FreezingPlayerBulletDoublesItsExplosionAndMayPassThrough()
    {
        GameObject bullet = ShootPlayerBullet(freeze: true, destroyOnCollision: false);
        Run(0.01f);
        Touch(bullet, Spawn("light_A"));
        // A freezing bullet doubles its explosion to (2, 2, 1). Without destroyOnCollision it
        // survives the hit.
        Assert.Equal(new Vector3(2, 2, 1), Only<WeaponExplosion>().transform.localScale);
        Run(0.01f);
        Assert.True(bullet);
    }

    [Fact]
    public void ProjectilesThatAreNotBulletsOrMissilesFlashButCostNoHp()
    {
        GameObject enemy = Spawn("medium_A");
        Run(0.01f);
        EnemyHitEffect hit = enemy.GetComponent<EnemyHitEffect>();
        // An ice shot flashes the enemy and plays the hit sound but keeps its 3 hp.
        Touch(enemy, Projectile("projectile_player_iceShot"));
        Assert.Equal(3, hit.hp);
        Assert.True(hit.bodyHitModel.enabled && hit.enemyOnHit.isPlaying);
        // A player bullet marked EnemyProjectile leaves the hp of both enemies at 3.
        Touch(Spawn("medium_A", 30f), Projectile("projectile_player_bullet", "EnemyProjectile"));
        Assert.Equal(new[] { 3, 3 }, All<EnemyHitEffect>().Select(e => e.hp));
    }

    [Fact]
    public void CrashingIntoThePlayerOrTheGroundExplodes()
    {
        GameObject first = Spawn("light_A");
        GameObject second = Spawn("light_B", 30f);
        Run(0.01f);
        Touch(first, scene.player);
        // Crashing light_A into the player scores 100, and one of the four crash sounds plays.
        Assert.Equal(100, ScoreManager.currentScore);
        EnemyHitEffect hit = first.GetComponent<EnemyHitEffect>();
        Assert.Single(new[] { hit.crash1, hit.crash2, hit.crash3, hit.crash4 }, crash => crash.isPlaying);
        // Crashing light_B into the terrain adds 200, for 300 in total. Both enemies are gone
        // within 0.25 seconds.
        Touch(second, scene.terrain.gameObject, "OnCollisionEnter");
        Assert.Equal(300, ScoreManager.currentScore);
        Run(0.25f);
        Assert.False(first || second);
    }

    [Fact]
    public void EnemyCollisionsCostHpAndExplodeOnlyAtZero()
    {
        GameObject enemy = Spawn("light_A");
        GameObject other = Spawn("light_A", 30f);
        Run(0.01f);
        Touch(enemy, other, "OnCollisionEnter");
        // The first collision takes the enemy to 0 hp without scoring. Only the next collision
        // explodes it and scores 100.
        Assert.Equal(0, enemy.GetComponent<EnemyHitEffect>().hp);
        Assert.Equal(0, ScoreManager.currentScore);
        Touch(enemy, other, "OnCollisionEnter");
        Assert.Equal(100, ScoreManager.currentScore);
    }

    [Fact]
    public void HeavyEnemiesExplodeThreeTimes()
    {
        GameObject heavy = Spawn("heavy_A");
        Run(0.01f);
        Touch(heavy, scene.player);
        Run(0.25f);
        // A heavy enemy that crashes into the player leaves three explosions and is gone within
        // 0.26 seconds.
        Assert.Equal(3, All<Explosion>().Length);
        Assert.False(heavy);
    }

    [Fact]
    public void EachMarkerSpawnsThePrefabOfItsLevelAndType()
    {
        foreach (EnemySpawner.SpawnLevel level in Enum.GetValues<EnemySpawner.SpawnLevel>())
        {
            // One wave is instantiated per SpawnLevel, so the markers can be indexed by level and
            // type.
            Object.Instantiate(scene.prefabs["wave1Arctic"], new Vector3(50, 0, 0), Quaternion.identity);
        }
        Run(0.01f);
        EnemySpawner[] markers = All<EnemySpawner>();
        for (int i = 0; i < markers.Length; i++)
        {
            // Marker i gets type i % 5 and level i / 5. For example, marker 7 gets type 2 and
            // level 1.
            var type = (EnemySpawner.SpawnType)(i % 5);
            var level = (EnemySpawner.SpawnLevel)(i / 5);
            markers[i].spawnType = type;
            markers[i].spawnLevel = level;
            Touch(markers[i].gameObject, scene.bounds);
            string kind = type.ToString().Split('_')[0];
            // For a kamikaze type named kamikaze_up at level A, the expected name is
            // kamikaze_A_up. Any other kind is expected as kind_level.
            string expected = kind == "kamikaze" ? $"kamikaze_{level}_{type.ToString().Split('_')[1]}" : $"{kind}_{level}";
            Assert.Equal(expected + "(Clone)", All<EnemyHitEffect>().Last().name);
        }
    }

    [Fact]
    public void WavesAreDrawnWithoutRepeatsUntilThePoolIsEmpty()
    {
        Speed(300f);
        Engine.PressKey(KeyCode.Space);
        Pieces(10.5f);
        // The fifth character of a wave's name is read as its digit; a name like wave3Desert gives
        // 3.
        int[] waves = All<EnemySpawner>().Select(s => s.transform.parent).Distinct().Select(w => w.name[4] - '0').ToArray();
        Assert.True(waves.Length >= 10);
        // The first five waves are 1 to 5 in some order, and so are the next five, so no wave
        // repeats until all five have been drawn.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, waves.Take(5).OrderBy(w => w));
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, waves.Skip(5).Take(5).OrderBy(w => w));
    }

    [Theory]
    [InlineData(5, 1f, "spread wedge missiles")]
    [InlineData(5, 0.5f, "energy spread wedge missiles")]
    [InlineData(4, 1f, "hp spread wedge missiles")]
    [InlineData(4, 0.5f, "hp energy spread wedge missiles")]
    public void PowerupKindsFollowThePlayersHpAndEnergy(int hp, float energy, string kinds)
    {
        scene.player.GetComponent<PlayerHitEffect>().hp = hp;
        EnergyManager.energy = energy;
        // A third argument of 0 spawns nothing over 100 calls. With 1, 300 calls are made, so that
        // every allowed kind should appear.
        for (int i = 0; i < 100; i++)
        {
            PowerupManager.SpawnPowerup(new Vector3(0, 0, 0), 5f, 0f);
        }
        Assert.Empty(All<Powerup>());
        for (int i = 0; i < 300; i++)
        {
            PowerupManager.SpawnPowerup(new Vector3(0, 0, 0), 5f, 1f);
        }
        // The hp kind appears only when hp is below 5, and the energy kind only when energy is 0.5
        // rather than 1. The three weapon kinds are always offered.
        Assert.Equal(kinds.Split(' ').OrderBy(k => k), All<Powerup>().Select(p => p.powerupType.ToString()).Distinct().OrderBy(k => k));
    }

    [Fact]
    public void EnergyChargeSoundsOnlyWhenAWholeLevelIsCrossed()
    {
        EnergyManager.energy = 1.2f;
        // Going from 1.2 to 1.7 crosses no whole level, so no sound plays. Subtracting 5 is
        // clamped to 0 and is silent too.
        EnergyManager.AddEnergy(0.5f);
        EnergyManager.AddEnergy(-5f);
        Assert.Equal(0f, EnergyManager.energy);
        Assert.False(scene.sfx.playerEnergyCharge.isPlaying);
        // Going from 0 to 2.9 crosses levels 1 and 2, so the charge sound plays.
        EnergyManager.AddEnergy(2.9f);
        Assert.True(scene.sfx.playerEnergyCharge.isPlaying);
    }

    [Theory]
    [InlineData(0.5f, 17f, 0f, 0f, 0, 0.25f, 0.25f)]
    [InlineData(2.5f, 34f, 34f, 17f, 2, 1f, 1f)]
    [InlineData(3f, 34f, 34f, 34f, 3, 1f, 1f)]
    public void EnergyBarsAndIcons(float energy, float bar1, float bar2, float bar3, int fullBars, float shotAlpha, float beamAlpha)
    {
        EnergyManager.energy = energy;
        Run(0.01f);
        EnergyManager hud = scene.energy;
        // With each bar 34 high when full, energy 0.5 fills half of bar one (17) and 2.5 fills
        // half of bar three. A bar's full marker shows only when it is completely filled.
        Assert.Equal(new[] { bar1, bar2, bar3 }, new[] { hud.energy1A, hud.energy2A, hud.energy3A }.Select(bar => bar.sizeDelta.y));
        Assert.Equal(fullBars, new[] { hud.energy1B, hud.energy2B, hud.energy3B }.Count(full => full.activeSelf));
        Assert.Equal(new[] { shotAlpha, beamAlpha }, new[] { hud.iconCryoshot.color.a, hud.iconCryobeam.color.a });
    }

    [Fact]
    public void HpAndEnergyPowerupsGiveOneEach()
    {
        foreach (string powerup in new[] { "powerupHP", "powerupEnergy" })
        {
            Touch(Object.Instantiate(scene.prefabs[powerup], new Vector3(0, 0, 0), Quaternion.identity), scene.player);
        }
        // The HP powerup raises hp to 6 and the energy powerup gives +1 energy. Neither of them
        // enables a weapon.
        Assert.Equal(6, scene.player.GetComponent<PlayerHitEffect>().hp);
        Assert.Equal(2f, EnergyManager.energy);
        PlayerWeapons weapons = scene.player.GetComponent<PlayerWeapons>();
        Assert.False(weapons.spread || weapons.wedge || weapons.missiles);
    }

    [Fact]
    public void RestartingACounterRestartsTheFullTime()
    {
        PlayerWeapons weapons = scene.player.GetComponent<PlayerWeapons>();
        weapons.missiles = true;
        PowerupManager.startMissileCounter();
        Run(8f);
        // Picking up missiles again at 8 seconds restarts the 10-second timer. At 16 seconds 2
        // seconds remain and the label shows "2", and the missiles end by 18.1 seconds.
        Touch(Object.Instantiate(scene.prefabs["powerupMissile"], new Vector3(0, 0, 0), Quaternion.identity), scene.player);
        Run(8f);
        Assert.True(weapons.missiles);
        Assert.Equal("2", scene.powerups.missilesText.text);
        Run(2.1f);
        Assert.False(weapons.missiles);
    }

    [Fact]
    public void EveryCrashAndExplosionSoundCanPlay()
    {
        // After 100 calls of each, every one of the four crash and five explosion sources has been
        // started at least once.
        for (int i = 0; i < 100; i++)
        {
            scene.sfx.PlayCrash();
            scene.sfx.PlayExplosion();
        }
        SoundEffectManager s = scene.sfx;
        Assert.All(new[] { s.crash1, s.crash2, s.crash3, s.crash4, s.explosion1, s.explosion2, s.explosion3, s.explosion4, s.explosion5 }, sound => Assert.True(sound.isPlaying));
    }
}
