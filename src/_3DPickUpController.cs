using UnityEngine;

/// <summary>
/// Pickup with the same random colour and blinking light as the targets, but with no collision
/// handling here.
/// </summary>
public class _3DPickUpController : MonoBehaviour
{
    /*
     * character that signifies the color of the target
     * r for red, g for green, and b for blue
     * the first character of its correct bullet
     */
    public char color;

    // frequency of blinking on and off
    public float frequency;
    /// <summary>
    /// Lifetime counted in frames, so how long it lasts in seconds depends on the frame rate.
    /// </summary>
    public int lifetime;

    // renderer component of target
    private Renderer rend;
    private Light light;

    // colors of ball depending on whether its red, green, or blue
    private Color baseColor;

    // frame counter
    private int frameCount;

    // save colors red, green, and blue to pick a random one
    private char[] colors = new char[] { 'b', 'g', 'r' };

    // colors of power up ball
    private Color blink = Color.white;

    // Start is called before the first frame update
    void Start()
    {
        frameCount = 0;
        rend = GetComponent<Renderer>();
        light = GetComponent<Light>();
        // Setup runs in Start, so the colour is only fixed after the first frame begins, unlike
        // targets which pick it in Awake.
        initColor();
    }

    void initColor()
    {
        // The upper bound is excluded, so one of the three colours is picked with equal chance.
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
            Destroy(gameObject);
        }
        // smooth pulsating animation with the lighting set to point
        float t = Mathf.PingPong(Time.time, frequency) / frequency;
        // t goes from 0 to 1 and back once every 2 * frequency seconds, moving the light between
        // the base colour and white.
        light.color = Color.Lerp(baseColor, blink, t);
    }
}
