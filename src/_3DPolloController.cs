using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Boss component: health drops by one per matching target hit, and the "win" scene loads once it
/// reaches zero or below.
/// </summary>
public class _3DPolloController : MonoBehaviour
{
    // health of the pollo ; lower to lose
    public int health;

    // target model
    public GameObject target;

    // target spawning frequency ; higher # = lower rate
    public int targetFrequency;
    // number of targets allowed on the field at any one time
    public int targetDensity;
    // radius of the target spawn
    public float radius;
    // Y-axis height
    public float yOffset;

    // attack frequency
    public float atkFrequency;

    // boss boomerang attacks
    public GameObject BossAttackModel;

    // player object
    public GameObject player;

    // speed at which pollo turns to face player
    public float rotationSpeed;

    // attack counter
    private int atkFrameCount;

    // Pollo attack animations
    private Animator animator;

    // temporary target spawning variables
    private float hAngle;
    private float vAngle;

    /// <summary>
    /// Frames since the last spawn check; counted per frame, so the spawn rate depends on the frame
    /// rate.
    /// </summary>
    private int frameCounter;

    // Start is called before the first frame update
    void Start()
    {
        frameCounter = 0;
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // The health check runs first, so a boss hit last frame ends the game before any new spawn
        // or attack.
        isDead();
        frameCounter++;
        spawnTarget();
        FollowMarco();
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Attack1"))
        {
            atkFrameCount++;
            if (atkFrameCount > atkFrequency)
            {
                atkFrameCount = 0;
                PolloAttack();
            }
        }
        else
        {
            // Outside "Attack1" the counter resets, so attacks only come from time spent in that
            // animation state.
            atkFrameCount = 0;
        }
    }
    /*
     * Constructs targets on the playing field for the player to hit.
     */
    void spawnTarget()
    {
        // frequency counter
        if (frameCounter > targetFrequency)
        {
            frameCounter = 0;
            // Every live target in the scene is counted, not only this boss's children, so the
            // density cap is global.
            int c = GameObject.FindObjectsOfType<_3DTargetController>().Length;
            if (c < targetDensity)
            {
                // calculate random spherical coordinates on the boss to spawn a target *cover all surfaces
                // only positions above ground level are kept so the target is not blocked
                randomizeAngles();
                // The target is parented to the boss, so it turns with the boss and is destroyed
                // along with it.
                GameObject killBall = Instantiate(target, Vector3.zero,
                                                Quaternion.identity, transform);
                // use "x = r cos(h) sin(v) y = r sin(h) sin(v) z = r cos(v)" to convert spherical to cartesian
                killBall.transform.localPosition = new Vector3(radius * Mathf.Cos(hAngle)
                    * Mathf.Sin(vAngle), radius * Mathf.Sin(hAngle) * Mathf.Sin(vAngle)
                        + yOffset, radius * Mathf.Cos(vAngle));
                // point target to the center (boss center)
                killBall.transform.LookAt(transform);
                // rotate by 90deg for shooting position
                killBall.transform.Rotate(Vector3.right, 90);
            }
        }
    }

    /*
     * Helper method to randomize angles.
     */
    void randomizeAngles()
    {
        // generate angles such that target spawns above Y level
        do
        {
            // generate horizontal angle in radian
            hAngle = Random.Range(0, 360) * Mathf.Deg2Rad;
            // generate vertical angle in radian
            vAngle = Random.Range(0, 360) * Mathf.Deg2Rad;
            // make sure target is not under ground level, regenerate angles if the above condition is not satisfied
        } while (radius * Mathf.Sin(hAngle) * Mathf.Sin(vAngle) + yOffset <= 0);
    }

    /**
     * pollo always faces player
     */
    void FollowMarco()
    {
        // If the player stands exactly at the boss's position, d becomes zero after flattening and
        // LookRotation has no direction.
        Vector3 d = player.transform.position - transform.position;
        // fix y-axis
        d.y = 0;

        // spin towards direction to face player
        Quaternion rotation = Quaternion.LookRotation(d);

        // Adjust the direction
        rotation *= Quaternion.Euler(0, 90, 0);
        // The Slerp factor is deltaTime * rotationSpeed; at 60 fps with speed 3 it is 0.05, so
        // about 5% of the remaining angle is closed each frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotationSpeed);
    }

    /**
     * pollo attacks
     * Spawns one boss attack aimed at the player every attack cycle
     */
    void PolloAttack()
    {
        // Spawns 20 units behind and 40 to the left of the boss's local axes, with the boss as
        // parent.
        GameObject polloAttack = Instantiate(BossAttackModel, transform.position - transform.forward * 20 - transform.right * 40,
                                        transform.rotation, transform);
        polloAttack.GetComponent<_3DBossAttackController>().init(player);
    }

    // ends game if pollo is dead
    void isDead()
    {
        // Stays true on every later frame, so LoadScene is asked for again each frame until the
        // scene change takes effect.
        if (health <= 0)
        {
            Debug.Log("hello");
            SceneManager.LoadScene("win", LoadSceneMode.Single);
        }
    }

    /*
     * called by targetController when hit by a bullet
     */
    public void hit()
    {
        // No lower bound; extra hits push health below zero, which still counts as dead.
        health--;
    }
}
