/*
 * Maps a server type name to an icon for WPF binding. The icons come from a fixed table of images
 * loaded from application resources and shared by every converter instance. Each conversion
 * matches the value's text exactly against known type names and returns the matching table entry.
 * Names not in the table yield null, so the binding shows no icon.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace ValmeMex.Model
{
    public class ServerTypeIconConverter : IValueConverter
    {
        /// <summary>
        /// The switch below picks icons by index, so inserting or reordering entries here changes
        /// which icon each type gets.
        /// </summary>
        private static readonly BitmapImage[] iconList = new[] { 
            new BitmapImage(new Uri("/ValmeMex;component/Resource/1U.png",UriKind.Relative)), 
            new BitmapImage(new Uri("/ValmeMex;component/Resource/1U2N.png",UriKind.Relative)),
            new BitmapImage(new Uri("/ValmeMex;component/Resource/2U.png",UriKind.Relative)),
            new BitmapImage(new Uri("/ValmeMex;component/Resource/2U4N.png",UriKind.Relative)),
            new BitmapImage(new Uri("/ValmeMex;component/Resource/ESC.png",UriKind.Relative)),
            new BitmapImage(new Uri("/ValmeMex;component/Resource/5U.png",UriKind.Relative))};

        /// <summary>
        /// The icon of the last call; an unknown type sets it back to null.
        /// </summary>
        private BitmapImage icon;

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws here because ToString is called on it. Matching is
            // case-sensitive, so "1u" falls to the default case.
            switch (value.ToString())
            {
                case "1U":
                    this.icon = iconList[0];
                    break;
                case "1U2Node":
                    this.icon = iconList[1];
                    break;
                case "2U":
                    this.icon = iconList[2];
                    break;
                case "2U4Node":
                    this.icon = iconList[3];
                    break;
                case "ESC Series":
                    this.icon = iconList[4]; 
                    break;
                case "5U":
                    this.icon = iconList[5];
                    break;

                default:
                    this.icon = null;
                    break;
            }
            return this.icon;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Icons are never mapped back to type names.
            throw new NotSupportedException();
        }

        #endregion
    }
}
