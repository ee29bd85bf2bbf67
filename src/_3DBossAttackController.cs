/*
 * A projectile that homes on the player passed to init, moving at speed units per second. It
 * destroys itself after more than lifetime rendered frames. Touching a Paintball-tagged object
 * removes both.
 */
using UnityEngine;

public class _3DBossAttackController : MonoBehaviour {
    public Vector3 direction;
    public float speed;
    public int lifetime;

    int frameCount;
    GameObject player;

    public void init(GameObject p)
    {
        player = p;
    }

    void FixedUpdate () {
        // init must have set player before the first physics step.
        transform.position += (player.transform.position - transform.position).normalized * speed * Time.deltaTime;
        isFinished();
    }

    void Update()
    {
        frameCount++;
    }

    void isFinished()
    {
        if (frameCount > lifetime)
            Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Paintball"))
        {
            Destroy(other.gameObject);
            Destroy(gameObject);
        }
    }
}
