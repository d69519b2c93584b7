/*
 * Turns a scheduled reminder on or off in the task scheduler. IsReminder mirrors whether the entry
 * is enabled when the view model is built, and SetReminder flips that state by creating or
 * deleting the entry.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using AbAutostartManager;
using AbCommons.Helper;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbAutostartManager.Enum;
using AbAutostartManager.Model;
using FileFusion.Model.Mediator;
using AbAutostartManager.Model.TimeTriggers;
using AbDefault;

namespace FileFusion.ViewModel.ViewModels
{
    public class ReminderSettingsViewModel : BaseViewModel
    {

        private bool _isReminder;

        public bool IsReminder
        {
            get { return _isReminder; }
            set { SetProperty(ref _isReminder, value); }
        }

        public ICommand SetReminderCommand { get; set; }

        public ReminderSettingsViewModel()
        {
            SetReminderCommand = new RelayCommand(SetReminder);

            // The state is read from the scheduler rather than stored, so it reflects the entry
            // that exists at construction time.
            if (GetTaskSchedulerEntry().IsAutostartEnabled)
            {
                IsReminder = true;
            }
            else
            {
                IsReminder = false;
            }
        }


        private void SetReminder(object para)
        {
            var entry = GetTaskSchedulerEntry();
            // An enabled entry is deleted, otherwise one is created; IsReminder is set only after
            // the call, to the new state.
            if (entry.IsAutostartEnabled)
            {
                entry.DeleteEntry();
                IsReminder = false;
            }
            else
            {
                entry.CreateEntry();
                IsReminder = true;
            }
        }

        private AutostartTaskSchedulerEntry GetTaskSchedulerEntry()
        {
            // Each call builds a new descriptor that launches FileFusion.exe from the application
            // folder with "-remind -silent", using a daily trigger that starts now.
            DailyTimeTrigger dailyTrigger = new DailyTimeTrigger(DateTime.Now, 28, true);
            return AutostartEntryFactory.GetAutostartTaskSchedulerEntry(AbstractApplication.AppInformation, "FileFusion",
                Path.Combine(ApplicationPathHelper.GetApplicationPath(), "FileFusion.exe"), "-remind -silent", null, (string)Application.Current.Resources["FileFusion.TaskSchedulerDescription"],
                StartTrigger.Time, false, true, null, dailyTrigger
                );
        }
    }
}
