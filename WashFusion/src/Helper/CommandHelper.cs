using AbDefault.ViewModel.Commands;
using WashFusion.ViewModel.Commands;

namespace WashFusion.Helper
{
    /// <summary>
    /// Shared single instances. Every binding to one of these fields uses the same command object
    /// and the same CanExecuteChanged event.
    /// </summary>
    public static class CommandHelper
    {
        /// <summary>
        ///     Provides Closing command for MainWindow
        /// </summary>
        public static readonly CloseApplicationCommand CloseApplication = new CloseApplicationCommand();

        /// <summary>
        ///     Provides ShowWindow command for MainWindow
        /// </summary>
        public static readonly ShowApplicationCommand ShowApplication = new ShowApplicationCommand();

        /// <summary>
        ///     Provides MinimizeWindow command for MainWindow
        /// </summary>
        public static readonly MinimizeApplicationCommand MinimizeApplication = new MinimizeApplicationCommand();

        /// <summary>
        ///     Provides MaximizeWindow command for MainWindow
        /// </summary>
        public static readonly ToggleApplicationSizeCommand ToggleApplication = new ToggleApplicationSizeCommand();

    }
}
