/*
 * Tests named periodic workers in the static TimeWorkers, job completion, the predefined
 * half-second worker and the cancellable loop of CommonWorker. Workers are registered by name, so
 * each test uses its own name and stops its worker at the end. WaitFor polls a condition with
 * SpinWait for up to 3000 ms by default.
 */
using System.Threading;
using Shared.TimeWorker;
using Shared.Worker;

namespace Shared.Tests
{
    public class WorkerTests
    {
        private static bool WaitFor(System.Func<bool> condition, int milliseconds = 3000)
        {
            return SpinWait.SpinUntil(condition, milliseconds);
        }

        [Fact]
        public void TimeWorkers_RunJobsOnTheirPeriodUntilStopped()
        {
            int runs = 0;
            // A 30 ms worker; runs is changed with Interlocked because the job runs on the
            // worker's thread, not the test thread.
            TimeWorkers.StartNewWorker("periodic", 30, new Job("count", () => Interlocked.Increment(ref runs)));
            Assert.True(WaitFor(() => runs >= 3));

            TimeWorkers.Stop("periodic");
            // The first sleep lets a run already under way finish, and the count must then stay
            // still for 150 ms.
            Thread.Sleep(100);
            int stoppedAt = runs;
            Thread.Sleep(150);
            Assert.Equal(stoppedAt, runs);

            // Start with the name resumes the stopped worker.
            TimeWorkers.Start("periodic");
            Assert.True(WaitFor(() => runs > stoppedAt));
            TimeWorkers.Stop("periodic");
        }

        [Fact]
        public void TimeWorkers_AddJobNeedsAnExistingWorker_AndACompletedJobIsDropped()
        {
            // AddJob returns false when no worker has that name.
            Assert.False(TimeWorkers.AddJob("no such worker", new Job("x", () => { })));

            int once = 0, other = 0;
            // The variable is declared first so the lambda can refer to it; the lambda captures
            // the variable, so Complete is called on the reassigned job, and once stays 1 while
            // the other job keeps running.
            var completing = new Job("once", () => { });
            completing = new Job("once", () => { Interlocked.Increment(ref once); completing.Complete(); });
            TimeWorkers.StartNewWorker("completion", 20, completing);
            Assert.True(TimeWorkers.AddJob("completion", new Job("other", () => Interlocked.Increment(ref other))));
            Assert.True(WaitFor(() => other >= 3));
            TimeWorkers.Stop("completion");
            Assert.Equal(1, once);
        }

        [Fact]
        public void PredefinedHalfSecondWorker_TicksTwiceASecond()
        {
            int runs = 0;
            // This overload takes the predefined worker, while Stop takes a name, so ToString
            // gives the name it was registered under.
            TimeWorkers.StartNewWorker(PredefinedWorker.WORKER_0_5_SEC, new Job("pulse", () => Interlocked.Increment(ref runs)));
            Assert.True(TimeWorkers.AddJob(PredefinedWorker.WORKER_0_5_SEC, new Job("blink", () => { })));
            // A 1000 ms worker would tick for the second time only after 2000 ms.
            Assert.True(WaitFor(() => runs >= 2, 1800));
            TimeWorkers.Stop(PredefinedWorker.WORKER_0_5_SEC.ToString());
        }

        private sealed class LoopWorker : CommonWorker
        {
        }

        [Fact]
        public void CommonWorker_RunsUntilStopped_AndStartsAgain()
        {
            var worker = new LoopWorker();
            int loops = 0;
            bool finished = false;
            // The delegate gets a cancellation token; Stop sets IsStarted false right away and
            // cancels the token, and the loop then exits and sets finished.
            worker.Start(token =>
            {
                while (!token.IsCancellationRequested)
                {
                    Interlocked.Increment(ref loops);
                    Thread.Sleep(5);
                }
                finished = true;
            });
            Assert.True(worker.IsStarted);
            Assert.True(WaitFor(() => loops > 2));

            worker.Stop();
            Assert.False(worker.IsStarted);
            Assert.True(WaitFor(() => finished));

            var restarted = new ManualResetEventSlim();
            // The same worker instance can be started again after Stop.
            worker.Start(token => restarted.Set());
            Assert.True(restarted.Wait(3000));
        }
    }
}
