/*
 * Scrolls this object's texture sideways every frame and keeps the object on the main camera's x
 * and y at a fixed depth.
 */
using UnityEngine;

public class BackgroundScroll : MonoBehaviour {
	public float speed;
    public float depth;
    Camera gameCamera;
    float pos;

	// Use this for initialization
	void Start () {
        gameCamera = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
        pos += speed;
        // Wraps the offset back by one; e.g. 0.98 plus 0.05 gives 0.03.
        if(pos > 1)
        {
            pos = pos - 1;
        }
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(pos, 0);
    }

    void FixedUpdate()
    {
        Vector3 watcher = gameCamera.transform.position;
        watcher.z = depth;
        transform.position = watcher;
    }
}
