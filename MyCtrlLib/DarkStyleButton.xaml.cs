using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MyCtrlLib
{
    /// <summary>
    /// A dark button that shows its Content. It is not a Button, so MouseLeftButtonDown reaches the
    /// caller's handler unhandled.
    /// </summary>
    public partial class DarkStyleButton : ContentControl
    {
        private static readonly Brush brNormal = new SolidColorBrush(Color.FromArgb(255, 0x3A, 0x3F, 0x44));
        private static readonly Brush brPressed = new SolidColorBrush(Color.FromArgb(255, 0x15, 0x17, 0x19));

        private bool bIsBtnEnable = true;
        private bool bIsToggle;

        public DarkStyleButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// False makes the button look disabled; callers check it before acting on a click.
        /// </summary>
        public bool IsBtnEnable
        {
            get { return bIsBtnEnable; }
            set
            {
                bIsBtnEnable = value;
                this.Opacity = bIsBtnEnable ? 1.0 : 0.4;
                this.Cursor = bIsBtnEnable ? Cursors.Hand : Cursors.Arrow;
            }
        }

        /// <summary>
        /// Shows a pressed look while true.
        /// </summary>
        public bool IsToggle
        {
            get { return bIsToggle; }
            set
            {
                bIsToggle = value;
                this.Background = bIsToggle ? brPressed : brNormal;
            }
        }
    }
}
