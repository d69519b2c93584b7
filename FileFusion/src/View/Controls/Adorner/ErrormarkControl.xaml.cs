/*
 * Shows the first validation error of a bound list as a text message. Assigning ValidationErrors
 * runs the static callback, which writes ErrorMessage, and that setter raises PropertyChanged so
 * bindings on ErrorMessage refresh.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FileFusion.View.Controls.Adorner
{
    /// <summary>
    /// Interaction logic for ErrormarkControl.xaml
    /// </summary>
    public partial class ErrormarkControl : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty ValidationErrorsProperty =
            DependencyProperty.Register("ValidationErrors",
                typeof(IList), typeof(ErrormarkControl),
                new PropertyMetadata(null, PropertyChangedCallback));

        private string _errorMessage;

        public IList ValidationErrors
        {
            get { return (IList)GetValue(ValidationErrorsProperty); }
            set { SetValue(ValidationErrorsProperty, value); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                // Skipping equal values means no PropertyChanged is raised when the message stays
                // the same, for example when one empty list replaces another.
                if (value == _errorMessage) return;
                _errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        public ErrormarkControl()
        {
            // In the designer the constructor returns before InitializeComponent, so the XAML
            // content is not loaded there.
            var designMode = DesignerProperties.GetIsInDesignMode(this);
            if (designMode) return;

            InitializeComponent();
        }

        private static void PropertyChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var p = dependencyObject as ErrormarkControl;
            if (p == null) return;
            if (dependencyPropertyChangedEventArgs.Property.Name == "ValidationErrors")
            {
                // A null value, or a list that is not an IList<ValidationError>, gives an empty
                // message. With two errors, only the first one's ErrorContent is shown.
                var newErrors = dependencyPropertyChangedEventArgs.NewValue as IList<ValidationError>;
                if (newErrors == null || newErrors.Count == 0) p.ErrorMessage = "";
                else p.ErrorMessage = newErrors[0].ErrorContent.ToString();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the check and
            // the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
