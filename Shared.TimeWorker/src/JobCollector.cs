/*
 * Holds jobs keyed by name. On each tick it runs the ready jobs and removes the completed ones,
 * under the same lock that adding uses.
 */
using System.Collections.Generic;
using System.Timers;

namespace Shared.TimeWorker {

    public sealed class JobCollector {

        private readonly Dictionary<string, Job> _jobs;

        public JobCollector() {
            _jobs = new Dictionary<string, Job>();
        }

        public void AddJob(Job job) {
            lock (_jobs) {
                // A job with an existing name replaces the earlier one instead of throwing.
                if (_jobs.ContainsKey(job.Name)) {
                    _jobs[job.Name] = job;
                } else {
                    _jobs.Add(job.Name, job);
                }
            }
        }

        public bool Contains(string jobName) {
            lock (_jobs) {
                return _jobs.ContainsKey(jobName);
            }
        }

        public void Run(ElapsedEventArgs args) {
            lock (_jobs) {
                // Iterates a copy so that removing entries mid-loop does not break enumeration. A
                // completed job is removed on the first tick that finds it completed and is not
                // run again.
                foreach (Job f in new List<Job>(_jobs.Values)) {
                    if (f.IsReady()) {
                        f.Run(args);
                    } else if (f.IsTurnedOff()) {
                        _jobs.Remove(f.Name);
                    }
                }
            }
        }
    }

}
