/*
 * Converts a cabinet device into the path of its photo under ModelPhoto in the current working
 * directory, for a one-way WPF binding. A server gets a per-model image named after its model name
 * with slashes and spaces turned into dashes. The application-wide CabinetSide resource picks
 * between the front image and the rear image, which carries an _R suffix. Network devices and
 * storage servers each share one fixed image, and any other device type gets an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ModelInfoLib;

namespace ValmeMex.Model
{
    public class ModelNameToImageSourcePathConverter:IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value falls through to return no image.
            if (value != null)
            {
                // The cast throws if the bound value is not a DeviceInCabinet.
                DeviceInCabinet deviceInfo = (DeviceInCabinet)value;
                string path = "";
                if (deviceInfo.DeviceType.Equals("Server"))
                {
                    // Any CabinetSide value other than frnt or rear falls back to the front image.
                    switch (System.Windows.Application.Current.Resources["CabinetSide"].ToString())
                    {
                        case "frnt":
                            path = System.IO.Directory.GetCurrentDirectory() + "/ModelPhoto/" + deviceInfo.ModelName.Replace('/', '-').Replace(' ', '-') + ".png";
                            break;
                        case "rear":
                            // For example, model "AB 12/3" on the rear side maps to
                            // ModelPhoto/AB-12-3_R.png.
                            path = System.IO.Directory.GetCurrentDirectory() + "/ModelPhoto/" + deviceInfo.ModelName.Replace('/', '-').Replace(' ', '-') + "_R.png";
                                break;
                        default:
                            path = System.IO.Directory.GetCurrentDirectory() + "/ModelPhoto/" + deviceInfo.ModelName.Replace('/','-').Replace(' ', '-') + ".png";
                            break;
                    }
                    return path;
                }
                else
                {
                    switch (deviceInfo.DeviceType)
                    {
                        case "Network Device":
                            path = System.IO.Directory.GetCurrentDirectory() + "/ModelPhoto/Network.png";
                            break;
                        case "Storage Server":
                            path = System.IO.Directory.GetCurrentDirectory() + "/ModelPhoto/Storage.png";
                            break;
                    }
                    return path;
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way conversion is supported.
            throw new NotSupportedException();
        }

        #endregion
    }
}
