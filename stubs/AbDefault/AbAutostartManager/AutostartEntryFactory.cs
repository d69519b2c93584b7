// Stand-in for the outside library AbAutostartManager: AbAutostartManager.AutostartEntryFactory.
using AbAutostartManager.Enum;
using AbAutostartManager.Model;
using AbAutostartManager.Model.TimeTriggers;
using AbCommons.Models;

namespace AbAutostartManager
{
    public static class AutostartEntryFactory
    {
        /// <summary>
        /// Describes a scheduler task named taskName that starts executablePath with arguments (in
        /// workingDirectory, null for none) as userId (null: the current user), written by the
        /// program's company; nothing is created until CreateEntry.
        /// </summary>
        public static AutostartTaskSchedulerEntry GetAutostartTaskSchedulerEntry(AppInformation appInformation, string taskName,
            string executablePath, string arguments, string workingDirectory, string description, StartTrigger startTrigger,
            bool runElevated, bool startWhenAvailable, string userId, DailyTimeTrigger timeTrigger)
        {
            return new AutostartTaskSchedulerEntry
            {
                Author = appInformation.CompanyName, TaskName = taskName, ExecutablePath = executablePath, Arguments = arguments,
                WorkingDirectory = workingDirectory, Description = description, StartTrigger = startTrigger, RunElevated = runElevated,
                StartWhenAvailable = startWhenAvailable, UserId = userId, TimeTrigger = timeTrigger
            };
        }
    }
}
