/*
 * Opens a window at the given screen coordinates that shows a model's name and photo. The photo
 * path is built the same way as the front server image: dashes replace slashes and spaces in the
 * model name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ValmeMex
{
    /// <summary>
    /// Interaction logic for ShowImage.xaml
    /// </summary>
    public partial class ShowImage : Window
    {
        public ShowImage(string modelName, double x, double y)
        {
            InitializeComponent();
            this.Left = x;
            this.Top = y;
            txt_ModelName.Text = modelName;
            string path = System.IO.Directory.GetCurrentDirectory() + "/ModelPhoto/" + modelName.Replace('/', '-').Replace(' ', '-') + ".png";
            Uri uri = new Uri(path, UriKind.RelativeOrAbsolute);
            // A missing photo file shows no image.
            img_Model.Source = System.IO.File.Exists(path) ? new System.Windows.Media.Imaging.BitmapImage(uri) : null;
        }
    }
}
