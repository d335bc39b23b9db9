/*
 * Commits an in-memory source job flagged for post-processing, fills a view model with one
 * selected file per command-line argument, shows the dialog modally, and then prints every job in
 * the queue.
 */
using System;
using System.IO;
using Monitor.Extensions;
using Print3d;
using Print3dViewModel;

namespace Example
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var queue = new Queue();
            Job source = queue.AddJob("Source");
            source.Flags = JobFlag.PostProcessing;
            source.ProcessorIds = new[] { 1, 2 };
            source.CommitAsync(new CommitJobOptions()).Wait();

            var viewModel = new PrintProcessJobViewModel { Name = "Built" };
            foreach (string path in args)
            {
                // Paths that name no existing file, such as directories, get a null size, because
                // FileInfo.Length would throw for them.
                long? size = File.Exists(path) ? new FileInfo(path).Length : (long?)null;
                viewModel.Files.Add(new PrintProcessJobViewModel.File { FullPath = Path.GetFullPath(path), Size = size, Selected = true });
            }

            // A null result prints nothing after the colon, because string concatenation turns
            // null into an empty string.
            bool? result = new PrintProcessJobDialog(null, source, viewModel).ShowDialog();
            Console.WriteLine("Dialog result: " + result);
            foreach (Job job in queue.Jobs)
            {
                Console.WriteLine($"{job.Name}: flags {job.Flags}, paused {job.Paused}, files {string.Join(", ", job.Files ?? new string[0])}");
            }
        }
    }
}
