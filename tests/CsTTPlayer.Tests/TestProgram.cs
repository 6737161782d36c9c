using System.Threading;
using Xunit.Runner.InProc.SystemConsole;

static class TestProgram
{
    /// <summary>
    /// xunit's runner starts a timer on a pool thread as it returns; under Mono an exit at that
    /// very moment aborts the process, so the exit waits until the timer stands.
    /// </summary>
    static int Main(string[] args)
    {
        int result = ConsoleRunner.Run(args).GetAwaiter().GetResult();
        Thread.Sleep(300);
        return result;
    }
}
