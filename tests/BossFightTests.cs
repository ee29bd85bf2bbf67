/*
 * Enters the boss fight through Play.Fight, which runs the main scene for a second and then
 * presses B, and checks it by stepping whole frames and finding objects by type. The tests cover
 * paintballs, colour pick-ups, targets on the boss, the boss's homing attacks and the HUD. Many
 * assertions depend on exact frame counts: a paintball is gone 102 frames after its shot, and
 * later waits are chosen to fall on either side of events like this.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossFightTests
{
    /// <summary>
    /// Looks the _3DMarcoController up afresh on every use, so it always refers to the one in the
    /// current scene.
    /// </summary>
    static _3DMarcoController Marco => Play.Find<_3DMarcoController>();

    /// <summary>
    /// Maps 'b' to blue and 'g' to green; any other char, 'r' included, gives red.
    /// </summary>
    static Color Of(char colour) => colour == 'b' ? Color.blue : colour == 'g' ? Color.green : Color.red;

    [Fact]
    public void AClickFiresAPaintballOfTheCurrentColourAlongTheCameraForItsLifetime()
    {
        Play.Fight();
        Marco.currentColor = 'g';
        Transform camera = Camera.main.transform;
        // A pitch of -40 and a yaw of 20 tilt camera.forward off every axis, so the one-frame
        // check below tests the whole direction.
        camera.rotation = Quaternion.Euler(-40, 20, 0);
        Play.Press(KeyCode.Mouse0);
        var ball = Play.Find<_3DPaintballController>();
        Assert.Equal('g', ball.color);
        Assert.Equal(Color.green, ball.GetComponent<Renderer>().material.GetColor("_Color"));

        Vector3 from = ball.transform.position;
        Play.Steps(1);
        // The ball travels 100 units a second along the camera's forward axis.
        Assert.Equal(0, Vector3.Distance(ball.transform.position, from + camera.forward * 100 * Time.deltaTime), 3);
        // 102 frames after the shot, the ball no longer exists.
        Play.Steps(101);
        Assert.Null(Play.Find<_3DPaintballController>());
    }

    [Fact]
    public void PickUpsSpawnUpToTheDensityBlinkExpireAndGiveTheirColourWhenTouched()
    {
        Play.Fight();
        Marco.pickUpDensity = 2;
        Marco.pickUps.GetComponent<_3DPickUpController>().lifetime = 250;
        // By frame 100 a pick-up has spawned at height 3, with x and z in [-250, 260).
        Play.Steps(100);
        _3DPickUpController first = Play.Find<_3DPickUpController>();
        Vector3 at = first.transform.position;
        Assert.True(at.y == 3 && at.x >= -250 && at.x < 260 && at.z >= -250 && at.z < 260);
        // By frame 302 the count has reached the density of 2.
        Play.Steps(202);
        Assert.Equal(2, Object.FindObjectsOfType<_3DPickUpController>().Length);

        Light light = first.GetComponent<Light>();
        Color was = light.color;
        // The light's colour changes from one frame to the next, but the channel of the pick-up's
        // own colour stays at 1, for example the red channel for 'r'.
        Play.Steps(1);
        Color now = light.color;
        Assert.NotEqual(was, now);
        Assert.Equal(1, first.color == 'r' ? now.r : first.color == 'g' ? now.g : now.b);
        Play.Steps(50);
        // Fifty frames on, the first pick-up has expired and exactly one other pick-up exists.
        _3DPickUpController second = Assert.Single(Object.FindObjectsOfType<_3DPickUpController>());
        Assert.NotSame(first, second);

        // 'x' is not a pick-up colour, so the later equality can hold only if touching the pick-up
        // sets it.
        Marco.currentColor = 'x';
        // Moving the camera's parent to the pick-up's x and z at height 0 brings about the touch
        // on the next frame.
        Camera.main.transform.parent.position = new Vector3(second.transform.position.x, 0, second.transform.position.z);
        Play.Steps(1);
        Assert.Equal(second.color, Marco.currentColor);
        Assert.Empty(Object.FindObjectsOfType<_3DPickUpController>());
    }

    [Fact]
    public void AMatchingPaintballDestroysATargetAndHurtsTheBossAnotherColourPasses()
    {
        _3DPolloController boss = Play.Fight();
        boss.targetDensity = 1;
        // With a density of 1, a target exists after 150 frames, parented to the boss.
        Play.Steps(150);
        var target = Play.Find<_3DTargetController>();
        Assert.Same(boss.transform, target.transform.parent);
        Assert.Equal(Of(target.color), target.GetComponent<Renderer>().material.GetColor("_Color"));

        // Picks a colour that must differ: 'g' for a red target, 'r' for any other.
        Marco.currentColor = target.color == 'r' ? 'g' : 'r';
        Play.Shoot(target.transform.position);
        Play.Steps(40);
        // Forty frames after the shot the mismatched ball still exists, and the target and the
        // boss's health of 5 are unchanged.
        Assert.NotNull(Play.Find<_3DPaintballController>());
        Assert.Same(target, Play.Find<_3DTargetController>());
        Assert.Equal(5, boss.health);

        // 70 more frames make 110 since the shot, more than the ball lasts, so the next Find sees
        // only the new ball.
        Play.Steps(70);
        Marco.currentColor = target.color;
        Play.Shoot(target.transform.position);
        Play.Steps(40);
        // A matching ball removes itself and the target and takes 1 from the boss's health.
        Assert.Null(Play.Find<_3DPaintballController>());
        Assert.Null(Play.Find<_3DTargetController>());
        Assert.Equal(4, boss.health);
    }

    [Fact]
    public void TargetsSitOnTheBossSurfaceAboveTheGround()
    {
        _3DPolloController boss = Play.Fight();
        boss.targetDensity = 100;
        // Density 100 with frequency 0 lets more than 40 targets appear within 100 frames.
        boss.targetFrequency = 0;
        Play.Steps(100);
        _3DTargetController[] targets = Object.FindObjectsOfType<_3DTargetController>();
        Assert.True(targets.Length > 40);
        Assert.All(targets, t => Assert.True(t.transform.position.y > 0));
        // Every target lies on a sphere of radius 10 about (0, 5, 0).
        Assert.All(targets, t => Assert.Equal(10, Vector3.Distance(t.transform.position, new Vector3(0, 5, 0)), 3));
    }

    [Fact]
    public void TheBossFacesMarcoAndItsHomingAttacksCostHealthUntilGameOver()
    {
        _3DPolloController boss = Play.Fight("Attack1");
        _3DMarcoController marco = Marco;
        // Starting at 2, one hit leaves Marco on 1, and 160 frames later the scene is gameOver.
        marco.health = 2;
        Play.Steps(150);
        var attack = Play.Find<_3DBossAttackController>();
        Vector3 toBoss = boss.transform.position - marco.transform.position;
        toBoss.y = 0;
        // With the height difference zeroed, this checks to two decimals that boss.right points
        // along the level direction from Marco to the boss.
        Assert.Equal(0, Vector3.Distance(boss.transform.right, toBoss.normalized), 2);

        float distance = Vector3.Distance(attack.transform.position, marco.transform.position);
        Play.Steps(10);
        // Within ten frames the attack closes more than 3 units on Marco.
        Assert.True(Vector3.Distance(attack.transform.position, marco.transform.position) < distance - 3);
        Play.Steps(130);
        Assert.Equal(1, marco.health);
        Assert.Null(Play.Find<_3DBossAttackController>());
        Play.Steps(160);
        Assert.Equal("gameOver", Play.Scene);
    }

    [Fact]
    public void AttacksComeOnlyInAttack1AndPaintballsOrBuildingsStopThem()
    {
        _3DPolloController boss = Play.Fight();
        // In the Idle state, 400 frames pass without any attack.
        Play.Steps(400);
        Assert.Null(Play.Find<_3DBossAttackController>());

        boss.GetComponent<Animator>().state = "Attack1";
        Play.Steps(151);
        var attack = Play.Find<_3DBossAttackController>();
        // Speed 0 holds the attack still, so the shot aimed at its position meets it.
        attack.speed = 0;
        Play.Shoot(attack.transform.position);
        Play.Steps(30);
        Assert.Null(Play.Find<_3DBossAttackController>());
        Assert.Null(Play.Find<_3DPaintballController>());

        Play.Steps(125);
        attack = Play.Find<_3DBossAttackController>();
        var building = Play.Find<_3DBuildingController>();
        // Placed midway, the building stands in the attack's path; the attack and the building are
        // both destroyed, and Marco keeps his health of 5.
        building.transform.position = (attack.transform.position + Marco.transform.position) / 2;
        Play.Steps(100);
        Assert.Null(Play.Find<_3DBossAttackController>());
        Assert.DoesNotContain(building, Object.FindObjectsOfType<_3DBuildingController>());
        Assert.Equal(5, Marco.health);
    }

    [Fact]
    public void TheHudShowsHealthColourAndTheCrosshairBelowTheCentre()
    {
        Play.Fight();
        // The crosshair rect is centred on (400, 320), 20 pixels below the screen centre (400,
        // 300) in GUI coordinates, where y grows downward.
        Assert.Equal(new[] { "health : 5", "Current Color : r", "texture 32x32 at (384, 304, 32, 32)" }, GUI.shown);
    }
}
