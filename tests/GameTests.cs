/*
 * Plays scripted sessions through the host's commands, building the real scenes and checking the
 * objects, components and saved values that result. The constructor re-registers the scene
 * builders, clears saved values and resets the time scale, since xUnit makes a new instance for
 * each test. Each test then begins with a scene command, whose load runs at the end of that
 * command's frame. Obj and Get find objects by name among those of the scene loaded last, taking
 * the first match.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game's statics (instances, PlayerPrefs, GameEnded) are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example's scene builders and commands, each test from a fresh save.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        Host.Register();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
    }

    static void Play(params string[] commands)
    {
        foreach (string command in commands)
            Host.Command(command);
    }

    static GameObject Obj(string name) => PlayerLoop.objects.Find(o => o.name == name);
    static T Get<T>(string name) => Obj(name).GetComponent<T>();

    [Fact]
    public void WindIsDrawnOnceAndRemovedWithTheRightButton()
    {
        // The repeated "move 0 5" adds no point because it equals the last one, and the move after
        // "up 0" is not drawn, so the wind holds (-1, 5), (0, 5) and (1, 5).
        Play("scene 3", "move -1 5", "down 0", "move 0 5", "move 0 5", "move 1 5", "up 0", "move 2 5");
        EdgeCollider2D edge = Get<EdgeCollider2D>("Wind");
        Assert.Equal(3, edge.points.Length);
        Assert.Equal(3, Get<LineRenderer>("Wind").positionCount);

        // A second drawing is refused while a wind still exists.
        Play("down 0", "move 3 5", "up 0");
        Assert.Equal(3, edge.points.Length);

        Play("down 1", "up 1");
        Assert.Empty(edge.points);
        Assert.Equal(0, Get<LineRenderer>("Wind").positionCount);
        // Once the right button has cleared the wind, drawing starts again from the pointer's
        // current place, (3, 5).
        Play("down 0", "move 4 5", "up 0");
        Assert.Equal(new[] { new Vector2(3, 5), new Vector2(4, 5) }, edge.points);
    }

    [Fact]
    public void WindDrivesEachBubbleAlongItsNearestSegmentUntilTakenOut()
    {
        // The wind runs from (-1, 0) through (1, 0) to (3, 1). Bubble 1 at (0, 0) is nearest the
        // first segment, whose direction is (1, 0), so it moves at 4. For bubble 2 at (2, 0), the
        // second segment with t = 2 / 5 gives (1.8, 0.4), about 0.45 away, which is nearer than
        // the first segment's distance of 1 and within the bubble's 0.5 radius. Its direction, (2,
        // 1) / √5, times 4 gives the values checked.
        Play("scene 3", "move -1 0", "down 0", "move 1 0", "move 3 1", "up 0", "wait 0.04");
        Rigidbody2D first = Get<Rigidbody2D>("Bubble 1"), second = Get<Rigidbody2D>("Bubble 2");
        Assert.Equal(4, first.linearVelocity.x, 3);
        Assert.Equal(0, first.linearVelocity.y, 3);
        Assert.Equal(4 * 2 / System.MathF.Sqrt(5), second.linearVelocity.x, 3);
        Assert.Equal(4 / System.MathF.Sqrt(5), second.linearVelocity.y, 3);

        // Once it is out of the wind's list, a velocity zeroed by hand stays zero, while the other
        // bubble is still driven.
        Wind.instance.RemoveBubble(first);
        first.linearVelocity = Vector2.zero;
        Play("wait 0.04");
        Assert.Equal(Vector2.zero, first.linearVelocity);
        Assert.NotEqual(Vector2.zero, second.linearVelocity);

        Play("down 1", "up 1");
        second.linearVelocity = Vector2.zero;
        Play("wait 0.04");
        Assert.Equal(Vector2.zero, second.linearVelocity);
    }

    [Fact]
    public void MainMenuShowsPlayOnceTheTutorialIsDone()
    {
        Play("scene 0", "wait 0.02");
        Assert.True(Obj("Tutorial button").activeSelf);
        Assert.False(Obj("Play button").activeSelf);

        PlayerPrefs.SetInt("TutorialDone", 1);
        Play("scene 0", "wait 0.02");
        Assert.False(Obj("Tutorial button").activeSelf);
        Assert.True(Obj("Play button").activeSelf);
    }

    [Fact]
    public void LevelSelectOpensTheNextLevelShowsStarsAndLoadsAfterTheClickSound()
    {
        // No level is completed yet, so Level 2 is not interactable and the click does nothing.
        Play("scene 1", "click Level 2", "wait 1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Get<Button>("Level 1").interactable);
        Assert.False(Get<Button>("Level 2").interactable);

        PlayerPrefs.SetInt("LevelsCompleted", 1);
        PlayerPrefs.SetInt("1_stars", 2);
        Play("scene 1", "wait 0.02");
        Assert.True(Get<Button>("Level 2").interactable);
        Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => Obj($"Level 1 star {i}").activeSelf));

        // The load must not happen within the click's frame and the 33 frames after it, but must
        // happen within two more frames.
        Play("click Level 2", "wait 0.66");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Play("wait 0.04");
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TutorialFollowsThePlayersActionsAndEndsWhenTheBubbleIsCollected()
    {
        Play("scene 2", "wait 1", "down 0", "up 0", "wait 2");
        TextMeshProUGUI text = Get<TextMeshProUGUI>("Tutorial text");
        Assert.StartsWith("Release left", text.text);
        Play("down 0", "up 0", "wait 2");
        Assert.StartsWith("Press right", text.text);
        Assert.False(Obj("Level objects").activeSelf);

        Play("down 1", "up 1", "wait 2");
        Assert.StartsWith("Your main goal", text.text);
        Assert.True(Obj("Level objects").activeSelf);

        Play("move -1 0", "down 0", "move 9 0", "up 0", "wait 4");
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));
        Assert.Equal("close", Get<Animator>("Textbox").lastTrigger);
    }

    [Fact]
    public void LevelIsWonThroughAWindDrawnWithTheMouse()
    {
        // The line from (-1, 0) to (9, 0) crosses both bubbles, the star at (4, 0) and the
        // endpoint at (8, 0), but misses the star at (4, 3), which is why only one star is
        // expected.
        Play("scene 3", "move -1 0", "down 0", "move 9 0", "up 0", "wait 4");
        Assert.Equal("activate", Get<Animator>("Star slot 1").lastTrigger);
        Assert.Null(Get<Animator>("Star slot 2").lastTrigger);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCompleted"));
        Assert.Equal(1, PlayerPrefs.GetInt("1_stars"));
        Assert.Equal("star", Get<Image>("Result star 1").sprite.name);
        Assert.Null(Get<Image>("Result star 2").sprite);
        Assert.True(Obj("Success").activeSelf);
        Assert.True(Obj("Home").activeSelf);
        Assert.False(Obj("Fail").activeSelf);
    }

    [Fact]
    public void LevelIsLostWhenEveryBubblePopsOnTheSpikeBallOrWall()
    {
        // Drawn leftward from (3, 0) to (-6, 0), the wind carries both bubbles towards the spike
        // ball at (-4, 0) and the wall at x = -5.
        Play("scene 3", "move 3 0", "down 0", "move -6 0", "up 0", "wait 3");
        Assert.True(Obj("Fail").activeSelf);
        Assert.False(Obj("Success").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("LevelsCompleted"));
        Assert.Equal(0, PlayerPrefs.GetInt("1_stars"));
    }

    [Fact]
    public void EscapePausesUntilResumeButNotOnceTheLevelHasEnded()
    {
        Play("scene 3", "move -1 0", "down 0", "move 9 0", "up 0", "key Escape");
        Assert.True(Obj("Pause page").activeSelf);
        Transform bubble = Obj("Bubble 1").transform;
        Vector3 at = bubble.position;
        // While the game is paused, the bubble is expected not to move.
        Play("wait 1");
        Assert.Equal(at, bubble.position);

        Play("click Resume", "wait 0.1");
        Assert.False(Obj("Pause page").activeSelf);
        Assert.NotEqual(at, bubble.position);

        Play("wait 4", "key Escape");
        Assert.True(Obj("Success").activeSelf);
        Assert.False(Obj("Pause page").activeSelf);
    }

    [Fact]
    public void ProgressKeepsTheBestAndAPopAfterTheOthersWereCollectedEndsTheLevel()
    {
        PlayerPrefs.SetInt("LevelsCompleted", 2);
        PlayerPrefs.SetInt("1_stars", 2);
        Play("scene 3", "wait 0.02");
        // These calls run with no frame between them: one bubble is counted as collected, then the
        // other pops. The saved values of 2 must not drop to 1.
        GameManager.instance.BubbleCollected();
        Get<Bubble>("Bubble 2").Pop();
        Assert.True(Obj("Success").activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsCompleted"));
        Assert.Equal(2, PlayerPrefs.GetInt("1_stars"));
    }
}
