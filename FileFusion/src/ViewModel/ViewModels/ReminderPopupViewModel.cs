/*
 * Builds the reminder text from recorded savings. A positive total is formatted with ByteConverter
 * and inserted into the SaveHistorySpace resource string. Zero or less falls back to the fixed
 * SaveSpace text.
 */
using System.Windows;
using System.Globalization;
using AbCommons.ViewModels;
using FileFusion.Helper;
using WashFusion.ViewModel.Converter;

namespace FileFusion.ViewModel.ViewModels
{
    public class ReminderPopupViewModel : BaseViewModel
    {
        private long _historySavings;
        private string _infoText;

        public string InfoText
        {
            get { return _infoText; }
            set { SetProperty(ref _infoText, value); }
        }

        public long HistorySavings
        {
            get { return _historySavings; }
            set { SetProperty(ref _historySavings, value); }
        }

        public ReminderPopupViewModel()
        {
            HistoryHelper historyHelper = new HistoryHelper();
            HistorySavings = historyHelper.LoadHistorySavings();
            if (HistorySavings > 0)
            {
                ByteConverter byteConverter = new ByteConverter();
                // The converter is called directly, outside a binding, with a null parameter and
                // the current culture.
                string savedSpace = (string)byteConverter.Convert(HistorySavings, typeof(string), null, CultureInfo.CurrentCulture);
                InfoText = string.Format(Application.Current.TryFindResource("FileFusion.Reminder.SaveHistorySpace") as string, savedSpace);
            }
            else
            {
                InfoText = (string)Application.Current.Resources["FileFusion.Reminder.SaveSpace"];
            }
        }
    }
}
