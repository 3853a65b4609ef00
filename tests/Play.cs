using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as player/ does, with its own save folder, and runs input actions.</summary>
public sealed class Play
{
    public readonly StringWriter Output = new StringWriter();
    public readonly Session Session;
    public readonly string SaveFolder;

    public Play(string saveFolder = null)
    {
        SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(SaveFolder);
        // A new start is a new process: the store connection that Purchaser keeps in statics starts empty.
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(Purchaser).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        Session = new Session(Output, SaveFolder);
        Session.Boot();
    }

    /// <summary>Runs the actions and returns what they printed.</summary>
    public string Run(params string[] actions)
    {
        int start = Output.GetStringBuilder().Length;
        foreach (string action in actions) Session.Do(action);
        return Output.ToString().Substring(start);
    }
}
