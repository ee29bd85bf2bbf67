/*
 * Tests the side-scrolling main scene, each test starting from a clean Play.Load. They cover
 * Marco's steering and tilt, the camera's speed-up and height clamp, the scenery that follows the
 * camera, building recycling, obstacle spawning and motion, the score, and the changes to the
 * gameOver and boss-fight scenes. Scenery tests call Play.Fly, which removes Marco's collider and
 * keeps the cursor ahead of him so collisions cannot end the run. Expected values are derived from
 * deltaTime and frame counts, so most checks hold only for the exact number of frames stepped.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RunStageTests
{
    [Fact]
    public void MarcoSteersTowardTheCursorWithinTheSpeedCapAndStopsNearIt()
    {
        Play.Load("mainScene");
        Transform marco = Play.Find<MarcoController>().transform;
        // The cap is the scroll speed plus 4; with a distant cursor, Marco covers the full cap
        // each frame.
        float cap = Play.Find<CameraController>().scrollingSpeed + 4;
        Input.mousePosition = new Vector3(700, 450, 0);
        Vector3 before = marco.position;
        Play.Steps(1);

        Vector3 moved = marco.position - before;
        Assert.Equal(cap * Time.deltaTime, Vector3.Distance(marco.position, before), 3);
        // A cursor up and to the right of the centre moves Marco up and right, while z stays 0.
        Assert.True(moved.x > 0 && moved.y > 0 && marco.position.z == 0);

        // Within half its width of the cursor, it stays put.
        before = marco.position;
        Input.mousePosition = Camera.main.WorldToScreenPoint(before) + new Vector3(10, 0, 0);
        Play.Steps(1);
        Assert.Equal(before, marco.position);
    }

    [Fact]
    public void TiltFollowsItsRotationRules()
    {
        Play.Load("mainScene");
        var marco = Play.Find<MarcoController>();
        Play.Steps(1);
        // After Load the cursor is at the screen centre, so the first frame leaves the tilt at 0.
        Assert.Equal(0, marco.transform.eulerAngles.z, 3);

        // Below restingAngle it turns at twice rotationSpeed, cursor near or far.
        marco.restingAngle = 10;
        Play.Steps(1);
        // Starting from 0, one frame at 80 degrees a second gives 80 * deltaTime.
        Assert.Equal(80 * Time.deltaTime, marco.transform.eulerAngles.z, 2);

        // At or past maxRotationThreshold with the cursor far ahead, it turns back at rotationSpeed.
        marco.restingAngle = 0;
        marco.maxRotationThreshold = 0;
        Input.mousePosition = new Vector3(750, 300, 0);
        Play.Steps(1);
        // Turning back by 40 * deltaTime from 80 * deltaTime leaves 40 * deltaTime; a cursor at
        // (750, 300) is far ahead of Marco.
        Assert.Equal(40 * Time.deltaTime, marco.transform.eulerAngles.z, 2);

        // Turning up to a positive restingAngle, it stops there.
        marco.restingAngle = 10;
        marco.maxRotationThreshold = 30;
        Play.Steps(20);
        // Because the stop is checked once per frame, the tilt may overshoot 10 by up to one
        // frame's turn of 80 * deltaTime.
        Assert.InRange(marco.transform.eulerAngles.z, 10, 10 + 80 * Time.deltaTime);
    }

    [Fact]
    public void CameraScrollsFasterFollowsMarcosHeightWithinItsLocksAndTheSceneryKeepsUp()
    {
        Play.Load("mainScene");
        MarcoController marco = Play.Fly();
        var scrolling = Play.Find<CameraController>();
        Transform camera = scrolling.transform;
        float speed = scrolling.scrollingSpeed, x = camera.position.x;
        Play.Steps(50);
        // The speed grows every frame, so 50 frames cover more ground than 50 frames at the
        // starting speed would.
        Assert.True(camera.position.x - x > speed * 50 * Time.deltaTime);
        // The speed is multiplied by 1.001 each frame, so after 50 frames it is speed * 1.001^50,
        // about 1.051 times the start.
        Assert.Equal(speed * Mathf.Pow(1.001f, 50), scrolling.scrollingSpeed, 3);

        foreach (float y in new[] { 12f, 7f, 2f })
        {
            // Marco is placed at the camera's x, so only his height varies.
            marco.transform.position = new Vector3(camera.position.x, y, 0);
            Play.Steps(1);
            // The camera's height is Marco's clamped to [5, 10]: 12 gives 10, 7 gives 7 and 2
            // gives 5.
            Assert.Equal(Mathf.Max(Mathf.Min(marco.transform.position.y, 10), 5), camera.position.y);
        }

        var background = Play.Find<BackgroundScroll>();
        Material texture = background.GetComponent<Renderer>().material;
        float offset = texture.mainTextureOffset.x;
        background.speed = 0.3f;
        Play.Steps(4);
        // 0.3 a frame over 4 frames adds 1.2, and the expected value is 1 less, so the offset
        // wrapped back by 1 exactly once.
        Assert.Equal(offset + 0.3f * 4 - 1, texture.mainTextureOffset.x, 3);
        float lag = scrolling.scrollingSpeed * Time.deltaTime;
        // The background, light and walls may trail the camera's x by one frame of scrolling,
        // scrollingSpeed * deltaTime.
        Assert.Equal(camera.position.x, background.transform.position.x, lag);
        Assert.Equal(20, background.transform.position.z);
        Assert.Equal(camera.position.x, Play.Find<LightController>().transform.position.x, lag);
        Assert.Equal(camera.position.y + 10, Play.Find<LightController>().transform.position.y);
        Assert.All(Object.FindObjectsOfType<WallController>(), wall => Assert.Equal(camera.position.x, wall.transform.position.x, lag));
    }

    [Fact]
    public void BuildingsAreRecycledAheadOnceTheCameraPassesTheWatchedOne()
    {
        Play.Load("mainScene");
        Play.Fly();
        float[] Shown() => GameObject.FindGameObjectsWithTag("Building").Select(b => b.transform.position.x).OrderBy(x => x).ToArray();
        // Six buildings start 8 units apart, from -9 to 31.
        Assert.Equal(new[] { -9f, -1, 7, 15, 23, 31 }, Shown());

        Transform camera = Camera.main.transform;
        camera.position = new Vector3(15, 5, -10);
        Play.Find<MarcoController>().transform.position = new Vector3(15, 5, 0);
        Play.Steps(1);
        // With the camera at 15, the leftmost building at -9 moves to 39, 8 units past the
        // rightmost.
        Assert.Equal(new[] { -1f, 7, 15, 23, 31, 39 }, Shown());

        // With as many buildings shown as there are, the last one is picked too and the fill ends.
        var build = Engine.scenes["mainScene"];
        // Wraps the scene builder so that nbBuilding is set to 8 as soon as the scene is built.
        Engine.scenes["mainScene"] = () => { build(); Play.Find<CameraController>().nbBuilding = 8; };
        SceneManager.LoadScene("mainScene");
        // Stepping on a worker thread with a 5-second wait turns an endless fill loop into a
        // failed assertion instead of a hung test run.
        Assert.True(Task.Run(Engine.Step).Wait(5000));
        Assert.Equal(8, Shown().Length);
    }

    [Fact]
    public void ObstaclesSpawnAheadUpToTheDensityAndLeaveBehindTheLeftEdge()
    {
        Play.Load("mainScene");
        MarcoController marco = Play.Fly();
        var generation = Play.Find<ObstacleGeneration>();
        Play.Steps(5);
        float[] Spawned() => generation.transform.GetComponentsInChildren<Transform>(true)
            .Where(t => t.parent == generation.transform).Select(t => t.position.x).ToArray();
        float[] xs = Spawned();
        Assert.Equal(5, xs.Length);
        for (int i = 0; i < xs.Length; i++)
        {
            float gap = xs[i] - (i == 0 ? 0 : xs[i - 1]);
            // Each obstacle lies 12.5 to 37.5 units past the previous one; the first is measured
            // from x 0.
            Assert.InRange(gap, 12.5f, 37.5f);
        }

        // Moving the camera and Marco 20 units past the first obstacle leaves it behind the left
        // edge.
        Camera.main.transform.position = new Vector3(xs[0] + 20, 5, -10);
        marco.transform.position = new Vector3(xs[0] + 20, 5, 0);
        Play.Steps(1);
        // One frame removes only the first obstacle and keeps the rest in order; the next frame
        // refills to 5 with a new one beyond the old last.
        Assert.Equal(xs.Skip(1), Spawned());
        Play.Steps(1);
        Assert.Equal(5, Spawned().Length);
        Assert.True(Spawned()[4] > xs[4]);
    }

    static ObstacleController[] Spawn(int prefab)
    {
        var generation = Play.Find<ObstacleGeneration>();
        // Places a copy of the prefab at (100, 0, 0) under the generator and returns every
        // ObstacleController in it, inactive ones too.
        GameObject obstacle = Object.Instantiate(generation.prefabs[prefab], new Vector3(100, 0, 0), Quaternion.identity, generation.transform);
        return obstacle.transform.GetComponentsInChildren<ObstacleController>(true);
    }

    [Fact]
    public void MovingObstaclesGoBackAndForth()
    {
        Play.Load("mainScene");
        Play.Fly();
        ObstacleController box = Spawn(0)[0];
        ObstacleController[] crusher = Spawn(1), row = Spawn(2);
        Transform ring = Object.Instantiate(Play.Find<ObstacleGeneration>().prefabs[3], new Vector3(100, 0, 0), Quaternion.identity).transform;

        // Index 0 is the ring's own transform, so index 1 is the first transform below it.
        Transform cube = ring.GetComponentsInChildren<Transform>(true)[1];
        Vector3 cubeStart = cube.position;
        float highest = 0, narrowest = 99, rowStart = row[1].transform.localPosition.y;
        for (int frame = 0; frame < 150; frame++)
        {
            Play.Steps(1);
            highest = Mathf.Max(highest, box.transform.localPosition.y);
            // The distance between the two crusher halves' centres, less 2.
            float gap = crusher[0].transform.position.y - crusher[1].transform.position.y - 2;
            narrowest = Mathf.Min(narrowest, gap);
            // Neighbours in the up-downs row move in opposite directions.
            Assert.True((row[0].transform.localPosition.y - 14) * (row[1].transform.localPosition.y - rowStart) <= 0);
        }
        // Over 150 frames the box peaks at a local y of about 12 and has come back below 11 by the
        // end.
        Assert.InRange(highest, 11.9f, 12.1f);
        Assert.True(box.transform.localPosition.y < 12 - 1);
        // The crusher closes to a gap of about 1 and has reopened past 5 by the end.
        Assert.InRange(narrowest, 0.9f, 1.1f);
        Assert.True(crusher[0].transform.position.y - crusher[1].transform.position.y - 2 > 5);

        // The ring's boxes orbit its centre at its radius: half a turn at 60 degrees a second.
        Assert.Equal(8, Vector3.Distance(cube.position, cubeStart), 1);
        // Half a turn puts the cube opposite its start, so it ends twice the radius of 4, that is
        // 8, from where it began.
        Assert.Equal(4, Vector3.Distance(cube.position, ring.position), 1);
    }

    [Fact]
    public void CrusherAndUpDownsPathsFollowTheirBounds()
    {
        Play.Load("mainScene");
        var crusherPrefab = Play.Find<ObstacleGeneration>().prefabs[1].GetComponent<CrusherController>();
        // This is set on the prefab, so the copy spawned next takes yTop 10.
        crusherPrefab.yTop = 10;
        ObstacleController[] crusher = Spawn(1);
        // With yTop 10, the top half runs from 9 to 6.5 and the bottom half from 1 to 3.5.
        Assert.Equal(new[] { 9f, 6.5f, 1, 3.5f }, new[] { crusher[0].startPosition.y, crusher[0].endPosition.y,
            crusher[1].startPosition.y, crusher[1].endPosition.y });

        ObstacleController[] row = Spawn(2);
        for (int i = 0; i < row.Length; i++)
        {
            // Although the row is spawned at x 100, the expected x is 3i, so these positions are
            // relative to the row; even ones run from 14 to 1 and odd ones from 1 to 14.
            Assert.Equal(new Vector3(i * 3, i % 2 == 0 ? 14 : 1, 0), row[i].startPosition);
            Assert.Equal(new Vector3(i * 3, i % 2 == 0 ? 1 : 14, 0), row[i].endPosition);
        }
    }

    [Fact]
    public void ScoreIsTheFurthestXReachedAndNeverGoesDown()
    {
        Play.Load("mainScene");
        Transform marco = Play.Fly().transform;
        Play.Steps(60);
        // The score is Marco's x truncated to an int.
        int furthest = (int)marco.position.x;
        Assert.True(furthest > 2);
        Assert.Contains("Score : " + furthest, GUI.shown);

        // Stepping 2 units back leaves both the int score and ScoreController's string unchanged.
        marco.position = new Vector3(marco.position.x - 2, 5, 0);
        Play.Steps(1);
        Assert.Equal(furthest, Play.Find<MarcoController>().score);
        Assert.Equal(furthest.ToString(), Play.Find<ScoreController>().score);
    }

    [Fact]
    public void TouchingAnObstacleOrFallingBehindTheLeftEdgeLoadsGameOver()
    {
        // Marco is put at each end condition and the cursor set on him there, so he does not steer
        // away before the check.
        foreach (Vector3 death in new[] { new Vector3(0, -1, 0), new Vector3(-14, 5, 0) })
        {
            Play.Load("mainScene");
            Play.Find<MarcoController>().transform.position = death;
            Input.mousePosition = Camera.main.WorldToScreenPoint(death);
            Play.Steps(2);
            Assert.Equal("gameOver", Play.Scene);
        }
    }

    [Fact]
    public void ReachingWinConditionOrPressingBLoadsTheBossFight()
    {
        Play.Load("mainScene");
        // Flying, Marco passes a winCondition of 3 within 60 frames.
        Play.Fly().winCondition = 3;
        Play.Steps(60);
        Assert.Equal("3DBossFight", Play.Scene);

        Play.Load("mainScene");
        // B skips the run, and the scene changes one frame after the press.
        Play.Press(KeyCode.B);
        Play.Steps(1);
        Assert.Equal("3DBossFight", Play.Scene);
    }
}
