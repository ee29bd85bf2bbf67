// The device's stand-in: loads "mainScene" and plays it from typed lines until input ends or the
// game quits. See README.md for the commands.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("mainScene");
        // Screen is fixed at 800 by 600 pixels, so the pointer starts at (400, 300), the screen's
        // centre.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        string line;
        // Application.hasQuit is checked before each read, so no line is read once a frame has
        // quit the game.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // Parses word i in the invariant culture, so decimals take a point on any locale. A
            // missing word or a non-number throws, and nothing here catches it.
            float At(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            switch (words[0])
            {
                case "mouse":
                    Input.mousePosition = new Vector3(At(1), At(2), 0);
                    break;
                case "key":
                    // Key names match case-insensitively, so "escape" gives KeyCode.Escape.
                    Input.down.Add(Enum.Parse<KeyCode>(words[1], true));
                    break;
                case "click":
                    Input.down.Add(KeyCode.Mouse0);
                    break;
                case "walk":
                    // Only the boss scene gives the camera a parent. In mainScene, rig is null and
                    // walk does nothing.
                    Transform rig = Camera.main?.transform.parent;
                    rig?.position = new Vector3(At(1), rig.position.y, At(2));
                    break;
                case "aim":
                    Transform camera = Camera.main?.transform;
                    camera?.rotation = Quaternion.LookRotation(new Vector3(At(1), At(2), At(3)) - camera.position);
                    break;
                case "step":
                    // At(1) is parsed on each pass. "step 3" runs three frames, or fewer if one of
                    // them quits, then prints the scene name and everything the last frame's OnGUI
                    // recorded.
                    for (int i = 0; i < At(1) && !Application.hasQuit; i++)
                        Engine.Step();
                    Console.WriteLine("[" + SceneManager.GetActiveScene().name + "] " + string.Join(" | ", GUI.shown).Replace("\n", " / "));
                    break;
                case "look":
                    foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
                        Console.WriteLine("  " + t.gameObject.name + " [" + t.gameObject.tag + "] " + t.position);
                    break;
                default:
                    Console.WriteLine("? mouse X Y | key K | click | walk X Z | aim X Y Z | step N | look");
                    break;
            }
        }
    }
}
