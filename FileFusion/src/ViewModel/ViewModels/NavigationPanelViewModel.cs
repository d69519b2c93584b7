/*
 * Keeps the navigation panel's breadcrumb in line with the current view. It handles the
 * UpdateBreadcrumb token that MainViewModel sends after view changes, maps the View to a localized
 * string from application resources and remembers the view so it can map it again when the
 * language changes. Its two commands only forward ChangeView and ToggleNavigationPanel through the
 * mediator.
 */
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbLanguage.Model;
using FileFusion.Model;
using FileFusion.Model.Enum;
using FileFusion.Model.Mediator;
using System;
using System.Windows;
using System.Windows.Input;

namespace FileFusion.ViewModel.ViewModels
{
    using View = FileFusion.Model.Enum.View;

    public class NavigationPanelViewModel : BaseViewModel
    {
        #region Members

        private IMediator mediator;
        /// <summary>
        /// The last view passed to UpdateBreadcrumb; it holds the default View value until the
        /// first update.
        /// </summary>
        private View currentView;

        #endregion Members

        #region Properties

        private string _breadcrumb;

        public string Breadcrumb
        {
            get { return _breadcrumb; }
            set { SetProperty(ref _breadcrumb, value); }
        }

        #endregion Properties

        #region Commands

        public ICommand ChangeViewCommand { get; set; }
        public ICommand ToggleNavigationPanelCommand { get; set; }

        #endregion Commands

        #region Constructors

        public NavigationPanelViewModel()
        {
            // Subscribed for the lifetime of the application language object; no unsubscribe is
            // shown.
            AbDefault.AbstractApplication.Language.LanguageChanged += UpdateBreadcrumbAfterLanguageChanged;

            mediator = Mediator.Instance;
            mediator.Register(MediatorToken.UpdateBreadcrumb, UpdateBreadcrumb);
            ChangeViewCommand = new RelayCommand(ChangeView);
            ToggleNavigationPanelCommand = new RelayCommand(ToggleNavPanel);
            // The starting text is the OneClick breadcrumb, although currentView is not set here.
            Breadcrumb = (string)Application.Current.Resources["FileFusion.Navigation.Breadcrumb.OneClick"];
        }

        /// <summary>
        /// Runs the mapping again, so the resources are looked up anew for the remembered view.
        /// </summary>
        private void UpdateBreadcrumbAfterLanguageChanged(LanguageMeta newLanguage)
        {
            UpdateBreadcrumb(currentView);
        }

        /// <summary>
        /// Null throws NullReferenceException and a payload that is not a View, for example an int,
        /// throws ArgumentException; both leave this handler before the breadcrumb is touched.
        /// </summary>
        private void UpdateBreadcrumb(object obj)
        {
            if(obj== null)
            {
                throw new NullReferenceException("Targetview is not set.");
            }

            if(obj.GetType() != typeof(View))
            {
                throw new ArgumentException("Object is not the expected type of View");
            }

            // Stored before the switch, so views that keep the old text are still the ones used on
            // a later language change.
            currentView = (View)obj;

            switch (currentView)
            {
                case View.OneClick:
                    Breadcrumb = (string)Application.Current.Resources["FileFusion.Navigation.Breadcrumb.OneClick"];
                    break;
                case View.Drives:
                    Breadcrumb = (string)Application.Current.Resources["FileFusion.Navigation.Breadcrumb.Drive"];
                    break;
                case View.Folders:
                    Breadcrumb = (string)Application.Current.Resources["FileFusion.Navigation.Breadcrumb.Folder"];
                    break;
                case View.Settings:
                    Breadcrumb = (string)Application.Current.Resources["FileFusion.Navigation.Breadcrumb.Settings"];
                    break;
                case View.Undo:
                    Breadcrumb = (string)Application.Current.Resources["FileFusion.Navigation.Breadcrumb.Undo"];
                    break;
                // These three keep the previous text: Folders → Deduplication still shows the
                // Folder breadcrumb.
                case View.Deduplication:
                case View.Report:
                case View.ExpertSettings:
                    break;
                case View.TrialExpired:
                    Breadcrumb = (string)Application.Current.Resources["FileFusion.Navigation.Breadcrumb.TrialExpired"];
                    break;
                case View.Deduplicator:
                    Breadcrumb = (string)Application.Current.Resources["FileFusion.Navigation.Breadcrumb.Deduplicator"];
                    break;
            }
        }

        #endregion Constructors

        #region Creator

        private void ToggleNavPanel(object obj)
        {
            mediator.NotifyColleagues(MediatorToken.ToggleNavigationPanel);
        }

        private void ChangeView(object obj)
        {
            // The command parameter must be a View; it is unboxed and sent on to
            // MainViewModel.ChangeView, and null or another type throws at the cast.
            mediator.NotifyColleagues(MediatorToken.ChangeView, (View)obj);
        }

        #endregion Creator
    }
}
