using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Loads Home, prints the screen, then reads one command a
/// line from standard input and prints the screen after each; at the end it saves PlayerPrefs.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Commands.Start();
        Console.Write(Commands.Screen());
        string line;
        while (!Commands.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Commands.Do(line))
            {
                Console.WriteLine("? click NAME | press X Y | release | wait SECONDS | show | quit");
            }
            if (!Commands.Quit)
            {
                Console.Write(Commands.Screen());
            }
        }
        PlayerPrefs.Save();
    }
}
