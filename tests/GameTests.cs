/*
 * Plays the example's scenes through the same command lines the example accepts. The constructor
 * registers the scenes, and each test loads one through SceneManager. An initial frame lets Awake,
 * Start and Update run once before any command. State is read back by finding objects by name in
 * EngineHost.Objects and through the current GameManager. The engine's lists are static, but every
 * LoadScene clears them, so each test starts from a freshly built scene. The one static event used
 * is unsubscribed afterwards.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Loads the example's scenes and plays them with the example's own lines.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the scenes are re-registered before every test.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
    }

    static GameObject Find(string name)
    {
        // First throws when no object has the name. With duplicates such as "Node 1" in each
        // layer, it returns the earliest created.
        return EngineHost.Objects.First(o => o.name == name);
    }

    /// <summary>
    /// The manager is looked up on each access, so after a reload the new scene's manager is read.
    /// </summary>
    static GameManager Gm { get => Find("Game Manager").GetComponent<GameManager>(); }

    static LayerComponent Layer(int id)
    {
        return Find("Layer " + id).GetComponent<LayerComponent>();
    }

    /// <summary>
    /// A non-null result is an error message, and Assert.Null fails the test showing it.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Null(Host.Run(line));
        }
    }

    /// <summary>
    /// Loads the level and clicks each node in turn, each time waiting for the player to arrive.
    /// </summary>
    static void Play(int level, params int[] clicks)
    {
        SceneManager.LoadScene(level);
        EngineHost.Frame();
        foreach (int node in clicks)
        {
            // Each click runs its own frame, followed by 30 more while the player travels.
            Run("click " + node, "wait 0.5");
        }
    }

    [Fact]
    public void MenuSwitchesPanelsStartsLevelsAndQuits()
    {
        SceneManager.LoadScene(0);
        EngineHost.Frame();
        Assert.False(Find("Level Selection Panel").activeSelf);
        Run("button GoToLevelSelection");
        Assert.True(Find("Level Selection Panel").activeSelf);
        Assert.False(Find("Main Menu Panel").activeSelf);
        Run("button BackToMainMenu");
        Assert.False(Find("Level Selection Panel").activeSelf);
        Assert.True(Find("Main Menu Panel").activeSelf);

        bool quit = false;
        Action onQuit = () => quit = true;
        // quitting is static, so the handler is removed to keep it from firing in later tests. The
        // stub Quit only raises the event, so the test continues.
        Application.quitting += onQuit;
        Run("button ExitGame");
        Application.quitting -= onQuit;
        Assert.True(quit);

        // The number becomes the method's single argument, PlayLevel(2).
        Run("button PlayLevel 2");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ClickMovesThePlayerToTheRelatedNodeOfTheOtherLayer()
    {
        Play(1);
        // Layer 0 of level 1 links 0-1, so clicking node 1 from the starting node 0 is one counted
        // move.
        Run("click 1");
        Assert.Equal(1, Gm.StepCounter);
        Assert.Equal(1, Gm.getNodeVisitCount(1));
        Assert.Equal("1", Find("Moves Counter").GetComponent<Text>().text);

        // After the wait, the player stands on place 1, (4, 0, 0), and layer 1's graph is the
        // shown one.
        Run("wait 0.5");
        Assert.True(Layer(1).GraphComponent.gameObject.activeSelf);
        Assert.False(Layer(0).GraphComponent.gameObject.activeSelf);
        Assert.True(Find("Player").transform.position == new Vector3(4, 0, 0));
        // Node 1 is the active one and node 3 is not its neighbour; node 0, its other neighbour, bounces too.
        Assert.Equal(new float[] { 1, 0, 1, 0 }, Enumerable.Range(0, 4).Select(id => Layer(1).GraphComponent.Nodes[id].GetComponent<Animator>().speed));
        // The layer entered plays ObstacleShow and the layer left plays ObstacleHide.
        Assert.Equal("ObstacleShow", Layer(1).GetComponentsInChildren<ObstacleScript>()[0].GetComponent<Animator>().state);
        Assert.Equal("ObstacleHide", Layer(0).GetComponentsInChildren<ObstacleScript>()[0].GetComponent<Animator>().state);

        // Layer 1 links 1-2, so the second click also counts.
        Run("click 2");
        Assert.Equal("2", Find("Moves Counter").GetComponent<Text>().text);
    }

    [Fact]
    public void ClicksOffTheActiveNodesNeighboursAndWhilePausedCountNothing()
    {
        // Node 0's only link in layer 0 is node 1, so clicking node 3 moves nothing.
        Play(1, 3);
        Assert.Equal(0, Gm.StepCounter);

        // Escape is down only during the closing frame of this command.
        Run("key Escape");
        Assert.True(Find("Pause Menu").activeSelf);
        Run("click 1");
        Assert.Equal(0, Gm.StepCounter);
        Run("key Escape");
        Assert.False(Find("Pause Menu").activeSelf);

        // Two lines in one call: pausing by key, then resuming by button.
        Run("key Escape", "button ResumeGame");
        Assert.False(Find("Pause Menu").activeSelf);
        Assert.Equal(GameManager.GameState.STARTED, Gm.ActualGameState);
    }

    [Fact]
    public void ThirdVisitFailsTheLevelAndRetryStartsItAfresh()
    {
        // Both layers link 0-1, so these clicks shuttle between nodes 1 and 0. The test expects
        // the level to have ended by the last one.
        Play(1, 1, 0, 1, 0);
        Assert.Equal(GameManager.GameState.ENDED, Gm.ActualGameState);
        Assert.True(Find("Explosions").activeSelf);
        Assert.False(Find("Player").activeSelf);
        Assert.All(new[] { 0, 1 }, id => Assert.False(Layer(id).GraphComponent.gameObject.activeSelf));
        // On top of the half second Play already waited, the fail panel is expected after more
        // than 1.2 and at most 1.5 further seconds.
        Run("wait 1.2");
        Assert.False(Find("Fail Panel").activeSelf);
        Run("wait 0.3");
        Assert.True(Find("Fail Panel").activeSelf);

        // Retry reloads build index 1, so a new GameManager starts at zero steps.
        Run("button Retry");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, Gm.StepCounter);
        Assert.Equal(GameManager.GameState.STARTED, Gm.ActualGameState);
    }

    [Fact]
    public void VisitingEveryNodeFinishesTheLevel()
    {
        // The path 0→1 (layer 0), 1→2 (layer 1), 2→3 (layer 0) covers all four nodes in three
        // moves. Against limits 8, 6, 4 the expected rank is 2.
        Play(1, 1, 2, 3);
        Assert.Equal(GameManager.GameState.FINISHED, Gm.ActualGameState);
        Assert.Equal(2, Gm.getRank());
        Assert.True(Find("Finished Level").activeSelf);
        Assert.NotNull(Find("Victory Sound(Clone)"));
        Run("wait 1.2");
        Assert.False(Find("Finish Panel").activeSelf);
        Run("wait 0.3");
        Assert.True(Find("Finish Panel").activeSelf);
        Run("button NextLevel");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

        // Level 2: 0→1 on layer 0's edge, then 1→2 on layer 1's edge, visits all three corners.
        Play(2, 1, 2);
        Assert.Equal(GameManager.GameState.FINISHED, Gm.ActualGameState);
        Run("button BackToMenu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void RankThrowsBelowEveryLimit()
    {
        // After a single move the level is unfinished, and getRank is expected to throw.
        Play(1, 1);
        Assert.Throws<IndexOutOfRangeException>(() => Gm.getRank());
    }
}
