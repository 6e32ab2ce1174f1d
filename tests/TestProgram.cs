namespace MainProject.Tests
{
    using System.Threading;
    using Xunit.Runner.InProc.SystemConsole;

    /// <summary>
    /// Runs the tests with xunit's console runner, then waits a moment so that the runner's exit
    /// watchdog, which it queues on the thread pool, is idle when Mono shuts down; Mono aborts
    /// now and then when it shuts down while that work item starts its timer.
    /// </summary>
    public static class TestProgram
    {
        public static int Main(string[] args)
        {
            int result = ConsoleRunner.Run(args).GetAwaiter().GetResult();
            Thread.Sleep(500);
            return result;
        }
    }
}
