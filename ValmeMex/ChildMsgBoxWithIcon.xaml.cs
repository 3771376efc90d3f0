using System.Windows;

namespace ValmeMex
{
    /// <summary>
    /// The program's message box: OK closes it with DialogResult true, Cancel with false.
    /// </summary>
    public partial class ChildMsgBoxWithIcon : Window
    {
        private string sMsgType = "Information";

        public ChildMsgBoxWithIcon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// "Information" or "Warning"; shows the matching icon.
        /// </summary>
        public string MsgType
        {
            get { return sMsgType; }
            set
            {
                sMsgType = value;
                this.ico_Warning.Visibility = sMsgType == "Warning" ? Visibility.Visible : Visibility.Collapsed;
                this.ico_Information.Visibility = sMsgType == "Warning" ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
