using UnityEngine;

public class WallController : MonoBehaviour
{
    Camera gameCamera;

    // Use this for initialization
    void Start()
    {
        gameCamera = Camera.main;
    }

    /// <summary>
    /// Tracks only the camera's x each physics step; y and z keep their scene values.
    /// </summary>
    void FixedUpdate()
    {
        Vector3 pos = transform.position;
        pos.x = gameCamera.transform.position.x;
        transform.position = pos;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
