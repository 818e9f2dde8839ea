/*
 * Keeps a process-wide registry of named timer workers and routes jobs to them by name. A
 * predefined worker's name is just the enum member's name, so PredefinedWorker.Pulse and the
 * string "Pulse" reach the same worker. StartNewWorker creates a worker if none exists, adds the
 * job, then starts the timer. The AddJob overloads only attach jobs and leave timers as they are.
 */
using System.Collections.Generic;

namespace Shared.TimeWorker {
    public enum PredefinedWorker {
        OneSecond,
        Pulse,
        WORKER_0_5_SEC,
        OneSecondTimer
    }

    public sealed class TimeWorkers {

        private static readonly Dictionary<string, TimeWorker> _workers;
        static TimeWorkers() {
            _workers = new Dictionary<string, TimeWorker>();
        }

        /// <summary>
        /// When the name is taken, it returns false and keeps the existing worker with its interval
        /// unchanged.
        /// </summary>
        public static bool CreateWorker(string workerName, double interval) {
            if (!_workers.ContainsKey(workerName)) {
                TimeWorker worker = new TimeWorker(workerName, interval);
                _workers.Add(workerName, worker);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false when no worker of that name has been created, because adding a job never
        /// creates a worker.
        /// </summary>
        public static bool AddJob(PredefinedWorker worker, Job job) {
            string workerName = worker.ToString();
            if (_workers.TryGetValue(workerName, out TimeWorker foundWorker)) {
                foundWorker.Collector.AddJob(job);
                return true;
            } else {
                return false;
            }
        }

        public static bool AddJob(string workerName, Job job) {
            if (_workers.TryGetValue(workerName, out TimeWorker worker)) {
                worker.Collector.AddJob(job);
                return true;
            } else {
                return false;
            }
        }

        public static void StartJob(string workerName, Job job) {
            // The timer starts only when the job was attached, so an unknown name does nothing.
            if (AddJob(workerName, job)) {
                if ( _workers.TryGetValue(workerName, out TimeWorker worker)) {
                    worker.Start();
                }
            }
        }

        public static void StartNewWorker(PredefinedWorker worker, Job job) {
            string workerName = worker.ToString();
            double interval = GetInterval(worker);
            StartNewWorker(workerName, interval, job);
        }

        public static void StartNewWorker(PredefinedWorker worker, double interval, Job job) {
            string workerName = worker.ToString();
            StartNewWorker(workerName, interval, job);
        }

        /// <summary>
        /// If the worker already exists, its original interval is kept and the given interval is
        /// ignored, because CreateWorker just returns false.
        /// </summary>
        public static void StartNewWorker(string workerName, double interval, Job job) {
            CreateWorker(workerName, interval);
            StartJob(workerName, job);
        }

        public static void Start(string workerName) {
            if (_workers.TryGetValue(workerName, out TimeWorker worker)) {
                worker.Start();
            }
        }

        public static void Stop(string workerName) {
            if (_workers.TryGetValue(workerName, out TimeWorker worker)) {
                worker.Stop();
            }
        }

        public static void Start() {
            foreach (TimeWorker worker in _workers.Values) {
                worker.Start();
            }
        }

        public static void Stop() {
            foreach (TimeWorker worker in _workers.Values) {
                worker.Stop();
            }
        }

        /// <summary>
        /// WORKER_0_5_SEC ticks every 500 milliseconds, every other predefined worker every 1000.
        /// </summary>
        private static double GetInterval(PredefinedWorker worker) {
            return worker == PredefinedWorker.WORKER_0_5_SEC ? 500 : 1000;
        }
    }
}
