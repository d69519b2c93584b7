using AbCommons.ViewModels;
using FusionLogic.Models;

namespace FileFusion.ViewModel.ViewModels
{
    /// <summary>
    /// The figures of a finished run for the report page.
    /// </summary>
    public class ReportViewModel : BaseViewModel
    {
        public Analytics Analytics { get; }

        public ReportViewModel(Analytics analytics)
        {
            Analytics = analytics;
        }
    }
}
