/*
 * Converts a bound numeric value into a margin whose bottom is half the value minus 3; for
 * example, 20 gives Thickness(0, 1, 0, 7).
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Data;
using MyCtrlLib;


namespace ValmeMex.Model
{
    public class FirstLeafLineMarginConverter : IValueConverter
    {
        
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed double, or the unboxing cast throws; values below 6 give a
            // negative bottom margin.
            return new Thickness(0, 1, 0, (double)value / 2.0d - 3.0d);
        }
          
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
