/*
 * Moves an object back and forth in local space between startPosition and endPosition at speed
 * units per second. Start snaps it to startPosition. Each physics step first flips the direction
 * once the object is at least the full start–end distance from the point it left, then steps
 * toward the current target.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour {
    public Vector3 startPosition;
    public Vector3 endPosition;
    public float speed;

    float travelDistance;
    bool movingBack;

    void FixedUpdate ()
    {
        checkTravelStatus();
        if (!movingBack)
            moveTo(endPosition);
        else
            moveTo(startPosition);
	  
    }

    void checkTravelStatus()
    {
        
        if (movingBack)
        {
            if(Vector3.Distance(endPosition, transform.localPosition) >= travelDistance)
            {
                movingBack = false;
            }
        }
        else
        {
            // Measures from the departure point, so a step that overshoots the target still
            // triggers the flip.
            if (Vector3.Distance(startPosition, transform.localPosition) >= travelDistance)
            {
                movingBack = true;
            }
        }
    }

    void moveTo(Vector3 destination)
    {
        transform.localPosition += (destination - transform.localPosition).normalized * speed * Time.deltaTime;
    }

    void Start () {
        movingBack = false;
        // The spawning controllers set these fields in Awake, so they are in place when Start
        // runs.
        transform.localPosition = startPosition;
        travelDistance = Vector3.Distance(startPosition, endPosition);

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
