/*
 * Modal dialog that collects one device definition for a cabinet, either to add one or more copies
 * or to replace an existing device. The caller passes the device type, the cabinet's total and
 * used capacity, the mode and, for editing, the current device. Assigning DialogMode switches
 * buttons, colors and fields, and in Edit mode it copies the device's values into the form, so
 * server must already be set. The Add and Save handlers check the requested space against the free
 * space, build a new DeviceInCabinet into server, and set DialogResult to true. That closes the
 * dialog so the caller can read server and iAddServerNum.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using MyCtrlLib;
using ModelInfoLib;

namespace ValmeMex
{
    /// <summary>
    /// CustomizeDev.xaml 的互動邏輯
    /// </summary>
    public partial class CustomizeDev : Window
    {
        private string sDialogMode;   //'New' 'Edit'

        /// <summary>
        /// Holds the device being edited on entry and the newly built device after Add or Save
        /// succeeds.
        /// </summary>
        public DeviceInCabinet server { get; set; }
        public int iAddServerNum { get; set; }      //要加幾件Server
        public int iMaxSize { get; set; }           //Cabinet的最大空間
        public int iNowSize { get; set; }           //Cabinet現在的使用率
        public string Type { get; set; }             //是Server還是Storage
        public string DialogMode
        {
            get { return sDialogMode; }
            set
            {
                sDialogMode = value;
                // Any mode other than the two handled ones leaves the buttons, colors and fields
                // as the XAML defines them.
                switch (sDialogMode)
                {
                    case "New":
                        btn_Add.Visibility = System.Windows.Visibility.Visible;
                        btn_Save.Visibility = System.Windows.Visibility.Hidden;

                        txt_Title.Text = "BRIVERIA Energy Supervisor - Add";
                        bd_Title.Background = new SolidColorBrush(Color.FromArgb(255, 70, 130, 180));
                        Bg_Color1.Color = Color.FromArgb(255, 212, 224, 245);
                        Bg_Color2.Color = Color.FromArgb(255, 119, 167, 208);

                        num_SystemPower.NumValue=0;
                        num_Weight.NumValue = 0;
                        num_PowerCord.NumValue = 0;
                        num_Num.Visibility = System.Windows.Visibility.Visible;
  
                        break;
                    case "Edit":
                        btn_Add.Visibility = System.Windows.Visibility.Hidden;
                        btn_Save.Visibility = System.Windows.Visibility.Visible;

                        txt_Title.Text = "BRIVERIA Energy Supervisor - Edit";
                        bd_Title.Background = new SolidColorBrush(Color.FromArgb(255, 228, 179, 47));
                        Bg_Color1.Color = Color.FromArgb(255, 241, 225, 153);
                        Bg_Color2.Color = Color.FromArgb(255, 226, 171, 21);

                        txt_Name.Text = server.ModelName;
                        txt_AliasName.Text = server.AliasName;
                        // Sizes count from 1 while the combo box index counts from 0, so a device
                        // of size 2 selects the second item; size 0 gives -1, which clears the
                        // selection.
                        cmb_ServerSize.SelectedIndex = server.Size - 1;
                        num_SystemPower.NumValue = server.SystemPower;
                        num_Weight.NumValue = server.Weight;
                        num_PowerCord.NumValue = server.PowerCord;

                        // Editing replaces exactly one device, so the count field is hidden.
                        num_Num.Visibility = System.Windows.Visibility.Hidden;

                        break;
                }
            }
        }
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            this.Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// 客制化Windows的拖拉
        /// </summary>
        private void bd_title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.Cursor = Cursors.SizeAll;
            // DragMove must run while the left button is held, which this handler guarantees; the
            // cursor goes back to the arrow on button release.
            DragMove();
        }
        private void bd_title_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            this.Cursor = Cursors.Arrow;
        }

        public CustomizeDev(string type, int MaxSize, int NowSize, string Mode, DeviceInCabinet dev)
        {
            InitializeComponent();
            // New mode keeps this default name, while Edit mode overwrites it when DialogMode is
            // assigned below.
            txt_Name.Text = "Other Device";
            this.Type = type;
            this.iMaxSize = MaxSize;
            this.iNowSize = NowSize;
            // server must be assigned before DialogMode, because the Edit branch of that setter
            // reads its fields and would fail on a null device.
            this.server = dev;
            this.DialogMode = Mode;
        }
        /// <summary>
        /// 修改按鈕
        /// </summary>
        private void btn_Save_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The selected item's Tag is the space one device takes, multiplied by the count and
            // compared with the free space; for example, Tag 2 and count 3 need 6 units, which
            // fails when 42 total and 38 used leave 4. On failure this dialog stays open and shows
            // no message.
            if ((Convert.ToInt32((cmb_ServerSize.SelectedItem as ComboBoxItem).Tag) * num_Num.NumValue) <= (iMaxSize - iNowSize))
            {
                // A new object is built rather than changing the passed-in device, so the caller
                // only sees the change through server after DialogResult is true.
                server = new DeviceInCabinet(Type, txt_Name.Text, txt_AliasName.Text, (cmb_ServerSize.SelectedItem as ComboBoxItem).Content.ToString(), Convert.ToInt32((cmb_ServerSize.SelectedItem as ComboBoxItem).Tag)
                    , 0, num_SystemPower.NumValue, num_Weight.NumValue, (int)num_PowerCord.NumValue, "", "", 0, "", 0, "", 0, "", 0, null, "");
                this.DialogResult = true;
            }
        }
        /// <summary>
        /// 新增按鈕
        /// </summary>
        private void btn_Add_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((Convert.ToInt32((cmb_ServerSize.SelectedItem as ComboBoxItem).Tag) * num_Num.NumValue) <= (iMaxSize - iNowSize))
            {
                // The caller reads this count to know how many copies of server to place.
                iAddServerNum = (int)num_Num.NumValue;
                server = new DeviceInCabinet(this.Type, txt_Name.Text, txt_AliasName.Text, (cmb_ServerSize.SelectedItem as ComboBoxItem).Content.ToString(), Convert.ToInt32((cmb_ServerSize.SelectedItem as ComboBoxItem).Tag)
                    , 0, num_SystemPower.NumValue, num_Weight.NumValue, (int)num_PowerCord.NumValue, "N/A", "N/A", 0, "N/A", 0, "N/A", 0, "N/A", 0, null, "N/A");
                this.DialogResult = true;
            }
            else
            {
                ChildMsgBoxWithIcon msg = new ChildMsgBoxWithIcon();
                // An alpha of 80 out of 255 dims this dialog while the modal message box is shown.
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));

                msg.Title = "Add Device";
                msg.MsgType = "Information";
                msg.chk_Remark.Visibility = System.Windows.Visibility.Hidden;
                msg.CancelButton.Visibility = System.Windows.Visibility.Hidden;
                msg.txt_Content.Margin = new System.Windows.Thickness(10, 15, 10, 0);
                // For example, with 42 total and 40 used, the text ends with "only have 2
                // capacity."
                msg.txt_Content.Text = "Cabinet not have enough capacity for you to add these devices. Cabinet now only have "
                                        + (iMaxSize - iNowSize) + " capacity.";
                msg.Height = 166;
                msg.Width = 350;
                // The mask is restored however the message box is closed.
                msg.ShowDialog();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            }
        }
        /// <summary>
        /// 取消按鈕
        /// </summary>
        private void btn_Cancel_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
