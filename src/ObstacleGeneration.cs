/*
 * Spawns random prefabs as children in a line along x, starting just past the camera's starting x,
 * with randomly scaled gaps. Each frame it either adds one obstacle while fewer than density
 * exist, or, when full, destroys those whose screen x is below despawnDistance. That frees room
 * for new ones further right.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObstacleGeneration : MonoBehaviour {

    public int density;
    public float separator;
    public float minRNGSeparator;
    public float maxRNGSeparator;
    public GameObject[] prefabs;
    public float despawnDistance;

    Camera gameCamera;
    ArrayList obstacles;
    Vector3 obsLastPosition;
    
    
    // Use this for initialization
    void Start () {
        gameCamera = Camera.main;
        obstacles = new ArrayList();
        obsLastPosition = gameCamera.transform.position;
        obsLastPosition.z = 0;
        obsLastPosition.y = 0;
        incObsLastPosition();
    }
	
	// Update is called once per frame
	void Update () {
        if(obstacles.Count < density)
        {
            createObstacle();
        }
        else
        {
            checkOutOfView();
        }
	}

    void checkOutOfView()
    {
        // Iterates a copy so removing from the list inside the loop is allowed.
        foreach(GameObject obstacle in obstacles.ToArray())
        {
            Vector3 viewPos = gameCamera.WorldToScreenPoint(obstacle.transform.position);
            // despawnDistance is in screen pixels, not world units.
            if (viewPos.x < despawnDistance)
            {
                obstacles.Remove(obstacle);
                Destroy(obstacle);
            }
        }
    }

    void createObstacle()
    {
        int index = Random.Range(0, prefabs.Length);
        obstacles.Add(Instantiate(prefabs[index], obsLastPosition, Quaternion.identity, transform));
        incObsLastPosition();
    }

    void incObsLastPosition()
    {
        // The bounds are percentages: min 50 and max 150 with separator 10 give a gap of 5 to 15
        // units.
        float rnd = Random.Range(minRNGSeparator/100f, maxRNGSeparator/100f);
        obsLastPosition.x += separator * rnd;
    }
}
