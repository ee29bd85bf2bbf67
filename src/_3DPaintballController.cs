/*
 * A paintball projectile: init sets its direction and colour letter. It then moves along direction
 * at speed units per second and destroys itself after more than lifetime rendered frames.
 */
using UnityEngine;

public class _3DPaintballController : MonoBehaviour {
    public char color;
    public Vector3 direction;
    public float speed;
    public int lifetime;

    Renderer rend;
    Color baseColor;
    int frameCount;

    public void init(Vector3 dir, char c)
    {
        rend = GetComponent<Renderer>();
        direction = dir;
        color = c;
        initColor();
    }

	// Use this for initialization
	void Start () {

	}
	
	void FixedUpdate () {
        transform.position += direction * speed * Time.deltaTime;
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

    void initColor()
    {
        rend.material.shader = Shader.Find("Standard");
        // 'b' gives blue, 'g' green and any other letter red. The Standard shader is set first so
        // _Color applies.
        if (color == 'b')
            baseColor = Color.blue;
        else if (color == 'g')
            baseColor = Color.green;
        else
            baseColor = Color.red;

        rend.material.SetColor("_Color", baseColor);
    }
}
