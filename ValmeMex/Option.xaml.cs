/*
 * Settings dialog for currency, price per watt, energy bill visibility and supply voltage. Each
 * property setter stores its value and pushes it into the matching control, so the constructor
 * fills the form by assigning the properties. OK validates the price text, reads every control
 * back through the same setters and sets DialogResult to true, after which the caller reads the
 * properties. A price that is not a number shows a warning and keeps the dialog open with the
 * previous property values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using ModelInfoLib;

namespace ValmeMex
{
    /// <summary>
    /// Option.xaml 的互動邏輯
    /// </summary>
    public partial class Option : Window
    {
        private string sCurrency = "";
        private double dDollarOfWatt;
        private bool bIsEnergyChargeVisible;
        /// <summary>
        /// 220 is kept when a caller never assigns PowerVoltage.
        /// </summary>
        private int iPowerVoltage = 220;

        public string Currency
        {
            get { return sCurrency; }
            set
            {
                sCurrency = value;
                txt_Currency.Text = sCurrency;
            }
        }
        public double DollarOfWatt
        {
            get { return dDollarOfWatt; }
            set
            {
                dDollarOfWatt = value;
                txt_DollarWatt.Text = dDollarOfWatt.ToString();
            }
        }
        public bool IsEnergyChargeVisible
        {
            get { return bIsEnergyChargeVisible; }
            set
            {
                bIsEnergyChargeVisible = value;
                chk_ShowEnergyBill.IsChecked = bIsEnergyChargeVisible;
            }
        }
        public int PowerVoltage
        {
            get { return iPowerVoltage; }
            set
            {
                iPowerVoltage = value;
                // Only 200, 208, 220, 230 and 240 change the combo box, for example 230 selects
                // the fourth item; any other value is still stored but leaves the current
                // selection as it is.
                switch (iPowerVoltage)
                {
                    case 200:
                        cmb_PowerVo.SelectedIndex = 0;
                        break;
                    case 208:
                        cmb_PowerVo.SelectedIndex = 1;
                        break;
                    case 220:
                        cmb_PowerVo.SelectedIndex = 2;
                        break;
                    case 230:
                        cmb_PowerVo.SelectedIndex = 3;
                        break;
                    case 240:
                        cmb_PowerVo.SelectedIndex = 4;
                        break;
                }
            }
        }
        public Option(string _Currency, double _DollarOfWatt, bool _IsEnergyChargeVisible, int _PowerVoltage)
        {
            InitializeComponent();

            Currency = _Currency;
            DollarOfWatt = _DollarOfWatt;
            IsEnergyChargeVisible = _IsEnergyChargeVisible;
            PowerVoltage = _PowerVoltage;
        }
        private void btn_Cancel(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a dialog shown with ShowDialog closes it, and the caller
            // should ignore the properties in this case.
            DialogResult = false;
        }
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                double temp;
                // A failed parse such as "abc" is turned into a FormatException so it reaches the
                // same warning path as a failed conversion.
                if (!double.TryParse(txt_DollarWatt.Text, out temp))
                {
                    throw new FormatException();
                }
                // These assignments run only after the price text has parsed, so a rejected entry
                // leaves every property unchanged.
                Currency = txt_Currency.Text;
                DollarOfWatt = Convert.ToDouble(txt_DollarWatt.Text);
                IsEnergyChargeVisible = chk_ShowEnergyBill.IsChecked.Value;
                // This relies on the selected item's Tag holding the voltage number, so the
                // PowerVoltage setter reselects the same item.
                PowerVoltage = Convert.ToInt32((cmb_PowerVo.SelectedValue as ComboBoxItem).Tag);
                DialogResult = true;
                this.Close();
            }
            catch (FormatException)
            {
                ChildMsgBoxWithIcon msg = new ChildMsgBoxWithIcon();
                // An alpha of 80 out of 255 dims the dialog while the warning is shown.
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));

                msg.Title = "BRIVERIA Energy Supervisor";
                msg.MsgType = "Warning";
                msg.chk_Remark.IsChecked = false;
                msg.chk_Remark.Visibility = System.Windows.Visibility.Hidden;
                msg.CancelButton.Visibility = System.Windows.Visibility.Hidden;
                msg.txt_Content.Margin = new System.Windows.Thickness(10, 15, 10, 0);
                msg.txt_Content.Text = "Dollar / Watt Value abnormal!";
                msg.Height = 150;
                msg.Width = 350;
                // The mask is restored however the message box is closed.
                msg.ShowDialog();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            }
        }
    }
}
