// Stand-in for the host program's view framework: a view of a window runs its tasks on a
// background thread and hands work back to the window's dispatcher.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Print3dViewModel
{
    public enum ViewTaskStatus
    {
        Idle,
        Running
    }

    public class TaskStatusChangedEventArgs : EventArgs
    {
        public ViewTaskStatus TaskStatus { get; set; }
    }

    public interface IView
    {
        ViewTaskScheduler TaskScheduler { get; }

        void RunAsync(Action action);
    }

    public class ViewTaskScheduler
    {
        internal CancellationTokenSource Cancellation;
        internal Dispatcher Dispatcher;

        public event EventHandler<TaskStatusChangedEventArgs> TaskStatusChanged;

        public void Run(Action<CancellationToken> action)
        {
            OnTaskStatusChanged(ViewTaskStatus.Running);
            Task.Run(() => action(Cancellation.Token)).ContinueWith(t => Dispatcher.InvokeAsync(() => OnTaskStatusChanged(ViewTaskStatus.Idle)));
        }

        private void OnTaskStatusChanged(ViewTaskStatus status)
        {
            TaskStatusChanged?.Invoke(this, new TaskStatusChangedEventArgs { TaskStatus = status });
        }
    }

    public static class ViewFactory
    {
        public static IView CreateChainedView(IView owner, Window window)
        {
            var cancellation = CancellationTokenSource.CreateLinkedTokenSource(owner?.TaskScheduler.Cancellation.Token ?? CancellationToken.None);
            return new WindowView { TaskScheduler = new ViewTaskScheduler { Cancellation = cancellation, Dispatcher = window.Dispatcher } };
        }

        private class WindowView : IView
        {
            public ViewTaskScheduler TaskScheduler { get; set; }

            public void RunAsync(Action action)
            {
                TaskScheduler.Dispatcher.InvokeAsync(action);
            }
        }
    }

    public static class ViewHelper
    {
        public static void CleanupOnClose(Window window, IView view)
        {
            window.Closed += (sender, e) => view.TaskScheduler.Cancellation.Cancel();
        }
    }
}
