// Stand-in for the outside library AbAutostartManager: AbAutostartManager.Model.AutostartTaskSchedulerEntry,
// handing the work to the TaskScheduler package (Microsoft.Win32.TaskScheduler).
using AbAutostartManager.Enum;
using AbAutostartManager.Model.TimeTriggers;
using Microsoft.Win32.TaskScheduler;

namespace AbAutostartManager.Model
{
    /// <summary>A task in the Windows task scheduler's root folder that starts a program.</summary>
    public class AutostartTaskSchedulerEntry
    {
        internal string Author, TaskName, ExecutablePath, Arguments, WorkingDirectory, Description, UserId;
        internal StartTrigger StartTrigger;
        internal bool RunElevated, StartWhenAvailable;
        internal DailyTimeTrigger TimeTrigger;

        /// <summary>Whether the task exists and is enabled.</summary>
        public bool IsAutostartEnabled
        {
            get
            {
                using (Task task = TaskService.Instance.GetTask(TaskName))
                {
                    return task != null && task.Enabled;
                }
            }
        }

        /// <summary>Creates the task, or replaces one of the same name.</summary>
        public void CreateEntry()
        {
            using (TaskDefinition definition = TaskService.Instance.NewTask())
            {
                definition.RegistrationInfo.Author = Author;
                definition.RegistrationInfo.Description = Description;
                definition.Principal.RunLevel = RunElevated ? TaskRunLevel.Highest : TaskRunLevel.LUA;
                definition.Settings.StartWhenAvailable = StartWhenAvailable;
                if (StartTrigger == StartTrigger.Time)
                {
                    definition.Triggers.Add(new DailyTrigger(TimeTrigger.DaysInterval) { StartBoundary = TimeTrigger.Start, Enabled = TimeTrigger.Enabled });
                }
                definition.Actions.Add(new ExecAction(ExecutablePath, Arguments, WorkingDirectory));
                TaskService.Instance.RootFolder.RegisterTaskDefinition(TaskName, definition, TaskCreation.CreateOrUpdate, UserId, null, TaskLogonType.InteractiveToken);
            }
        }

        /// <summary>Deletes the task; nothing happens when there is none.</summary>
        public void DeleteEntry()
        {
            TaskService.Instance.RootFolder.DeleteTask(TaskName, false);
        }
    }
}
