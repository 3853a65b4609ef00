using System;
using System.IO;

/// <summary>The start: plays the engine's player part. Reads the input actions from the script named on the
/// command line, or from standard input.</summary>
public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Session session = new Session(Console.Out);
        session.Boot();
        string line;
        while (!session.HasQuit && (line = input.ReadLine()) != null) {
            session.Do(line);
        }
        return 0;
    }
}
