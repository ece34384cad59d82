using System;
using System.IO;
using Xunit;

// Some tests read what the library logs to the console, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class ConsoleCapture
{
    /// <summary>
    /// Runs the action and returns what it wrote to standard output and standard error.
    /// </summary>
    public static (string output, string error) Run(Action action)
    {
        var (oldOut, oldError) = (Console.Out, Console.Error);
        var (output, error) = (new StringWriter(), new StringWriter());
        Console.SetOut(output);
        Console.SetError(error);
        try { action(); }
        finally
        {
            Console.SetOut(oldOut);
            Console.SetError(oldError);
        }
        return (output.ToString(), error.ToString());
    }
}
