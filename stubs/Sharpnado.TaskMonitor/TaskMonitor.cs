// Stands in for the Sharpnado.TaskMonitor package (namespace Sharpnado.Tasks): watches a
// fire-and-forget task and hands its failure to TaskMonitorConfiguration.ErrorHandler.
using System;
using System.Threading.Tasks;

namespace Sharpnado.Tasks
{
    public interface ITaskMonitor
    {
    }

    public static class TaskMonitorConfiguration
    {
        /// <summary>Called with the monitor, a message and the exception when a monitored task faults.</summary>
        public static Action<ITaskMonitor, string, Exception> ErrorHandler { get; set; }
    }

    public class TaskMonitor : ITaskMonitor
    {
        private TaskMonitor()
        {
        }

        /// <summary>Starts watching the task; the caller does not wait for it.</summary>
        public static ITaskMonitor Create(Task task)
        {
            var monitor = new TaskMonitor();
            monitor.Watch(task);
            return monitor;
        }

        private async void Watch(Task task)
        {
            try
            {
                await task;
            }
            catch (OperationCanceledException) when (task.IsCanceled)
            {
                // A cancelled task is not a failure.
            }
            catch (Exception exception)
            {
                TaskMonitorConfiguration.ErrorHandler?.Invoke(this, "A monitored task failed.", exception);
            }
        }
    }
}

namespace Sharpnado.TaskMonitor
{
    // The app imports this namespace too; the package keeps its types in Sharpnado.Tasks.
    internal static class NamespaceHolder
    {
    }
}
