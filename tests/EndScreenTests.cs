using UnityEngine;
using Xunit;

public class EndScreenTests
{
    const string Choices = "\n\nPress r to retry!\nPress esc to exit.";

    // r starts a fresh run; escape, asked for on the same screen, quits.
    static void RetryAndQuit()
    {
        Play.Press(KeyCode.Escape);
        Assert.True(Application.hasQuit);
        Play.Press(KeyCode.R);
        Play.Steps(1);
        Assert.Equal("mainScene", Play.Scene);
        Assert.Equal(0, Play.Find<MarcoController>().score);
        Assert.Contains("Score : 0", GUI.shown);
    }

    [Fact]
    public void GameOverShowsTheCarriedScoreThenRetriesOrQuits()
    {
        Play.Load("mainScene");
        Input.mousePosition = new Vector3(600, 300, 0);
        Play.Steps(60);
        var marco = Play.Find<MarcoController>();
        int score = marco.score;
        marco.transform.position = new Vector3(marco.transform.position.x - 1, -1, 0);
        Play.Steps(2);
        Assert.Equal(new[] { "GAME OVER\nScore : " + score + Choices }, GUI.shown);
        RetryAndQuit();
    }

    [Fact]
    public void WinShowsTheCarriedScoreAfterTheBossFallsThenRetriesOrQuits()
    {
        _3DPolloController boss = Play.Fight();
        string score = Play.Find<ScoreController>().score;
        Assert.NotEqual("0", score);
        boss.health = 1;
        boss.targetDensity = 1;
        Play.Steps(150);
        var target = Play.Find<_3DTargetController>();
        Play.Find<_3DMarcoController>().currentColor = target.color;
        Play.Shoot(target.transform.position);
        // The ball flies 2 units a frame, a target on the boss's far side is 80 units away, and the
        // win screen loads only in the frames after the hit.
        Play.Steps(45);
        Assert.Equal("win", Play.Scene);
        Assert.Equal(new[] { "You Win!\nScore : " + score + Choices }, GUI.shown);
        RetryAndQuit();
    }
}
