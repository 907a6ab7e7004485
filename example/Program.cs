// The host's part: builds the level, then runs the engine loop of the Unity engine stand-in for
// commands read one a line (left N, right N, wait N, jump, r, e, f) and prints what a player would see.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

Level level = Level.Build();
// Taken once after Build; the loop ends when the active scene name differs, as after the load
// volume.
string scene = SceneManager.GetActiveScene().name;
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    int frames = 1;
    // left, right and wait need one whole count above 0. Other commands run one frame and ignore
    // any further words.
    if (words[0] is "left" or "right" or "wait" && !(words.Length == 2 && int.TryParse(words[1], out frames) && frames > 0))
    {
        Console.WriteLine($"{words[0]} takes a number of frames");
        continue;
    }
    switch (words[0])
    {
        case "left": Input.SetAxis("Horizontal", -1f); break;
        case "right": Input.SetAxis("Horizontal", 1f); break;
        case "wait": break;
        case "jump": Input.Press(KeyCode.Space); break;
        case "r": Input.Press(KeyCode.R); break;
        case "e": Input.Press(KeyCode.E); break;
        case "f": Input.Press(KeyCode.F); break;
        default:
            Console.WriteLine($"unknown command {words[0]}: left N, right N, wait N, jump, r, e, f");
            continue;
    }
    Engine.Step(frames);
    // Reset after the steps so a move lasts only its N frames.
    Input.SetAxis("Horizontal", 0f);

    string clones = string.Join(" ", UnityEngine.Object.FindObjectsOfType<TimePlayback>()
        .Where(clone => clone.gameObject != level.Player).Select(clone => ((Vector2)clone.transform.position).ToString()));
    Transform carrier = level.Box.GetComponent<BoxScript>().owner;
    string carried = carrier == null ? "nobody" : carrier == level.Player.transform ? "player" : "clone";
    string text = level.DialogueBox.activeSelf ? level.DialogueText.text : "";
    Console.WriteLine($"frame {Time.frameCount}: player {(Vector2)level.Player.transform.position} clones [{clones}]"
        + $" box {(Vector2)level.Box.transform.position} held by {carried} door {(level.Door.GetComponent<Animator>().GetBool("IsOpen") ? "open" : "closed")}"
        + $" dialogue \"{text}\" popup {(level.Popup.activeSelf ? "shown" : "hidden")} scene {SceneManager.GetActiveScene().name}");
    if (SceneManager.GetActiveScene().name != scene) break;
}
