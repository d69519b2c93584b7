/*
 * Converts a byte count into a rounded value with a localized unit name for display. It divides by
 * 1024 until the value drops below one, then steps back one unit. Units from GB up keep two
 * decimals, and smaller ones are rounded to whole numbers. A false boolean parameter leaves out
 * the unit text. ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace WashFusion.ViewModel.Converter
{
    public class ByteConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // FindResource throws when a key is missing, so all nine unit strings must exist in
            // the application resources.
            string[] units = {(string) Application.Current.FindResource("WashFusion.Unit.Bytes"),
                (string) Application.Current.FindResource("WashFusion.Unit.KiloByte"),
                (string) Application.Current.FindResource("WashFusion.Unit.MegaByte"),
                (string) Application.Current.FindResource("WashFusion.Unit.GigaByte"),
                (string) Application.Current.FindResource("WashFusion.Unit.TeraByte"),
                (string) Application.Current.FindResource("WashFusion.Unit.PetaByte"),
                (string) Application.Current.FindResource("WashFusion.Unit.EtaByte"),
                (string) Application.Current.FindResource("WashFusion.Unit.ZettaByte"),
                (string) Application.Current.FindResource("WashFusion.Unit.YottaByte")};
            uint unitId = 0;
            double val = System.Convert.ToDouble(value);
            // Example: 1536 gives 1.5 after one division and unitId 1. The next division drops
            // below 1, so the value is multiplied back to 1.5 and the loop stops. The result is
            // kilobytes.
            for (int i = 0; i < units.Length; i++)
            {
                val = val / 1024;
                if (val < 1)
                {
                    val = val * 1024;
                    break;
                }
                unitId++;
            }

            // For zero, the first division already gives 0, so unitId stays 0 and the bytes unit
            // is used.
            if (val == 0)
            {
                if (parameter != null && parameter.GetType() == typeof(bool) && (bool)parameter == false)
                {
                    // On this path the double itself is returned, not a string, unlike the
                    // non-zero path.
                    return val;
                }
                else
                {
                    return val + " " + units[unitId];
                }
            }
            else
            {
                // unitId above 2 means GB or larger. Example: 1.5 KB is rounded with Math.Round's
                // default to-even rule and becomes "2" with the KB unit.
                if (unitId > 2)
                {
                    val = Math.Round(val, 2);
                }
                else
                {
                    val = Math.Round(val, 0);
                }

                if (parameter != null && parameter.GetType() == typeof(bool) && (bool)parameter == false)
                {
                    return val.ToString();
                }
                else
                {
                    return val + " " + units[unitId];
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
