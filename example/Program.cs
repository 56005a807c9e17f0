using System;
using UnityEngine;

/// <summary>
/// Reads a line an input: a button's label, "click ROW COL" on the game grid, or "exit".
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        Console.Write(host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim().ToLower() != "exit")
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int row = 0, column = 0;
            bool done = true;
            try
            {
                done = words.Length == 3 && words[0].ToLower() == "click" && int.TryParse(words[1], out row)
                    && int.TryParse(words[2], out column) ? host.Click(row, column) : words.Length > 0 && host.Press(line.Trim());
            }
            catch (Exception e)
            {
                // as in Unity, a script's exception is logged and the game goes on
                Debug.LogError(e.InnerException ?? e);
            }
            if (!done)
            {
                Console.WriteLine("can't do that now; buttons: " + string.Join(", ", host.ButtonLabels())
                    + (host.scene == 3 ? ", or click ROW COL" : ""));
                continue;
            }
            Console.Write(host.Screen());
        }
        // Unity saves PlayerPrefs on quit
        PlayerPrefs.Save();
    }
}
