/*
 * Builds a new job from a chosen subset of an existing job's files and submits it to that job's
 * queue. The constructor chains a view to the owner, binds the view model and mirrors the view's
 * task status into Busy and BusyReason for binding. BuildClicked runs the submission as a
 * scheduled task that creates and fills the job, commits it, optionally deletes the source job and
 * then closes the dialog.
 */
using System.Linq;
using BPS.Telemetry;
using Materialise.Globalization;
using Print3d;
using Print3dViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.IO;

namespace Monitor.Extensions
{
    public partial class PrintProcessJobDialog : Window, INotifyPropertyChanged
    {
        private readonly Job _processJob;
        private readonly PrintProcessJobViewModel _viewModel;
        private readonly IView _view;

        public PrintProcessJobDialog(IView ownerView, Job processJob, PrintProcessJobViewModel viewModel)
        {
            InitializeComponent();

            _processJob = processJob;
            _viewModel = viewModel;
            _view = ViewFactory.CreateChainedView(ownerView, this);
            ViewHelper.CleanupOnClose(this, _view);

            // Any status other than Idle counts as busy, and BusyReason is cleared either way, so
            // the text set in BuildClicked lasts only until the next status change.
            _view.TaskScheduler.TaskStatusChanged += (sender, e) =>
            {
                if (e.TaskStatus == ViewTaskStatus.Idle)
                {
                    Busy = false;
                    BusyReason = null;
                }
                else
                {
                    Busy = true;
                    BusyReason = null;
                }
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(Busy)));
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(BusyReason)));
            };

            DataContext = viewModel;
        }

        /// <summary>
        /// The empty delegate lets the code raise PropertyChanged without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public bool Busy { get; set; }

        public string BusyReason { get; set; }

        private void BuildClicked(object sender, RoutedEventArgs e)
        {
            _view.TaskScheduler.Run(cancellationToken =>
            {
                // The task changes dialog state only through _view.RunAsync, here and when setting
                // DialogResult.
                _view.RunAsync(() =>
                {
                    BusyReason = "Submitting job...".LOCALIZE();
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(BusyReason)));
                });
                Job job = _processJob.Queue.AddJob(_viewModel.Name);
                // Directory is always set, and PostProcessing is the only flag copied from the
                // source job.
                job.Flags = JobFlag.Directory | (_processJob.Flags & JobFlag.PostProcessing);

                var files = new List<string>();
                foreach (PrintProcessJobViewModel.File file in _viewModel.Files.Where(f => f.Selected))
                {
                    // An entry with no Size is treated as a directory and is expanded recursively,
                    // skipping hidden files.
                    if (file.Size.HasValue)
                    {
                        files.Add(file.FullPath);
                    }
                    else
                    {
                        IEnumerable<string> directoryFiles = new DirectoryInfo(file.FullPath)
                            .EnumerateFiles("*", SearchOption.AllDirectories)
                            .Where(f => !f.Attributes.HasFlag(FileAttributes.Hidden))
                            .Select(f => f.FullName);
                        files.AddRange(directoryFiles);
                    }
                }
                // Distinct drops a path listed twice, such as a file selected on its own and also
                // inside a selected folder.
                job.Files = files.Distinct().ToArray();
                job.ProcessorIds = _processJob.ProcessorIds;

                if (_viewModel.InitiallyPaused)
                {
                    job.Pause();
                }
                // This blocks the task until the commit finishes; with an unlimited timeout, only
                // the cancellation token can end the wait early.
                job.CommitAsync(new CommitJobOptions { CancellationToken = cancellationToken, Timeout = TimeSpan.MaxValue }).GetAwaiter().GetResult();

                // If the commit throws, this line is never reached and the source job is kept.
                if (_viewModel.DeleteSourceJob)
                {
                    _processJob.Delete();
                }

                _view.RunAsync(() =>
                {
                    // Setting DialogResult closes the modal dialog.
                    DialogResult = true;
                });
            });
        }
    }
}
