using System.Threading;
using Xunit.Runner.InProc.SystemConsole;

// xunit's own console runner, then a short wait: the runner leaves a thread that starts a timer as
// it returns, and Mono 6.8 aborts the whole process (SIGABRT) when it shuts down during that start.
public static class Program
{
    public static int Main(string[] args)
    {
        int result = ConsoleRunner.Run(args).GetAwaiter().GetResult();
        Thread.Sleep(500);
        return result;
    }
}
