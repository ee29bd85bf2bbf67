using UnityEngine;

/// <summary>
/// Coloured target on the boss; a paintball of the same colour destroys both objects and takes one
/// health from the boss.
/// </summary>
public class _3DTargetController : MonoBehaviour
{
    /*
     * character that signifies the color of the target
     * r for red, g for green, and b for blue
     * the first character of its correct bullet
     */
    public char color;

    // pbc tag to compare with collision
    public string pbTag;

    // frequency of blinking on and off
    public float frequency;
    /// <summary>
    /// Lifetime in frames, not seconds; the target is destroyed once frameCount exceeds it.
    /// </summary>
    public int lifetime;

    // boss script that controls this target
    private _3DPolloController pollo;

    // renderer component of target
    private Renderer rend;
    private Light light;

    // colors of ball depending on whether its red, green, or blue
    private Color baseColor;

    // frame counter
    private int frameCount;

    // save colors red, green, and blue to pick a random one
    private char[] colors = new char[] { 'b', 'g', 'r' };

    // blink color of the target
    private Color blink = Color.white;

    private void Awake()
    {
        // Needs an object tagged "Pollo" with a _3DPolloController present at spawn time.
        pollo = GameObject.FindGameObjectWithTag("Pollo").
                    GetComponent<_3DPolloController>();
        rend = GetComponent<Renderer>();
        light = GetComponent<Light>();
        frameCount = 0;
        // The colour is chosen in Awake, during Instantiate, so it is set before any collision can
        // be checked.
        initColor();
    }

    void initColor()
    {
        // Random.Range with ints excludes the upper bound, so indices are 0 to 2 and all three
        // colours are equally likely.
        color = colors[Random.Range(0, colors.Length)];
        rend.material.shader = Shader.Find("Standard");
        // set color to specified color
        if (color == 'b')
        {
            baseColor = Color.blue;
        }
        else if (color == 'g')
        {
            baseColor = Color.green;
        }
        else
        {
            baseColor = Color.red;
        }
        rend.material.SetColor("_Color", baseColor);
    }

    // Update is called once per frame
    void Update()
    {
        frameCount++;
        if (frameCount > lifetime)
        {
            // Destroy takes effect at the end of the frame, so the light below is still updated
            // this frame.
            Destroy(gameObject);
        }
        // smooth pulsating animation with the lighting set to point
        float t = Mathf.PingPong(Time.time, frequency) / frequency;
        light.color = Color.Lerp(baseColor, blink, t);
    }

    void OnTriggerEnter(Collider other)
    {
        // if pbc collides with target, try to kill target
        if (other.gameObject.CompareTag(pbTag))
        {
            // Requires every object with pbTag to carry a _3DPaintballController, and compares its
            // colour char with this target's.
            if (other.gameObject.GetComponent<_3DPaintballController>().color == color)
            {
                pollo.hit();
                Destroy(other.gameObject);
                Destroy(gameObject);
            }
        }
    }
}
