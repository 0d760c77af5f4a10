/*
 * Runs the scene from text commands. It prints the usage and the tappable button names, then steps
 * one frame so the start state is shown. It then reads lines until input ends or the game quits.
 * Each command whose arguments parse goes to the scene, and anything else reprints the usage.
 */
using System.Globalization;
using UnityEngine;

// Starts the game and plays it from commands on standard input, one a line.
const string usage = "commands: tap <button>, key <F1|F2|F3|F4|Space|LeftControl|Escape>, tilt <z>, wait <seconds>, screen <width> <height>";
Scene scene = new Scene();
Console.WriteLine(usage);
Console.WriteLine("buttons: " + string.Join(", ", scene.buttons.Keys));
scene.Frame();
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    // Echoes the command only when input comes from a file or pipe, so a transcript shows which
    // output each command caused.
    if (Console.IsInputRedirected)
        Console.WriteLine("> " + line);
    string argument = words.Length > 1 ? words[1] : "";
    if (words[0] == "tap" && scene.buttons.ContainsKey(argument))
        scene.Tap(argument);
    else if (words[0] == "key" && Enum.TryParse(argument, out KeyCode key))
        scene.Key(key);
    else if (words[0] == "tilt" && float.TryParse(argument, CultureInfo.InvariantCulture, out float z))
        scene.Tilt(z);
    else if (words[0] == "wait" && float.TryParse(argument, CultureInfo.InvariantCulture, out float seconds))
        scene.Wait(seconds);
    else if (words[0] == "screen" && words.Length > 2 && int.TryParse(words[1], out int width) && int.TryParse(words[2], out int height))
        scene.SetScreen(width, height);
    else
        Console.WriteLine(usage);
}
