using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using WashFusion.Model;

namespace WashFusion.ViewModel.Converter
{
    public class CandidateColorConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gives each row a background that alternates per group. A row takes the colour of the row
        /// above when the group matches and flips when it differs. Example: groups 1,1,2,3,3 give
        /// white, white, grey, white, white. The row above must already have its BgColor set.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Order of Delivered Values: Current DeletionCandidate, CollectionView
            DeletionCandidate currentFile = values[0] as DeletionCandidate;
            // A row that has left the list is handed WPF's placeholder item instead of a candidate.
            if (currentFile == null) return Binding.DoNothing;
            DeletionCandidate previous = null;
            var collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(values[1]);

            int index;
            // This moves the current position of the collection's default view as a side effect.
            if (collectionView.MoveCurrentTo(currentFile))
            {
                index = collectionView.CurrentPosition;
                if(index > 0)
                {
                    collectionView.MoveCurrentToPrevious();
                    previous = ((DeletionCandidate)collectionView.CurrentItem);
                }                
            }
            else
            {
                // A row that is not in the view is painted black and does not take part in the
                // alternation.
                currentFile.BgColor = Brushes.Black;
                return Brushes.Black;
            }

            if (index > 0)
            {
                if (currentFile.Group == previous.Group)
                {
                    //Aktuelles Item hat dieselbe Gruppenzugehörigkeit wie das in der Liste vorherige -> Gleiche Hintergrundfarbe vergeben
                    if (previous.BgColor == Brushes.White)
                    {
                        currentFile.BgColor = Brushes.White;
                    }
                    else
                    {
                        currentFile.BgColor = new SolidColorBrush(Color.FromRgb(245, 243, 243));
                    }
                }
                //Aktuelles Item gehört zu anderer Gruppe wie vorheriges -> Hintergrund muss wechseln am besten mit dem Backgarund des Vorgängeritems
                else
                {
                    if (previous.BgColor == Brushes.White)
                    {
                        currentFile.BgColor = new SolidColorBrush(Color.FromRgb(245, 243, 243));
                    }
                    else
                    {
                        currentFile.BgColor = Brushes.White;
                    }
                }
            }
            else
            {
                //Erstes Item in der Liste
                currentFile.BgColor = Brushes.White;
            }
            return currentFile.BgColor;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
