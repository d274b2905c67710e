using UnityEngine;

/// <summary>
/// Fires bullets, a three-way spread or a charged beam every fireInterval seconds while the owning
/// enemy is active.
/// </summary>
public class EnemyWeapons : MonoBehaviour
{
    public GameObject enemyBeam;  // = basic beam 
    public Transform hardPoint;
    public GameObject bullet; //Currently we only have bullets, but maybe we want to fire other stuff, like missiles
    public GameObject beam;
    public GameObject gunBarrel;
    public GameObject flare;

    public float fireInterval = 2f;
    public bool useBullet = true;
    public bool useBulletSpread = false;
    public bool useBeam = false;

    float lastWeaponFire;

    public BasicEnemy basicEnemy;


    // Start is called before the first frame update
    void Start()
    {
        // Sets the last shot back so the first shot comes 1 s after spawn; with fireInterval 2
        // that is 2 - 1 = 1 s.
        lastWeaponFire = Time.time - (fireInterval - 1f); //Fire first bullet 1 sec after spawning
        basicEnemy = GetComponent<BasicEnemy>();

    }

    // Update is called once per frame
    void Update()
    {
        FireWeapon();
    }

    void FireWeapon()
    {
        // A frozen or collided enemy (active false) stops firing, but the timer keeps counting, so
        // it fires at once if it becomes active again.
        if (Time.time - lastWeaponFire >= fireInterval && basicEnemy.active == true)  // Shoot Intervall settings
        {
            lastWeaponFire = Time.time;
            if (useBullet) //Settings if Bullet should be fired
            {
                GameObject explodeGunbarrel = Instantiate(gunBarrel, hardPoint.position, Quaternion.identity);
                explodeGunbarrel.transform.parent = gameObject.transform;

                GameObject bulletShot = Instantiate(bullet, hardPoint.position, Quaternion.identity);
                // The name tells enemy projectiles apart for other scripts that check names.
                bulletShot.name = "projectile_enemy_bullet";
                // A single bullet gets a random tilt of up to 5 degrees either way.
                bulletShot.transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(-5f, 5f));
            }

            if (useBulletSpread) // Settings if a bullet Spread (3 Shots in different angles) should be fired
            {
                GameObject explodeGunbarrel = Instantiate(gunBarrel, hardPoint.position, Quaternion.identity);
                explodeGunbarrel.transform.parent = gameObject.transform;
                GameObject bulletShot = Instantiate(bullet, hardPoint.position, Quaternion.identity);
                bulletShot.name = "projectile_enemy_bullet";
                // The spread shoots straight and at 5 degrees above and below.
                bulletShot = Instantiate(bullet, hardPoint.position, Quaternion.Euler(0, 0, 5));
                bulletShot.name = "projectile_enemy_bullet";
                bulletShot = Instantiate(bullet, hardPoint.position, Quaternion.Euler(0, 0, -5));
                bulletShot.name = "projectile_enemy_bullet";
            }

            if (useBeam) //Settings if Beam should be fired
            {
                Instantiate(enemyBeam, transform.position, Quaternion.identity);
                GameObject m_flare = Instantiate(flare, hardPoint.position, Quaternion.identity);
                m_flare.transform.parent = hardPoint;
                // The beam fires 1 s after the warning beam and flare, and only if the enemy is
                // still active then.
                Invoke("FireBeam", 1f);
            }
        }
        
    }
    void FireBeam()
    {
        if(basicEnemy.active == true)
        {
            GameObject beamShot = Instantiate(beam, hardPoint.position, Quaternion.identity);
            // The beam follows the hard point's position and rotation for its whole life.
            beamShot.GetComponent<BeamEnemy>().gunBarrel = hardPoint.transform;
            beamShot.name = "projectile_enemy_beam";
        }

    }
}
