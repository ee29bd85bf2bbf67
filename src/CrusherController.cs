/*
 * Sets up two child ObstacleController boxes as a crusher at Awake, before their own Start runs.
 * The first box moves down from yTop and the second up from yBot, both at speed. Each stops short
 * of the midpoint between them.
 */
using UnityEngine;

public class CrusherController : MonoBehaviour {

    ObstacleController[] boxesScript;
    public float yTop;
    public float yBot;

    public float speed;

    float b1Start;
    float b1End;
    float b2Start;
    float b2End;

    void Awake () {
        boxesScript = GetComponentsInChildren<ObstacleController>(true);
        computeYPos();
        boxesScript[0].startPosition = new Vector3(0, b1Start, 0);
        boxesScript[0].endPosition = new Vector3(0, b1End, 0);
        boxesScript[1].startPosition = new Vector3(0, b2Start, 0);
        boxesScript[1].endPosition = new Vector3(0, b2End, 0);
        boxesScript[0].speed = speed;
        boxesScript[1].speed = speed;
    }

    void computeYPos()
    {
        // The square root of a square gives the absolute gap. The facing edges stop 0.5 from the
        // midpoint; e.g. yTop 10, yBot 0 and y scale 2 give 9→6.5 and 1→3.5.
        float dist = Mathf.Sqrt(Mathf.Pow(yBot - yTop, 2));
        float height = boxesScript[0].transform.localScale.y / 2;
        
        b1Start = yTop - height;
        b1End = yTop - (dist / 2) + .5f + height;
        b2Start = yBot + height;
        b2End = yBot + (dist / 2) - .5f - height;

    }

    // Update is called once per frame
    void Update () {
	
	}
}
