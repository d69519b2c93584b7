/*
 * Reusable dialog body whose title, description, button labels, cancel-button visibility and two
 * commands are all dependency properties, so a host can set them in XAML or through bindings. None
 * of the properties has a change callback, so values pass straight to whatever binds them. Apart
 * from loading its XAML, the control has no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FileFusion.View.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for OperationDialog.xaml
    /// </summary>
    public partial class OperationDialog : UserControl
    {
        /// <summary>
        /// Title and description default to the empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty DialogTitleProperty =
            DependencyProperty.Register("DialogTitle", typeof(string), typeof(OperationDialog),
                new PropertyMetadata(""));

        public static readonly DependencyProperty DialogDescriptionProperty =
            DependencyProperty.Register("DialogDescription", typeof(string), typeof(OperationDialog),
                new PropertyMetadata(""));

        /// <summary>
        /// Both commands default to null until a host assigns them.
        /// </summary>
        public static readonly DependencyProperty ContinueCommandProperty =
            DependencyProperty.Register("ContinueCommand", typeof(ICommand), typeof(OperationDialog),
                new PropertyMetadata(null));

        public static readonly DependencyProperty CancelCommandProperty =
            DependencyProperty.Register("CancelCommand", typeof(ICommand), typeof(OperationDialog), new PropertyMetadata(null));

        /// <summary>
        /// The default label is looked up in the application resources only once, when the type's
        /// static fields are initialized. Changing that resource later does not change this
        /// default; only an explicit OperationLabel value overrides it.
        /// </summary>
        public static readonly DependencyProperty OperationLabelProperty =
            DependencyProperty.Register("OperationLabel", typeof(string), typeof(OperationDialog),
                new PropertyMetadata((string) Application.Current.Resources["FileFusion.Actions.Continue"]));

        /// <summary>
        /// Cancel visibility defaults to Visible, so a host has to set it explicitly to hide the
        /// cancel part.
        /// </summary>
        public static readonly DependencyProperty CancelVisibilityProperty =
            DependencyProperty.Register("CancelVisibility", typeof(Visibility), typeof(OperationDialog), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The same one-time resource lookup as OperationLabel, using the cancel key.
        /// </summary>
        public static readonly DependencyProperty CancelLabelProperty =
            DependencyProperty.Register("CancelLabel", typeof(string), typeof(OperationDialog),
                new PropertyMetadata((string)Application.Current.Resources["FileFusion.Actions.Cancel"]));

        /// <summary>
        /// These CLR wrappers only forward to GetValue and SetValue. WPF bindings and styles use
        /// the dependency property directly, so any logic added to these setters would not run for
        /// them.
        /// </summary>
        public string OperationLabel
        {
            get { return (string) GetValue(OperationLabelProperty); }
            set { SetValue(OperationLabelProperty, value); }
        }

        public string CancelLabel
        {
            get { return (string) GetValue(CancelLabelProperty); }
            set { SetValue(CancelLabelProperty, value); }
        }

        public ICommand CancelCommand
        {
            get { return (ICommand) GetValue(CancelCommandProperty); }
            set { SetValue(CancelCommandProperty, value); }
        }

        public ICommand ContinueCommand
        {
            get { return (ICommand) GetValue(ContinueCommandProperty); }
            set { SetValue(ContinueCommandProperty, value); }
        }

        public Visibility CancelVisibility
        {
            get { return (Visibility) GetValue(CancelVisibilityProperty); }
            set { SetValue(CancelVisibilityProperty, value); }
        }

        public string DialogTitle
        {
            get { return (string) GetValue(DialogTitleProperty); }
            set { SetValue(DialogTitleProperty, value); }
        }

        public string DialogDescription
        {
            get { return (string) GetValue(DialogDescriptionProperty); }
            set { SetValue(DialogDescriptionProperty, value); }
        }

        public OperationDialog()
        {
            InitializeComponent();
        }
    }
}
