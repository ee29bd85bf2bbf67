/*
 * Each physics step, puts the light at the main camera's position, including its z, raised by
 * yOffset.
 */
using UnityEngine;

public class LightController : MonoBehaviour {
    public float yOffset;
    Camera gameCamera;

    // Use this for initialization
    void Start () {
        gameCamera = Camera.main;	
	}
	
	void FixedUpdate () {
        Vector3 watcher = gameCamera.transform.position;
        watcher.y += yOffset;
        transform.position = watcher;
    }
}
