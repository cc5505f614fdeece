/*
 * Carries out one typed command and then steps the engine. Run splits the line into words and
 * matches one of four forms. "click N" sends OnMouseDown to an active node with that id. "key K"
 * holds a key down during the closing frame. "button Name [N]" calls a public method by reflection
 * on the first active menu manager. "wait S" runs frames. Every accepted form ends with one more
 * frame. Print walks EngineHost.Objects as a tree from the root objects down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for one typed line: turns it into a click, a key or a button press, runs the
/// frames, and prints what is on screen.
/// </summary>
public static class Host
{
    /// <summary>
    /// Carries out the line and runs a frame; returns why it couldn't, or null.
    /// </summary>
    public static string Run(string line)
    {
        // RemoveEmptyEntries lets repeated spaces through, so "click  3" still yields two words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        KeyCode? key = null;
        // Both click and button write their integer here through TryParse.
        int number = 0;
        if (words.Length == 2 && words[0] == "click" && int.TryParse(words[1], out number))
        {
            // Only objects active in the hierarchy are searched, so nodes under a hidden graph
            // can't be clicked. When several active nodes share the id, the earliest created wins.
            NodeComponent node = Active<NodeComponent>().FirstOrDefault(n => n.Id == number);
            if (node == null)
            {
                return $"no node {number} on screen";
            }
            // The message is delivered at once, outside any frame. Its effects are then advanced
            // by the closing frame below.
            node.SendMessage("OnMouseDown");
        }
        else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode parsed))
        {
            // The key is only recorded here. It takes effect during the closing frame, when
            // Input.GetKeyDown can see it.
            key = parsed;
        }
        else if (words.Length >= 2 && words[0] == "button" && (words.Length == 2 || words.Length == 3 && int.TryParse(words[2], out number)))
        {
            // MenuManager instances are listed before LevelMenuManager ones. Scene 0 holds only
            // the former and the levels only the latter.
            MonoBehaviour menu = Active<MenuManager>().Concat<MonoBehaviour>(Active<LevelMenuManager>()).FirstOrDefault();
            MethodInfo method = menu?.GetType().GetMethod(words[1]);
            object[] arguments = words.Length == 3 ? new object[] { number } : new object[0];
            // Matching the parameter count stops Invoke from throwing on "button PlayLevel" given
            // without its number.
            if (method == null || method.GetParameters().Length != arguments.Length)
            {
                return $"no button {words[1]}";
            }
            method.Invoke(menu, arguments);
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds))
        {
            // This loop runs ceil(seconds*60)-1 frames, and the closing frame completes the count.
            // For "wait 0.5" that is 29 frames plus one, 30 frames of 1/60 s. Zero or negative
            // seconds still run the single closing frame.
            for (int frame = 1; frame < seconds * 60; frame++)
            {
                EngineHost.Frame();
            }
        }
        else
        {
            // An error returns before any frame runs.
            return $"can't do: {line}";
        }
        EngineHost.Frame(key);
        return null;
    }

    /// <summary>
    /// Yields the first component of type T on each active object, in creation order.
    /// </summary>
    static IEnumerable<T> Active<T>()
    {
        return EngineHost.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null);
    }

    /// <summary>
    /// Prints every active object, indented by its depth.
    /// </summary>
    public static void Print(Transform parent = null, int depth = 0)
    {
        // Only roots are taken at depth 0, and recursion finds the children. Filtering on
        // activeSelf drops an inactive object together with its whole subtree.
        foreach (GameObject shown in EngineHost.Objects.Where(o => o.transform.parent == parent && o.activeSelf).ToList())
        {
            // For example, "Node 0" under Layers, Layer 0 and Graph sits at depth 3 and gets six
            // spaces.
            string line = new string(' ', 2 * depth) + shown.name + " " + shown.transform.position;
            Text text = shown.GetComponent<Text>();
            Animator animator = shown.GetComponent<Animator>();
            LineRenderer lineRenderer = shown.GetComponent<LineRenderer>();
            if (text != null)
            {
                line += $" text \"{text.text}\"";
            }
            if (animator != null)
            {
                line += $" animator {animator.state ?? "-"} speed {animator.speed}";
            }
            if (lineRenderer != null)
            {
                line += $" line {lineRenderer.GetPosition(0)} to {lineRenderer.GetPosition(1)} colour {lineRenderer.startColor}";
            }
            Console.WriteLine(line);
            Print(shown.transform, depth + 1);
        }
    }
}
