using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Survives scene loads so the score can be read by the win screen.
/// </summary>
public class ScoreController : MonoBehaviour
{
    // player object
    public GameObject player;
    public string display;

    public string score;

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        // Outside "mainScene" the last score is kept and not updated, so the win screen shows the
        // final value.
        if (SceneManager.GetActiveScene().name == "mainScene")
        {
            score = player.GetComponent<MarcoController>().score.ToString();
        }
    }

    // show score on screen
    void OnGUI()
    {
        if (SceneManager.GetActiveScene().name == "mainScene")
        {
            GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
            labelStyle.normal.textColor = Color.black;
            labelStyle.fontSize = 25;

            // display on top left of screen
            GUI.Label(new Rect(0, 0, 150, 50), display + score, labelStyle);
        }
    }
}
