// Stand-in for Print3d, the client of the print server's job queue: queues and jobs live in memory.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Print3d
{
    [Flags]
    public enum JobFlag
    {
        Directory = 1,
        PostProcessing = 2
    }

    public class CommitJobOptions
    {
        public CancellationToken CancellationToken { get; set; }

        public TimeSpan Timeout { get; set; }
    }

    public class Queue
    {
        public List<Job> Jobs { get; } = new List<Job>();

        public Job AddJob(string name)
        {
            return new Job { Queue = this, Name = name };
        }
    }

    public class Job
    {
        public Queue Queue { get; internal set; }

        public string Name { get; internal set; }

        public JobFlag Flags { get; set; }

        public string[] Files { get; set; }

        public int[] ProcessorIds { get; set; }

        public bool Paused { get; private set; }

        public void Pause()
        {
            Paused = true;
        }

        public Task CommitAsync(CommitJobOptions options)
        {
            return Task.Run(() => Queue.Jobs.Add(this), options.CancellationToken);
        }

        public void Delete()
        {
            Queue.Jobs.Remove(this);
        }
    }
}
