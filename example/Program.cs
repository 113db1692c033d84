// The host's part that the Unity player does: loads the first scene and runs the frames, with pad input typed
// on standard input, one command a line, until it ends.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XboxCtrlrInput;

public static class Program
{
    const string Usage = "commands: wait S | press PAD BUTTON [S] | stick PAD AXIS VALUE | show | event OBJECT METHOD";

    /// <summary>
    /// Reads commands until standard input ends, when ReadLine returns null; Command itself skips
    /// blank lines.
    /// </summary>
    public static void Main()
    {
        // The builders must be registered before the first Load, which looks the scene up in
        // Engine.scenes by name.
        Scenes.Register();
        Engine.Load("SplashScreen");
        string line;
        while ((line = Console.ReadLine()) != null) Command(line);
    }

    public static void Command(string line)
    {
        // Runs of spaces give no empty words, so "wait   1" is two words; an empty line leaves
        // words empty and FirstOrDefault null.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // Each when clause checks the word count; a known verb with the wrong count falls out
            // of the switch to the usage line.
            switch (words.FirstOrDefault())
            {
                case null:
                    return;
                case "wait" when words.Length == 2:
                    Engine.Run(float.Parse(words[1]));
                    return;
                case "press" when words.Length == 3 || words.Length == 4:
                    var held = (Pad(words[1]), Enum.Parse<XboxButton>(words[2]));
                    XCI.buttons.Add(held);
                    // Run rounds S / 0.02 to a whole number of frames, so "press 1 Start 0.08"
                    // holds Start for 4 frames, while 0.01 rounds to 0 and the press is never
                    // seen.
                    if (words.Length == 4) Engine.Run(float.Parse(words[3]));
                    else Engine.Frame();
                    XCI.buttons.Remove(held);
                    // Dropping the pair from heldLastFrame as well lets a press of the same button
                    // in the next command count again for GetButtonDown.
                    XCI.heldLastFrame.Remove(held); // released before the next frame
                    return;
                case "stick" when words.Length == 4:
                    // The value stays in XCI.axes across frames until another stick command;
                    // "stick 2 LeftStickX 3" stores 1.
                    XCI.axes[(Pad(words[1]), Enum.Parse<XboxAxis>(words[2]))] = Math.Clamp(float.Parse(words[3]), -1, 1);
                    return;
                case "show" when words.Length == 1:
                    foreach (var o in Engine.objects.Where(o => o.activeSelf)) Console.WriteLine(Describe(o));
                    return;
                case "event" when words.Length == 3:
                    var target = Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == words[1]);
                    if (target == null) Console.WriteLine($"no object {words[1]} in the scene");
                    else target.SendMessage(words[2]);
                    return;
            }
            Console.WriteLine($"can't read '{line}': {Usage}");
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException)
        {
            // float.Parse gives FormatException for a bad number; Enum.Parse and Pad give
            // ArgumentException for an unknown name or pad.
            Console.WriteLine($"can't read '{line}': {e.Message}");
        }
    }

    /// <summary>
    /// Only pads 1 and 2 can be typed, so no command reads or sets XboxController.Any.
    /// </summary>
    static XboxController Pad(string word) =>
        word == "1" || word == "2" ? (XboxController)int.Parse(word) : throw new ArgumentException("PAD is 1 or 2");

    static string Describe(GameObject o)
    {
        var p = o.transform.position;
        // The 0.## format drops trailing zeros, so a position of -7, -3.50, 0 prints as (-7, -3.5,
        // 0).
        var line = $"{o.name} ({p.x:0.##}, {p.y:0.##}, {p.z:0.##})";
        var sprite = o.GetComponent<SpriteRenderer>()?.sprite;
        if (sprite != null) line += " sprite " + sprite.name;
        var text = o.GetComponent<Text>();
        if (text != null) line += " text " + text.text;
        var animator = o.GetComponent<Animator>();
        if (animator != null)
            line += $" animator {animator.runtimeAnimatorController?.name} "
                + string.Join(" ", animator.parameters.Where(f => f.Value).Select(f => f.Key));
        return line;
    }
}
