using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in holds one world in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the example does: the example's scenes, typed input, whole frames.
static class Play
{
    public static string Scene => SceneManager.GetActiveScene().name;

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    // Starts a scene with nothing left over from an earlier test and the cursor on the screen's
    // centre.
    public static void Load(string scene)
    {
        Scenes.Register();
        foreach (Transform leftOver in Object.FindObjectsOfType<Transform>())
            Object.Destroy(leftOver.gameObject);
        Application.hasQuit = false;
        Input.mousePosition = new Vector3(400, 300, 0);
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    public static void Steps(int frames)
    {
        for (int i = 0; i < frames; i++)
            Engine.Step();
    }

    public static void Press(KeyCode key)
    {
        Input.down.Add(key);
        Engine.Step();
    }

    // Keeps Marco flying with the camera, through anything, for tests of the scenery.
    public static MarcoController Fly()
    {
        var marco = Find<MarcoController>();
        Object.Destroy(marco.GetComponent<Collider>());
        Input.mousePosition = new Vector3(500, 300, 0);
        return marco;
    }

    // Runs for a second toward the cursor, then presses B for the boss fight, with the boss put in
    // the given animator state.
    public static _3DPolloController Fight(string bossState = "Idle")
    {
        Load("mainScene");
        Input.mousePosition = new Vector3(600, 300, 0);
        Steps(60);
        Press(KeyCode.B);
        Steps(1);
        var boss = Find<_3DPolloController>();
        boss.GetComponent<Animator>().state = bossState;
        return boss;
    }

    // Aims so that the paintball, which leaves ten units behind Marco, flies through the point,
    // and clicks.
    public static void Shoot(Vector3 point)
    {
        Transform marco = Find<_3DMarcoController>().transform;
        Camera.main.transform.rotation = Quaternion.LookRotation(point - (marco.position - marco.forward * 10));
        Press(KeyCode.Mouse0);
    }
}
