/*
 * Shows the win screen: at start it copies the score string from the ScoreController kept alive by
 * DontDestroyOnLoad, then removes that component; each frame, r reloads mainScene and escape
 * quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinController : MonoBehaviour
{
    // total score
    private string score;

    // Start is called before the first frame update
    void Start()
    {
        ScoreController sc = GameObject.FindObjectOfType<ScoreController>();
        score = sc.score;
        // The score is copied on the line above first, because only the copy survives this
        // Destroy.
        Destroy(sc);
    }

    // Update is called once per frame
    void Update()
    {
        // r is checked first, so holding both keys retries rather than quits.
        if (Input.GetKey("r"))
        {
            SceneManager.LoadScene("mainScene", LoadSceneMode.Single);
        }
        else if (Input.GetKey("escape"))
        {
            Application.Quit();
        }
    }

    void OnGUI()
    {
        GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
        labelStyle.normal.textColor = Color.white;
        labelStyle.fontSize = 80;
        string display = "You Win!" + "\nScore : " + score + "\n\nPress r to retry!\nPress esc to exit."; 
        // The label's top-left corner sits 240 pixels left of and above the screen centre.
        GUI.Label(new Rect(Screen.width/2 - 240, Screen.height/2 - 240, Screen.width, Screen.height),
                    display, labelStyle);
    }
}
