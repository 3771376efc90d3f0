using System;
using System.Windows;
using System.Windows.Controls;

namespace MyCtrlLib
{
    /// <summary>
    /// A number box with up and down arrows. Typing and the arrows keep the value within
    /// NumMinValue..NumMaxValue; a value set from code, and a bound set after it, keep the value
    /// as it is.
    /// </summary>
    public partial class NumericUpDownTextBox : UserControl
    {
        private double dNumValue;
        private bool bBuilding;
        private bool bShowingValue;

        /// <summary>
        /// Fires whenever the shown value changes, but not while the control is being built.
        /// </summary>
        public event EventHandler LabelTextChanged;

        public double NumMinValue { get; set; }
        public double NumMaxValue { get; set; }

        public NumericUpDownTextBox()
        {
            InitializeComponent();
            this.NumMinValue = 0;
            this.NumMaxValue = 100;
            ShowValue();
        }

        public double NumValue
        {
            get { return dNumValue; }
            set
            {
                if (dNumValue == value)
                {
                    return;
                }
                dNumValue = value;
                ShowValue();
                if (!bBuilding && LabelTextChanged != null)
                {
                    LabelTextChanged(this, EventArgs.Empty);
                }
            }
        }

        public override void BeginInit()
        {
            bBuilding = true;
            base.BeginInit();
        }

        public override void EndInit()
        {
            base.EndInit();
            bBuilding = false;
        }

        /// <summary>
        /// Writes the value into the box without reading it back as typed text.
        /// </summary>
        private void ShowValue()
        {
            bShowingValue = true;
            this.txt_Num.Text = dNumValue.ToString();
            this.txt_Num.CaretIndex = this.txt_Num.Text.Length;
            bShowingValue = false;
        }

        private double InBounds(double value)
        {
            return Math.Max(this.NumMinValue, Math.Min(this.NumMaxValue, value));
        }

        private void txt_Num_TextChanged(object sender, TextChangedEventArgs e)
        {
            double dTyped;
            if (!bShowingValue && double.TryParse(this.txt_Num.Text, out dTyped))
            {
                if (InBounds(dTyped) != dTyped)
                {
                    // Writing the text again raises this handler with the value in bounds.
                    this.txt_Num.Text = InBounds(dTyped).ToString();
                    this.txt_Num.CaretIndex = this.txt_Num.Text.Length;
                    return;
                }
                this.NumValue = dTyped;
            }
        }

        /// <summary>
        /// Text that is not a number goes back to the value.
        /// </summary>
        private void txt_Num_LostFocus(object sender, RoutedEventArgs e)
        {
            ShowValue();
        }

        private void btn_Up_Click(object sender, RoutedEventArgs e)
        {
            this.NumValue = InBounds(dNumValue + 1);
        }

        private void btn_Down_Click(object sender, RoutedEventArgs e)
        {
            this.NumValue = InBounds(dNumValue - 1);
        }
    }
}
