using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using FileFusion.Model.Mediator;
using FileFusion.View.Controls;
using FileFusion.View.Controls.Dialogs;
using FileFusion.View.Views;
using FileFusion.ViewModel.ViewModels;
using FusionLogic.Models;
using WashFusion;
using WashFusion.ViewModel.ViewModels;
using Storyboard = System.Windows.Media.Animation.Storyboard;

namespace FileFusion.View.Windows;

using View = FileFusion.Model.Enum.View;

/// <summary>
///     Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow
{
    /// <summary>
    ///     field mediator. this field represents mediator which verlinks different views between each other
    /// </summary>
    private IMediator mediator;

    /// <summary>
    ///     Is true, if tutorial is opened. False, if tutorial is NOT opened
    /// </summary>
    private bool IsTutorial;

    /// <summary>
    /// IsOptimizing is true, if optimize process is running. False, if not.
    /// </summary>
    private bool IsOptimizing;

    /// <summary>
    ///     Constructor of MainWindow
    /// </summary>
    public MainWindow()
    {
        // InitializeComponent must run first: it creates the MainViewModel declared as the XAML
        // DataContext, which the next line casts and subscribes to, and the named elements used
        // below.
        InitializeComponent();

        ((MainViewModel)DataContext).ViewChanged += MainViewModel_ViewChanged;
        mediator = Mediator.Instance;

        // These handlers are registered on the shared mediator instance, so other views reach this
        // window only through these tokens.
        mediator.Register(MediatorToken.RaiseShutdownDialog, RaiseShutdownDialog);
        mediator.Register(MediatorToken.CloseShutdownDialog, CloseShutdownDialog);
        mediator.Register(MediatorToken.SetOptimizingFlag, SetOptimizingFlag);
        mediator.Register(MediatorToken.UnsetOptimizingFlag, UnsetOptimizingFlag);
        mediator.Register(MediatorToken.OpenTutorial, OpenTutorial);
        mediator.Register(MediatorToken.CloseTutorial, SetFlagCloseTutorial);
        mediator.Register(MediatorToken.RotateToggleButon, RotateToggleButton);
        mediator.Register(MediatorToken.BlockNavigation, BlockNavigation);
        mediator.Register(MediatorToken.UnblockNavigation, UnblockNavigation);
        // The window always opens on the one-click page, before any ViewChanged request arrives.
        PageSwitcher.ShowPage(new OneClickView());
        // The XAML gives CloseDialog no Visibility, so it would show at startup without this line.
        CloseDialog.Visibility = Visibility.Hidden;
        // The tutorial check waits for Loaded so the main window exists before the tutorial window
        // appears on top of it.
        Loaded += loaded;
        Closing += closing;
    }

    /// <summary>
    ///     Sets Visibility of ShutdownDialog to Hidden
    /// </summary>
    /// <param name="obj"></param>
    private void CloseShutdownDialog(object obj)
    {
        CloseDialog.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// RaiseShutdownDialog checks if the app is optimizing right now. If true, the dialog is raised, if false the app shuts down.
    /// </summary>
    /// <param name="obj"></param>
    private void RaiseShutdownDialog(object obj)
    {
        // During optimization a close request only shows the confirmation dialog; otherwise the
        // app exits at once.
        if (IsOptimizing)
        {
            CloseDialog.Visibility = Visibility.Visible;
        }
        else
        {
            Application.Current.Shutdown();
        }
    }

    /// <summary>
    /// UnsetOptimizingFlag represents the callback function which messages the closing of the optimisation process to this object
    /// </summary>
    /// <param name="obj"></param>
    private void UnsetOptimizingFlag(object obj)
    {
        IsOptimizing = false;
    }

    /// <summary>
    /// SetOptimizingFlag represents the callback function which messages that the optimisation process is starting
    /// </summary>
    /// <param name="obj"></param>
    private void SetOptimizingFlag(object obj)
    {
        IsOptimizing = true;
    }

    /// <summary>
    /// SetFlagCloseTutorial represents the callback function which messages with the mediator to this object that the tutorial was closed
    /// </summary>
    /// <param name="obj"></param>
    private void SetFlagCloseTutorial(object obj)
    {
        IsTutorial = false;
    }

    /// <summary>
    /// OpenTutorial represents the callback function which messages with the mediator to this object that the tutorial must be opened 
    /// </summary>
    /// <param name="obj"></param>
    private void OpenTutorial(object obj)
    {
        // IsTutorial keeps a second tutorial window from opening; it is cleared only by the
        // CloseTutorial message.
        if (!IsTutorial)
        {
            var tutorialWindow = new TutorialWindow(null);
            tutorialWindow.Owner = this;
            tutorialWindow.Show();
            IsTutorial = true;
        }
    }

    /// <summary>
    /// loaded shows the tutorial when the MainWindow is loaded and the settings ask for it
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void loaded(object sender, RoutedEventArgs e)
    {
        if (App.Settings.ShowTutorial)
        {
            App.Log.Info("Show Tutorial");
            ShowTutorial();
        }
    }

    /// <summary>
    /// closing keeps the MainWindow open while optimising and raises the ShutdownDialog instead, which asks first
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void closing(object sender, CancelEventArgs e)
    {
        if (IsOptimizing)
        {
            e.Cancel = true;
            mediator.NotifyColleagues(MediatorToken.RaiseShutdownDialog);
        }
    }

    /// <summary>
    /// UnblockNavigation represents the callback function which messages with the mediator to this object that the navigation must be unblocked
    /// </summary>
    /// <param name="obj"></param>
    public void UnblockNavigation(object obj)
    {
        ((Storyboard)ToggleNaviButton.Template.Resources["UnlockNavi"]).Begin(ToggleNaviButton,
            ToggleNaviButton.Template);
        // The storyboard key must exist in ToggleNaviButton's template resources; a missing key
        // gives null and Begin throws before IsEnabled changes.
        ToggleNaviButton.IsEnabled = true;
    }

    /// <summary>
    /// BlockNavigation represents the callback function which messages with the mediator to this object that the navigation must be blocked
    /// </summary>
    /// <param name="obj"></param>
    public void BlockNavigation(object obj)
    {
        ((Storyboard)ToggleNaviButton.Template.Resources["LockNavi"]).Begin(ToggleNaviButton,
            ToggleNaviButton.Template);
        // Same rule as UnblockNavigation: the LockNavi key must exist, or the button stays enabled
        // after the exception.
        ToggleNaviButton.IsEnabled = false;
    }

    /// <summary>
    ///     Callback function. Checks which viewmodel was triggered and shows the right usercontrol view view in pageswitcher
    /// </summary>
    /// <param name="view"> Enum which represents which viewmodel view sends the request </param>
    /// <param name="parameter"></param>
    /// <exception cref="ArgumentNullException"></exception>
    private void MainViewModel_ViewChanged(View view, object parameter)
    {
        // A View value with no case leaves this null, and ShowPage is then called with null.
        UserControl currentView = null;

        switch (view)
        {
            case View.Settings:
                currentView = new SettingsView();
                // Each visit to Settings creates a new view model, so no state carries over
                // between visits.
                currentView.DataContext = new SettingsViewModel();
                break;
            case View.OneClick:
                currentView = new OneClickView();
                break;
            case View.Drives:
                currentView = new DriveSelectionView();
                break;
            case View.Folders:
                currentView = new FolderSelectionView();
                break;
            case View.Undo:
                currentView = new UndoView();
                break;
            case View.ExpertSettings:
                currentView = new ExpertSettings();
                // The type check is exact, so a subclass of FusionConfiguration is rejected; a
                // wrong type throws ArgumentNullException just like null does.
                if (parameter != null && parameter.GetType() == typeof(FusionConfiguration))
                {
                    currentView.DataContext = new ExpertSettingsViewModel((FusionConfiguration)parameter);
                }
                else
                {
                    throw new ArgumentNullException("FusionConfiguration is missing or null");
                }

                break;
            case View.Deduplication:
                currentView = new DeduplicationView();
                // Deduplication has the same rule: the scan view cannot be shown without an exact
                // FusionConfiguration.
                if (parameter != null && parameter.GetType() == typeof(FusionConfiguration))
                {
                    currentView.DataContext = new DeduplicationViewModel((FusionConfiguration)parameter);
                }
                else
                {
                    throw new ArgumentNullException("FusionConfiguration is missing or null");
                }

                break;
            case View.Report:
                currentView = new ReportView();
                // Unlike the configuration views, a missing or mismatched Analytics does not
                // throw; the view is shown without its own view model.
                if (parameter != null && parameter.GetType() == typeof(Analytics))
                {
                    currentView.DataContext = new ReportViewModel((Analytics)parameter);
                }

                break;
            case View.TrialExpired:
                currentView = new TrialExpiredView();
                if (parameter != null && parameter.GetType() == typeof(Analytics))
                {
                    currentView.DataContext = new TrialExpiredViewModel((Analytics)parameter);
                }

                break;
            case View.TrialExpertSettings:
                currentView = new TrialExpertSettings();
                break;
            case View.Deduplicator:
                currentView = new WashFusion.View.Views.DeduplicatorView();
                break;
        }

        PageSwitcher.ShowPage(currentView);
    }

    /// <summary>
    /// Rotatestogglebutton represents the animationskript which rotates the buttons of the navigation
    /// </summary>
    /// <param name="obj"></param>
    public void RotateToggleButton(object obj)
    {
        // Expanded navigation rotates the arrow back to 0 degrees and collapsed rotates it to 180,
        // each over 0.3 s.
        if (Navigation.isNaviExpanded)
        {
            ((Storyboard)ToggleNaviButton.Template.Resources["RotateTo0"]).Begin(ToggleNaviButton,
                ToggleNaviButton.Template);
        }
        else
        {
            ((Storyboard)ToggleNaviButton.Template.Resources["RotateTo180"]).Begin(ToggleNaviButton,
                ToggleNaviButton.Template);
        }
    }

    /// <summary>
    /// SwitchToDialog shows the given page (an editor of the settings page) in the pageswitcher of the main window
    /// </summary>
    /// <param name="page"></param>
    public static void SwitchToDialog(UserControl page)
    {
        ((MainWindow)Application.Current.MainWindow).PageSwitcher.ShowPage(page);
    }

    /// <summary>
    /// open the reminder window
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void openWindow(object sender, RoutedEventArgs e)
    {
        // Each call opens a new reminder popup with no owner, and nothing limits how many are
        // open.
        var popup = new ReminderPopup();
        popup.Show();
    }

    /// <summary>
    /// opens the tutorial window on top of the other windows
    /// </summary>
    private void ShowTutorial()
    {
        var newWindow = new TutorialWindow(this);
        newWindow.Show();
        // Topmost is set after Show, so the tutorial stays above the main window once it is
        // visible.
        newWindow.Topmost = true;
        IsTutorial = true;
    }
}
