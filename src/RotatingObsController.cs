/*
 * Builds a ring of numberOfCubes prefab children around this object at radius. It raises the
 * object to y 7.5 and spins the ring about its z axis each physics step at speed degrees per
 * second.
 */
using UnityEngine;
using System.Collections;

public class RotatingObsController : MonoBehaviour {

    public float radius;
    public int numberOfCubes;
    public float speed;
    public GameObject prefab;
    ArrayList boxes;
    
	// Use this for initialization
	void Awake () {
        boxes = new ArrayList();
        Vector3 pos = transform.position;
        pos.y = 7.5f;
        transform.position = pos; 
        createBoxes();

    }

    void createBoxes()
    {
        for (int i = 0; i < numberOfCubes; i++)
        {
            GameObject cube = Instantiate(prefab, transform);
            Vector3 cubePos = new Vector3(radius, 0, 0);
            // The angle step uses integer division: seven cubes get 51 degrees each, leaving 54
            // degrees between the last and first.
            cubePos = Quaternion.Euler(0, 0, i * (360 / numberOfCubes)) * cubePos;
            cube.transform.localPosition = cubePos;
            cube.transform.localScale = new Vector3(2, 2, 2);
            boxes.Add(cube);
        }    
    }
    

	void FixedUpdate () {
        foreach (GameObject box in boxes)
        {
            rotate(box);
        }
    }

    void rotate(GameObject box)
    {
        Vector3 rotPos = transform.position;
        box.transform.RotateAround(rotPos, Vector3.forward, speed * Time.deltaTime);
        // Pulls each cube toward the exact radius by at most 0.5 units per second.
        Vector3 position = (box.transform.position - rotPos).normalized * radius + rotPos;
        box.transform.position = Vector3.MoveTowards(box.transform.position, position, 0.5f * Time.deltaTime);
    }
}
