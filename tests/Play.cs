/*
 * Runs a ScenePlayer from typed command lines while Console output goes into a buffer, so each
 * line Engine.Print writes at start-up or during a command can later be checked in order with
 * Shows, or ruled out with Lacks.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a scene through the scene player, one typed command a line, and keeps what it printed.
/// </summary>
public sealed class Play
{
    public readonly ScenePlayer Player = new ScenePlayer();
    readonly StringWriter output = new StringWriter();

    public Play(string scene, string commands = "")
    {
        Run(() => Player.Start(scene));
        Do(commands);
    }

    public Play Do(string commands)
    {
        // Blank lines are skipped, and the trailing '\r' left by Windows line ends is trimmed
        // before the player sees the command.
        foreach (string line in commands.Split('\n').Where(l => l.Length > 0))
        {
            Run(() => Player.Command(line.TrimEnd('\r')));
        }
        return this;
    }

    void Run(Action action)
    {
        TextWriter console = Console.Out;
        // Output is captured only while the player runs, and the finally puts the old writer back
        // even when a command throws.
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    public string[] Lines => output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).ToArray();

    /// <summary>
    /// Asserts that these lines were printed, in this order.
    /// </summary>
    public Play Shows(params string[] expected)
    {
        int at = 0;
        foreach (string line in expected)
        {
            // Each search starts just past the last match, so the expected lines must appear in
            // order but other lines may come between them: expected A, C against printed A, B, C
            // matches at 0 and then 2.
            int found = Array.IndexOf(Lines, line, at);
            Assert.True(found >= 0, "not printed after line " + at + ": " + line + "\n" + string.Join("\n", Lines));
            at = found + 1;
        }
        return this;
    }

    public Play Lacks(string line)
    {
        Assert.DoesNotContain(line, Lines);
        return this;
    }
}
