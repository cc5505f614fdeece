/*
 * Builds the game's scenes as code and registers them by build index: 0 is the main menu, and 1
 * and 2 are levels. Nothing is built until SceneManager.LoadScene runs the registered action. Each
 * builder creates GameObjects, adds components and fills their serialized fields through Set.
 * Level creates one layer per connection list, each with a graph holding one node per place. It
 * then creates a GameManager and a LevelMenuManager and wires them to those layers. Layers are
 * finished before the manager exists, so the layers' back references are set in a last loop.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, the way Unity's loader builds them from the scene files, and
/// registers them by build index.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are the enabled and disabled edge colours handed to every graph.
    /// </summary>
    static readonly Color _white = new Color(1, 1, 1, 1);
    static readonly Color _grey = new Color(0.5f, 0.5f, 0.5f, 1);

    public static void Register()
    {
        // Clearing first keeps indices stable when Register is called more than once, as each
        // GameTests instance does.
        EngineHost.Scenes.Clear();
        EngineHost.Scenes.Add(MainMenu);
        // Level 1 is the four corners of a 4-by-4 square in two layers. Layer 0 links 0-1 and 2-3,
        // and layer 1 links 0-1 and 1-2.
        EngineHost.Scenes.Add(() => Level(
            new[] { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 4, 0), new Vector3(0, 4, 0) },
            new[] { new[] { 0, 1, 2, 3 }, new[] { 0, 1, 1, 2 } },
            new[] { 8, 6, 4 }));
        // Level 2 is a triangle in three layers, each with one edge: 0-1, 1-2 and 2-0.
        EngineHost.Scenes.Add(() => Level(
            new[] { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(2, 4, 0) },
            new[] { new[] { 0, 1 }, new[] { 1, 2 }, new[] { 2, 0 } },
            new[] { 6, 4, 3 }));
    }

    /// <summary>
    /// The child copies the parent's position once, since Vector3 is a struct. Moving the parent
    /// later leaves the child where it is.
    /// </summary>
    static GameObject Create(string name, Transform parent = null, bool active = true)
    {
        GameObject created = new GameObject(name);
        created.transform.parent = parent;
        created.transform.position = parent == null ? Vector3.zero : parent.position;
        created.SetActive(active);
        return created;
    }

    /// <summary>
    /// Sets a serialized field by name, as the loader does.
    /// </summary>
    static void Set(Component component, string field, object value)
    {
        // GetField only sees fields declared on the component's own type. A name not found there
        // makes GetField return null and the call throw NullReferenceException.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }

    static void MainMenu()
    {
        // Both panels are created active.
        MenuManager menu = Create("Menu Manager").AddComponent<MenuManager>();
        Set(menu, "_mainMenuPanel", Create("Main Menu Panel"));
        Set(menu, "_levelSelectionPanel", Create("Level Selection Panel"));
    }

    /// <summary>
    /// Each layer holds a node at each place, with the connections given in pairs for that layer;
    /// node x of layer k relates to node x of layer k + 1, and the last layer to the first.
    /// </summary>
    static void Level(Vector3[] places, int[][] connections, int[] rankLimits)
    {
        // The Prefabs container is inactive, so the edge and sound templates under it receive no
        // Awake, Start or Update. They remain available for cloning.
        GameObject prefabs = Create("Prefabs", null, false);
        GameObject edge = Create("Edge", prefabs.transform);
        edge.AddComponent<LineRenderer>();
        edge.AddComponent<EdgeComponent>();

        GameObject layersContainer = Create("Layers");
        // The number of connection lists sets the number of layers.
        LayerComponent[] layers = new LayerComponent[connections.Length];
        for (int k = 0; k < layers.Length; k++)
        {
            layers[k] = Create("Layer " + k, layersContainer.transform).AddComponent<LayerComponent>();
            Set(layers[k], "_id", k);
            // Each place maps to (x, next layer, x), wrapping around. With two layers, layer 0
            // gets (0,1,0), (1,1,1) and so on, and layer 1 gets (0,0,0), (1,0,1). ToArray runs
            // immediately, so the captured loop variable k still holds the current layer.
            Set(layers[k], "_layersRelation", places.Select((place, x) => new Vector3(x, (k + 1) % layers.Length, x)).ToArray());
            GraphComponent graph = Create("Graph", layers[k].transform).AddComponent<GraphComponent>();
            List<NodeDefinition> definitions = new List<NodeDefinition>();
            for (int x = 0; x < places.Length; x++)
            {
                GameObject node = Create("Node " + x, graph.transform);
                node.transform.position = places[x];
                NodeComponent nodeComponent = node.AddComponent<NodeComponent>();
                Set(nodeComponent, "_id", x);
                // The animator sits on the node object itself, which is where the tests read its
                // speed.
                Set(nodeComponent, "_bounceAnimation", node.AddComponent<Animator>());
                Set(nodeComponent, "_notVisitedGraphic", Create("Not Visited", node.transform));
                // Only the not-visited graphic starts shown.
                Set(nodeComponent, "_visitedOnceGraphic", Create("Visited Once", node.transform, false));
                Set(nodeComponent, "_visitedTwiceGraphic", Create("Visited Twice", node.transform, false));
                // Ids equal list positions, which lets the pair loop index definitions by node id.
                definitions.Add(new NodeDefinition { Id = x, Connecions = new List<int>() });
            }
            // Pairs are read two at a time and added in both directions. Layer 1 of level 1
            // ({0,1,1,2}) gives 0→[1], 1→[0,2], 2→[1] and 3→[]. An odd-length list throws at i +
            // 1.
            for (int i = 0; i < connections[k].Length; i += 2)
            {
                definitions[connections[k][i]].Connecions.Add(connections[k][i + 1]);
                definitions[connections[k][i + 1]].Connecions.Add(connections[k][i]);
            }
            Set(graph, "NodeDefinitions", definitions);
            Set(graph, "_edgePrefab", edge);
            Set(graph, "_edgeContainer", Create("Edges", graph.transform));
            Set(graph, "_edgeEnabledColor", _white);
            Set(graph, "_edgeDisabledColor", _grey);
            Set(layers[k], "_grahpComponent", graph);
            GameObject obstacle = Create("Obstacle", layers[k].transform);
            obstacle.AddComponent<ObstacleScript>();
            obstacle.AddComponent<Animator>();
        }

        // The player starts on place 0.
        PlayerScript player = Create("Player").AddComponent<PlayerScript>();
        player.transform.position = places[0];
        GameObject explosions = Create("Explosions", null, false);
        GameObject finishedLevel = Create("Finished Level", null, false);
        finishedLevel.AddComponent<LevelFinishComponent>();
        Create("Line", finishedLevel.transform).AddComponent<LineRenderer>();
        // The move counter text starts at "0".
        Text movesCounter = Create("Moves Counter").AddComponent<Text>();
        movesCounter.text = "0";
        GameObject enterPanel = Create("Enter Panel");
        GameObject pauseMenu = Create("Pause Menu", null, false);
        GameObject finishPanel = Create("Finish Panel", null, false);
        GameObject failPanel = Create("Fail Panel", null, false);
        // The sounds sit under the inactive Prefabs object. Instantiating one appends "(Clone)",
        // the name the tests look for.
        GameObject clickSound = Create("Click Sound", prefabs.transform);
        GameObject explosionSound = Create("Explosion Sound", prefabs.transform);
        GameObject layerChangeSound = Create("Layer Change Sound", prefabs.transform);
        GameObject victorySound = Create("Victory Sound", prefabs.transform);

        // GameManager and LevelMenuManager share this one object.
        GameObject managers = Create("Game Manager");
        GameManager gm = managers.AddComponent<GameManager>();
        Set(gm, "_layers", layers);
        Set(gm, "_player", player);
        Set(gm, "_explosions", explosions);
        Set(gm, "_layersContainer", layersContainer);
        Set(gm, "_finishedLevel", finishedLevel);
        Set(gm, "_nodeCount", places.Length);
        Set(gm, "_rankLimits", rankLimits);
        Set(gm, "_clickSound", clickSound);
        Set(gm, "_explosionSound", explosionSound);
        Set(gm, "_layerChangeSound", layerChangeSound);
        Set(gm, "_victorySound", victorySound);
        // Each graph is reached through the layer's GraphComponent property.
        foreach (LayerComponent layer in layers)
        {
            Set(layer, "_gm", gm);
            Set(layer.GraphComponent, "_gm", gm);
        }
        LevelMenuManager menu = managers.AddComponent<LevelMenuManager>();
        Set(menu, "_movesCounterText", movesCounter);
        Set(menu, "_enterPanel", enterPanel);
        Set(menu, "_pauseMenu", pauseMenu);
        Set(menu, "_levelFinishPanel", finishPanel);
        Set(menu, "_levelFailPanel", failPanel);
    }
}
