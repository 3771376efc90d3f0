/*
 * Converts a bound numeric value into a line offset of half the value rounded up, plus 3; for
 * example, 15 gives Ceiling(7.5) + 3 = 11.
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
    public class TreeViewItemToLineTranslateTransformFactor : IValueConverter
    {
        #region IValueConverter Members
         
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Math.Ceiling((double)value / 2.0d) + 3.0d;
        }
          
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter, since converting back throws.
            throw new NotSupportedException();
        }

        #endregion
    }
}
