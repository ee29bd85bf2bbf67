// The host's part of the scenes: builds each of the game's four scenes in code, with the objects,
// tags, prefabs and inspector values that the scripts in src/ expect.
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Register must run before the first LoadScene, which throws for a name missing from
    /// Engine.scenes. Each builder runs later, inside Engine.Load at the start of a frame.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["mainScene"] = MainScene;
        Engine.scenes["gameOver"] = () => new GameObject("Game Over").AddComponent<GameOverController>();
        Engine.scenes["win"] = () => new GameObject("Win").AddComponent<WinController>();
        Engine.scenes["3DBossFight"] = BossFight;
    }

    /// <summary>
    /// The parent is set before the local values, so position and scale are relative to it. With no
    /// parent they are world values. Tags are matched as exact strings.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Vector3 scale, string tag = "Untagged", Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = position;
        go.transform.localScale = scale;
        return go;
    }

    /// <summary>
    /// This is a 2 by 2 by 1 obstacle, y units above its parent's origin. The overlap test needs
    /// the gap to be under half the summed sizes, so two such boxes exactly 2 units apart
    /// vertically do not touch.
    /// </summary>
    static GameObject Box(string name, Transform parent, float y)
    {
        GameObject box = Make(name, new Vector3(0, y, 0), new Vector3(2, 2, 1), "isObstacle", parent);
        box.AddComponent<Collider>();
        return box;
    }

    // A prefab that glows in its colour: the boss's targets and the pick-ups.
    static GameObject Lit(string name, string tag)
    {
        GameObject go = Make(name, Vector3.zero, new Vector3(3, 3, 3), tag);
        go.AddComponent<Renderer>();
        go.AddComponent<Light>();
        go.AddComponent<Collider>();
        return go;
    }

    static void MainScene()
    {
        var one = new Vector3(1, 1, 1);
        // Marco starts 5 units up, between the Floor at y -1 and the Ceiling at y 16.
        GameObject marco = Make("Marco", new Vector3(0, 5, 0), one);
        marco.AddComponent<Collider>();
        var steering = marco.AddComponent<MarcoController>();
        steering.winCondition = 300;
        steering.movementSpeedThreshold = 4;
        steering.rotationDistanceThreshold = 3;
        steering.maxRotationThreshold = 30;
        steering.restingAngle = 0;
        steering.rotationSpeed = 40;

        // Camera.main looks for the MainCamera tag. A size of 10 spreads the 600-pixel height over
        // 20 units, or 30 pixels per unit. A mouse at pixel y 450 is (450 - 300) / 30 = 5 units
        // above the camera, at world y 10.
        GameObject camera = Make("Main Camera", new Vector3(0, 5, -10), one, "MainCamera");
        camera.AddComponent<Camera>().orthographicSize = 10;
        var scrolling = camera.AddComponent<CameraController>();
        scrolling.speed = 5;
        scrolling.difficulty = 1.001f;
        scrolling.botLock = 5;
        scrolling.topLock = 10;
        scrolling.nbBuilding = 6;
        scrolling.spaceBtwBuilding = 8;
        scrolling.scrollingSpeed = 3;
        scrolling.player = marco;

        var score = new GameObject("Score").AddComponent<ScoreController>();
        score.display = "Score : ";
        score.player = marco;

        // The background sits at z 20, behind the play area at z 0, and has no collider.
        GameObject background = Make("Background", new Vector3(0, 5, 20), new Vector3(60, 30, 1));
        background.AddComponent<Renderer>();
        var backgroundScroll = background.AddComponent<BackgroundScroll>();
        backgroundScroll.speed = 0.002f;
        backgroundScroll.depth = 20;

        GameObject light = Make("Light", new Vector3(0, 15, -10), one);
        light.AddComponent<Light>();
        light.AddComponent<LightController>().yOffset = 10;

        // y -1 gives the 40-unit-wide Floor and y 16 the Ceiling. Their 1-unit thickness leaves
        // open space from y -0.5 to 15.5.
        foreach (float y in new[] { -1f, 16f })
        {
            GameObject wall = Make(y < 0 ? "Floor" : "Ceiling", new Vector3(0, y, 0), new Vector3(40, 1, 1), "isObstacle");
            wall.AddComponent<Collider>();
            wall.AddComponent<WallController>();
        }
        // The eight buildings all start at (0, 3, 10) and have no collider, so the overlap test
        // never sees them.
        for (int i = 0; i < 8; i++)
            Make("Building " + i, new Vector3(0, 3, 10), new Vector3(4, 8, 1), "Building");

        // This is an empty parent with one child box. Engine.Prefab below takes both out of the
        // world, and Instantiate copies the box along with the parent.
        GameObject movingBox = Make("Moving box", Vector3.zero, one);
        // Components added while the scene is built get Awake only after the builder returns, and
        // only if their object is still in the world. Prefab parts like this one are awoken only
        // in their copies.
        var mover = Box("Box", movingBox.transform, 0).AddComponent<ObstacleController>();
        mover.speed = 4.5f;
        mover.startPosition = new Vector3(0, 2, 0);
        mover.endPosition = new Vector3(0, 12, 0);

        // The crusher's two boxes sit at local y 14 and 1. They are 13 units apart, so their
        // colliders never touch in the prefab.
        GameObject crusher = Make("Crusher", Vector3.zero, one);
        var crushing = crusher.AddComponent<CrusherController>();
        crushing.yTop = 15;
        crushing.yBot = 0;
        crushing.speed = 3;
        Box("Top box", crusher.transform, 14).AddComponent<ObstacleController>();
        Box("Bottom box", crusher.transform, 1).AddComponent<ObstacleController>();

        GameObject upDowns = Make("Up-downs", Vector3.zero, one);
        var row = upDowns.AddComponent<UpDownsController>();
        row.numberOfCubes = 4;
        row.separator = 3;
        row.yTop = 15;
        row.yBot = 0;
        row.speed = 4;
        // This box is made with no parent, so y 0 is a world value. It is then handed to the row
        // as its prefab.
        GameObject rowBox = Box("Box", null, 0);
        rowBox.AddComponent<ObstacleController>();
        row.prefab = Engine.Prefab(rowBox);

        GameObject ring = Make("Ring", Vector3.zero, one);
        var rotating = ring.AddComponent<RotatingObsController>();
        rotating.radius = 4;
        rotating.numberOfCubes = 4;
        rotating.speed = 60;
        // The ring's box becomes a prefab with no controller of its own, unlike the row's box.
        rotating.prefab = Engine.Prefab(Box("Box", null, 0));

        var generation = new GameObject("Obstacles").AddComponent<ObstacleGeneration>();
        generation.density = 5;
        generation.separator = 25;
        generation.minRNGSeparator = 50;
        generation.maxRNGSeparator = 150;
        generation.despawnDistance = -150;
        // The four obstacles leave the world here, children included, after their fields are set.
        // Copy clones each component member by member, so the copies keep these values.
        generation.prefabs = new[] { Engine.Prefab(movingBox), Engine.Prefab(crusher), Engine.Prefab(upDowns), Engine.Prefab(ring) };
    }

    static void BossFight()
    {
        var one = new Vector3(1, 1, 1);
        // The rig carries the camera and Marco as children, so moving it, as walk does, moves
        // both. In world space the camera is at (0, 3, -60) and Marco at (0, 2, -60).
        GameObject rig = Make("Player", new Vector3(0, 0, -60), one);
        Make("Main Camera", new Vector3(0, 3, 0), one, "MainCamera", rig.transform).AddComponent<Camera>();
        GameObject marco = Make("Marco", new Vector3(0, 2, 0), new Vector3(1, 2, 1), "Untagged", rig.transform);
        marco.AddComponent<Collider>();
        var fighter = marco.AddComponent<_3DMarcoController>();
        fighter.health = 5;
        fighter.pickUpFrequency = 100;
        fighter.pickUpDensity = 5;
        fighter.currentColor = 'r';
        // Drawing this crosshair adds "texture 32x32 at" and its rectangle to GUI.shown.
        fighter.crosshair = new Texture2D(32, 32);
        fighter.sightOffset = 20;

        GameObject paintball = Make("Paintball", Vector3.zero, one, "Paintball");
        paintball.AddComponent<Renderer>();
        paintball.AddComponent<Collider>();
        var ball = paintball.AddComponent<_3DPaintballController>();
        ball.speed = 100;
        ball.lifetime = 100;
        fighter.ammo = Engine.Prefab(paintball);

        // The pick-up and the target share the same lit shape. They differ in tag: "Pick Up" here,
        // Untagged for the target.
        GameObject pickUp = Lit("Pick Up", "Pick Up");
        var colour = pickUp.AddComponent<_3DPickUpController>();
        colour.frequency = 0.5f;
        colour.lifetime = 1500;
        fighter.pickUps = Engine.Prefab(pickUp);

        GameObject pollo = Make("Pollo", Vector3.zero, one, "Pollo");
        // The animator reports Attack1 for as long as nothing changes its state field.
        pollo.AddComponent<Animator>().state = "Attack1";
        var boss = pollo.AddComponent<_3DPolloController>();
        boss.health = 5;
        boss.targetFrequency = 50;
        boss.targetDensity = 4;
        boss.radius = 10;
        boss.yOffset = 5;
        boss.atkFrequency = 150;
        boss.rotationSpeed = 3;
        boss.player = marco;

        GameObject target = Lit("Target", "Untagged");
        var aim = target.AddComponent<_3DTargetController>();
        aim.pbTag = "Paintball";
        aim.frequency = 0.5f;
        aim.lifetime = 1500;
        boss.target = Engine.Prefab(target);

        GameObject attack = Make("Boss attack", Vector3.zero, new Vector3(2, 2, 2), "PolloAttacks");
        attack.AddComponent<Collider>();
        var homing = attack.AddComponent<_3DBossAttackController>();
        homing.speed = 20;
        homing.lifetime = 500;
        boss.BossAttackModel = Engine.Prefab(attack);

        // These are two 10 by 20 by 10 buildings at x -40 and 40. Centred at y 10, they rise from
        // y 0 to 20 at z -30, 30 units along z from the rig's start.
        foreach (float x in new[] { -40f, 40f })
        {
            GameObject building = Make("Building", new Vector3(x, 10, -30), new Vector3(10, 20, 10));
            building.AddComponent<Collider>();
            building.AddComponent<_3DBuildingController>();
        }
    }
}
