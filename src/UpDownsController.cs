/*
 * Creates numberOfCubes prefab children spaced separator apart on x. Each becomes an
 * ObstacleController shuttling between yTop and yBot, with neighbours moving in opposite
 * directions.
 */
using UnityEngine;

public class UpDownsController : MonoBehaviour {
    public int numberOfCubes;
    public float separator;
    public float yTop;
    public float yBot;
    public float speed;
    public GameObject prefab;
    ObstacleController[] boxesScript;

    float bEvenStart;
    float bEvenEnd;
    float bOddStart;
    float bOddEnd;

    void Awake () {
        createBoxes();
        computeYPos();
        boxesScript = GetComponentsInChildren<ObstacleController>(true);

        for(int i = 0; i < boxesScript.Length; i++)
        {
            // Box i sits at x = i × separator; even boxes start at the top and odd ones at the
            // bottom.
            boxesScript[i].startPosition = new Vector3(i * separator, (i % 2 == 0) ? bEvenStart : bOddStart, 0);
            boxesScript[i].endPosition = new Vector3(i * separator, (i % 2 == 0) ? bEvenEnd : bOddEnd, 0);
            boxesScript[i].speed = speed;
        }
    }

    void createBoxes()
    {
        for (int i = 0; i < numberOfCubes; i++)
        {
            GameObject go = Instantiate(prefab, transform);
            go.transform.localPosition = new Vector3(i * separator, 0, 0);
        }
    }

    void computeYPos()
    {
        float height = prefab.transform.localScale.y / 2;
        // Both ends keep the box edges inside yTop..yBot; e.g. yTop 10, yBot 0 and y scale 2 give
        // even boxes 9→1 and odd boxes 1→9.
        bEvenStart = yTop - height;
        bEvenEnd = yBot + height;
        bOddStart = bEvenEnd;
        bOddEnd = bEvenStart;
    }
}
