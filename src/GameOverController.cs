/*
 * Shows the game-over screen with the score string read from a ScoreController in the scene.
 * Pressing r reloads the main scene and escape quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverController : MonoBehaviour {
    string score;

    // Use this for initialization
    void Start ()
    {
        ScoreController tmp = UnityEngine.Object.FindObjectOfType<ScoreController>();
        score = tmp.score;
        // This destroys only the ScoreController component, after its score has been copied.
        Destroy(tmp);
    }
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKey("r"))
        {
            SceneManager.LoadScene("mainScene");
        }
        else if (Input.GetKey("escape"))
        {
            Application.Quit();
        }
	}

    
    void OnGUI()
    {
        GUIStyle gameOverStyle = new GUIStyle(GUI.skin.label);
        gameOverStyle.normal.textColor = Color.white;
        gameOverStyle.fontSize = 80;
        string gameOverText = "GAME OVER\nScore : " + score + "\n\nPress r to retry!\nPress esc to exit.";

        // The origin is 240 pixels left of and above the screen centre. The rect is screen-sized
        // so the multi-line text fits.
        GUI.Label(new Rect(Screen.width / 2 - 240, Screen.height / 2 - 240, Screen.width, Screen.height),
        gameOverText, gameOverStyle);
    }
}
