using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as Unity would: loads scene 0, then carries out typed lines until the input
/// ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene(0);
        EngineHost.Frame();
        Host.Print();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            string error = Host.Run(line);
            if (error != null)
            {
                Console.WriteLine(error);
                continue;
            }
            Host.Print();
        }
    }
}
