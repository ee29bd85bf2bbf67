/*
 * Controls the side-scrolling player. Each physics step it moves toward the mouse's world
 * position, no faster than the camera's scrolling speed plus a margin, and tilts toward a resting
 * angle. Each frame it pins z to zero. Touching an isObstacle trigger or reaching the screen's
 * left edge loads the game-over scene. When the furthest x reached hits winCondition, it loads the
 * boss scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MarcoController : MonoBehaviour {

    public int winCondition;
    public float movementSpeedThreshold;
    public float distanceThreshold;
    public float rotationDistanceThreshold;
    public float maxRotationThreshold;
    public float restingAngle;
    public float rotationSpeed;

    Camera gameCamera;
    float precedentAngle;
    float toResting;
    float maxMovementSpeed;
    public int score;

	// Use this for initialization
	void Start () {
        Screen.lockCursor = false;
        gameCamera = Camera.main;
        // Replaces the inspector value: the player stops once the cursor is within half its width.
        distanceThreshold = transform.localScale.x / 2;
        toResting = rotationSpeed * 2;
    }

    void FixedUpdate()
    {
        // Read every step, so the cap follows the camera's growing speed.
        maxMovementSpeed = gameCamera.GetComponent<CameraController>().scrollingSpeed + movementSpeedThreshold;
        processMovementVector();
    }

    void processMovementVector()
    {
        Vector3 mousePos = gameCamera.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;
        float distance = Vector3.Distance(transform.position, mousePos);
        // Below the cap, speed equals the distance, so steps shrink as the player nears the
        // cursor.
        float movementSpeed = Mathf.Min(distance, maxMovementSpeed);

        if (distance >= distanceThreshold)
        {
            transform.position += (mousePos - transform.position).normalized * movementSpeed * Time.deltaTime;
        }

        processRotation(mousePos, distance);
    }

    void processRotation(Vector3 targetPosition, float distance)
    {
        if (distance >= rotationDistanceThreshold && targetPosition.x > transform.position.x)
        {
            applyRotation(true);
        }
        else
        {
            applyRotation(false);
        }
    }

    void applyRotation(bool apply)
    {
        if (apply)
        {
            // When aiming right and tilted at or past maxRotationThreshold, it turns back
            // clockwise. Below restingAngle it turns counterclockwise at double rotationSpeed.
            if (transform.eulerAngles.z >= maxRotationThreshold)
            {
                transform.Rotate( new Vector3(0, 0, -rotationSpeed) * Time.deltaTime);
            }
            else if (transform.eulerAngles.z < restingAngle)
            {
                transform.Rotate(new Vector3(0, 0, toResting) * Time.deltaTime);
            }
        }
        else if (transform.eulerAngles.z < restingAngle)
        {
            transform.Rotate(new Vector3(0, 0, toResting) * Time.deltaTime);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("isObstacle")){
            kill();
        }
    }

    // Update is called once per frame
    void Update () {
        resetZPos();
        checkCollision();
        // The score is the furthest x reached, truncated, and never decreases.
        score = (int) Mathf.Max(transform.position.x, score);
        if (score >= winCondition)
            win();
        // B loads the boss scene directly.
        if (Input.GetKeyDown(KeyCode.B))
        {
            win();
        }
    }

    void kill()
    {
        SceneManager.LoadScene("gameOver");
    }

    void win()
    {
        SceneManager.LoadScene("3DBossFight"); 
    }

    void resetZPos()
    {
        Vector3 pos = transform.position;
        pos.z = 0;
        transform.position = pos;
    }

    void checkCollision()
    {
        if (checkLeftBorderCollision())
        {
            kill();
            return;
        }
    }

    bool checkLeftBorderCollision()
    {
        Vector3 position = gameCamera.WorldToScreenPoint(transform.position);
        // Compares screen x in pixels with the x scale in world units; e.g. scale 1 means death at
        // pixel x 1 or less.
        return position.x <= transform.localScale.x;
    }

}
