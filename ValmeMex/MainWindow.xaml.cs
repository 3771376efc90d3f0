/*
 * Runs the main window of a rack-planning tool: an embedded device catalogue is unpacked to a temp
 * file and loaded into three series trees, and the user places devices in a 24U or 42U cabinet
 * whose power, heat, current, weight and yearly cost are totalled. Settings are HKLM registry
 * values read on every property access, and each setter writes its value and refreshes what it
 * affects. Every cabinet change goes through this.cabinet and then RefreshCabinet, which rebinds
 * both device lists, clears the detail panel and recomputes the totals. Modal dialogs dim the
 * window through OpacityMask and report back in their Closed handlers.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using System.Threading;
using ModelInfoLib;
using Data = System.Windows.Data;

using ValmeMex.Model;

using System.Reflection;

namespace ValmeMex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Registry
        /// <summary>
        /// Registry path of the settings key under HKEY_LOCAL_MACHINE. Each settings property tries
        /// this path first when it opens the key.
        /// </summary>
        const string GUID_SUBKEY_32 = @"SOFTWARE\BRIVERIA\AES\";

        /// <summary>
        /// Fallback path, used when the first one does not open. On 64-bit Windows, keys written by
        /// 32-bit programs sit under Wow6432Node, so the same settings may be found only here.
        /// </summary>
        const string GUID_SUBKEY_64 = @"SOFTWARE\Wow6432Node\BRIVERIA\AES\";
        #endregion

        #region singleoff_MUTEX
        //多重執行序互斥物件管理類別與功能 MUTEX
        public const string MUTEX_APPNAME = "ASUSAES";
        /// <summary>
        /// Named mutex, created and owned in CheckMutex. It is held in a field so it stays
        /// referenced for as long as the window lives.
        /// </summary>
        private Mutex m_muForCheck;
        #endregion
        /// <summary>
        /// Name of the temp subfolder that receives the unpacked catalogue. The constructor
        /// replaces it with the current tick count before unpacking, so only the early exit of a
        /// second instance still uses this initial value.
        /// </summary>
        private string randomFileFolder = "AES";
        /// <summary>
        /// Device catalogue read from the unpacked temp file. RefreshTreeNode groups its
        /// listModelDeviceInfo into the series trees, and the edit handlers search it by model
        /// name.
        /// </summary>
        public ModelDeviceInfoPackage package { get; set; }
        /// <summary>
        /// Devices placed in the cabinet. Both device lists bind to its listDeviceInCabinet, and
        /// loading a config file replaces the whole object.
        /// </summary>
        public DeviceInCabinetPackage cabinet { get; set; }
        /// <summary>
        /// Totals written by UpdatePowerReport and handed to the Excel export.
        /// </summary>
        public CabinetReport report { get; set; }
        private ChildMsgBoxWithIcon msgbox_Clear;
        private Option dialogOption;
        private ChildMsgBoxWithIcon msgbox_Exit;
        /// <summary>
        /// Add dialog kept in a field so dialogPopup_Closed can read its result. It is replaced on
        /// every double click in the catalogue trees.
        /// </summary>
        private Popup dialogPopup;
        private CustomizeDev dialogOther;
        /// <summary>
        /// Drag source, recorded on left-button press over a device image or label and cleared on
        /// release.
        /// </summary>
        private DeviceInCabinet devDrag;
        /// <summary>
        /// Preview window, opened when the pointer enters a device image and closed when it leaves.
        /// </summary>
        private ShowImage showImage;
        /// <summary>
        /// The edit dialogs and editDev are kept from the moment an editor opens until its Closed
        /// handler runs, because that handler needs editDev.Index.
        /// </summary>
        private Popup dialogEditPopup;
        private CustomizeDev dialogEditCustomizeDev;
        private DeviceInCabinet editDev;
        /// <summary>
        /// Rack units in use, summed in RefreshCabinet over the Size of every cabinet device. It is
        /// passed to the add and edit dialogs and checked before switching to a 24U rack.
        /// </summary>
        public int SizeInCabinet;
        public bool bWinModeMax;

        #region Properties

        /// <summary>
        /// PowerVoltage (Formate : Positive Integer)
        /// </summary>
        public int PowerVoltage
        {
            // Reads the Voltage value on every access, starting from 110. Registry failures are
            // traced and leave that default. When the key exists but has no Voltage value,
            // GetValue returns the empty string, the int cast throws, and 110 is returned as well.
            get
            {
                int PowerVoltage = 110;
                try
                {
                    Microsoft.Win32.RegistryKey rkReg = Microsoft.Win32.Registry.LocalMachine;
                    Microsoft.Win32.RegistryKey rk = rkReg.OpenSubKey(GUID_SUBKEY_32, false);
                    if (rk == null)
                    {
                        rk = rkReg.OpenSubKey(GUID_SUBKEY_64);
                    }

                    if (rk != null)
                    {
                        // The setter writes an int, which the registry stores as a DWORD, so the
                        // cast to int matches what SetValue wrote.
                        object value = rk.GetValue("Voltage", string.Empty);
                        rk.Close();
                        PowerVoltage = (int)value;
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.Message.ToString());
                }
                return PowerVoltage;
            }
            // Writes the value to whichever settings key opens writable, then refreshes the
            // selected device's figures and the cabinet totals. The refresh runs even when the
            // write failed, in which case the getter still returns the old value.
            set
            {
                try
                {
                    Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.LocalMachine;
                    rkey = rkey.OpenSubKey(GUID_SUBKEY_32, true);
                    if (rkey == null)
                    {
                        rkey = Microsoft.Win32.Registry.LocalMachine;
                        rkey = rkey.OpenSubKey(GUID_SUBKEY_64, true);
                    }
                    // If neither path opened, rkey is still null here, so this call throws and the
                    // catch below only traces it.
                    rkey.SetValue("Voltage", value);
                    rkey.Close();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.Message.ToString());
                }

                ReloadSetting_PowerVoltage();
            }
        }

        /// <summary>
        /// Cabinet Size
        /// </summary>
        public int CabinetSize
        {
            // Same lookup as PowerVoltage, with 42 as the fallback. A missing value or a failure
            // gives 42. A stored value other than 24 or 42 is returned as it is, and
            // ReloadSetting_CabinetSize then matches no case for it.
            get
            {
                int CabinetSize = 42;
                try
                {

                    Microsoft.Win32.RegistryKey rkReg = Microsoft.Win32.Registry.LocalMachine;
                    Microsoft.Win32.RegistryKey rk = rkReg.OpenSubKey(GUID_SUBKEY_32, false);
                    if (rk == null)
                    {
                        rk = rkReg.OpenSubKey(GUID_SUBKEY_64);
                    }

                    if (rk != null)
                    {
                        object value = rk.GetValue("CabinetSize", string.Empty);
                        rk.Close();
                        CabinetSize = (int)value;
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.Message.ToString());
                }
                return CabinetSize;
            }
            // Stores the rack height as a DWORD, then reapplies the cabinet image, margin and menu
            // checks through ReloadSetting_CabinetSize, which reads the value back from the
            // registry.
            set
            {
                try
                {
                    Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.LocalMachine;
                    rkey = rkey.OpenSubKey(GUID_SUBKEY_32, true);
                    if (rkey == null)
                    {
                        rkey = Microsoft.Win32.Registry.LocalMachine;
                        rkey = rkey.OpenSubKey(GUID_SUBKEY_64, true);
                    }
                    rkey.SetValue("CabinetSize", value);
                    rkey.Close();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.Message.ToString());
                }

                ReloadSetting_CabinetSize();
            }
        }

        /// <summary>
        /// Dollar to Per year per 1 Watt
        /// </summary>
        public double DollarOfWatt
        {
            // Yearly cost per watt, starting from 24.3. The setter stores a double, which the
            // registry keeps as text, so the getter converts with ToString and double.Parse. An
            // empty or unparsable value throws, is traced, and leaves 24.3. Both ToString and
            // Parse use the current culture, so a value written on the same machine parses back.
            get
            {
                double DollarOfWatt = 24.3;
                try
                {
                    Microsoft.Win32.RegistryKey rkReg = Microsoft.Win32.Registry.LocalMachine;
                    Microsoft.Win32.RegistryKey rk = rkReg.OpenSubKey(GUID_SUBKEY_32, false);
                    if (rk == null)
                    {
                        rk = rkReg.OpenSubKey(GUID_SUBKEY_64);
                    }

                    if (rk != null)
                    {
                        object value = rk.GetValue("DollarWatt", string.Empty);
                        rk.Close();
                        DollarOfWatt = double.Parse(value.ToString());
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.Message.ToString());
                }
                return DollarOfWatt;
            }
            // Only the report is recomputed, because the per-watt rate feeds nothing but
            // TotalEnergyBill.
            set
            {
                try
                {
                    Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.LocalMachine;
                    rkey = rkey.OpenSubKey(GUID_SUBKEY_32, true);
                    if (rkey == null)
                    {
                        rkey = Microsoft.Win32.Registry.LocalMachine;
                        rkey = rkey.OpenSubKey(GUID_SUBKEY_64, true);
                    }
                    rkey.SetValue("DollarWatt", value);
                    rkey.Close();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.Message.ToString());
                }

                UpdatePowerReport();
            }
        }

        /// <summary>
        /// Currency
        /// </summary>
        public string Currency
        {
            // Currency name read as a string, with "NTD" as the fallback when the key cannot be
            // opened. If the key opens but has no Currency value, the empty-string default passes
            // the string cast, so "" is returned rather than "NTD".
            get
            {
                string Currency = "NTD";
                try
                {
                    Microsoft.Win32.RegistryKey rkReg = Microsoft.Win32.Registry.LocalMachine;
                    Microsoft.Win32.RegistryKey rk = rkReg.OpenSubKey(GUID_SUBKEY_32, false);
                    if (rk == null)
                    {
                        rk = rkReg.OpenSubKey(GUID_SUBKEY_64);
                    }

                    if (rk != null)
                    {
                        object value = rk.GetValue("Currency", string.Empty);
                        rk.Close();
                        Currency = (string)value;
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.Message.ToString());
                }
                return Currency;
            }
            // Refreshes the label first and then the report, so both the "/Year" caption and the
            // totals show the new name.
            set
            {
                try
                {
                    Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.LocalMachine;
                    rkey = rkey.OpenSubKey(GUID_SUBKEY_32, true);
                    if (rkey == null)
                    {
                        rkey = Microsoft.Win32.Registry.LocalMachine;
                        rkey = rkey.OpenSubKey(GUID_SUBKEY_64, true);
                    }
                    rkey.SetValue("Currency", value);
                    rkey.Close();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.Message.ToString());
                }

                ReloadSetting_Currency();
                UpdatePowerReport();
            }
        }

        /// <summary>
        /// Whether the start-up notice is shown, stored as the text of a bool. The default true is
        /// returned when the key is missing, and also when the value is absent or is not
        /// "True"/"False", because Convert.ToBoolean then throws and the catch keeps the default.
        /// </summary>
        public bool IsVisibleFirstMessage
        {
            get
            {
                bool IsVisibleFirstMessage = true;
                try
                {
                    Microsoft.Win32.RegistryKey rkReg = Microsoft.Win32.Registry.LocalMachine;
                    Microsoft.Win32.RegistryKey rk = rkReg.OpenSubKey(GUID_SUBKEY_32, false);
                    if (rk == null)
                    {
                        rk = rkReg.OpenSubKey(GUID_SUBKEY_64);
                    }

                    if (rk != null)
                    {
                        object value = rk.GetValue("MessageDialog", string.Empty);
                        rk.Close();
                        IsVisibleFirstMessage = Convert.ToBoolean(value);
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.Message.ToString());
                }
                return IsVisibleFirstMessage;
            }
            // Saves the flag without touching the view. Window_Loaded reads it only at start-up.
            set
            {
                try
                {
                    Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.LocalMachine;
                    rkey = rkey.OpenSubKey(GUID_SUBKEY_32, true);
                    if (rkey == null)
                    {
                        rkey = Microsoft.Win32.Registry.LocalMachine;
                        rkey = rkey.OpenSubKey(GUID_SUBKEY_64, true);
                    }
                    rkey.SetValue("MessageDialog", Convert.ToBoolean(value));
                    rkey.Close();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Whether the energy charge row is visible. It is stored like IsVisibleFirstMessage but
        /// defaults to false, so a missing or unreadable value hides the row.
        /// </summary>
        public bool IsVisibleEnergyChargeField
        {
            get
            {
                bool IsVisibleEnergyChargeField = false;
                try
                {
                    Microsoft.Win32.RegistryKey rkReg = Microsoft.Win32.Registry.LocalMachine;
                    Microsoft.Win32.RegistryKey rk = rkReg.OpenSubKey(GUID_SUBKEY_32, false);
                    if (rk == null)
                    {
                        rk = rkReg.OpenSubKey(GUID_SUBKEY_64);
                    }

                    if (rk != null)
                    {
                        object value = rk.GetValue("EnergyCharge", string.Empty);
                        rk.Close();
                        IsVisibleEnergyChargeField = Convert.ToBoolean(value);
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.Message.ToString());
                }
                return IsVisibleEnergyChargeField;
            }
            // After storing, ReloadSetting_EnergyChargeField reads the flag back from the registry
            // and resizes the grid row.
            set
            {
                try
                {
                    Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.LocalMachine;
                    rkey = rkey.OpenSubKey(GUID_SUBKEY_32, true);
                    if (rkey == null)
                    {
                        rkey = Microsoft.Win32.Registry.LocalMachine;
                        rkey = rkey.OpenSubKey(GUID_SUBKEY_64, true);
                    }
                    rkey.SetValue("EnergyCharge", Convert.ToBoolean(value));
                    rkey.Close();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.Message.ToString());
                }

                ReloadSetting_EnergyChargeField();
            }
        }

        /// <summary>
        /// 視窗讀取模式
        /// </summary>
        /// <value>WinModeMax</value>
        /// <returns>Max, Normal</returns>
        public bool WinModeMax
        {
            // Plain field rather than a registry setting, so the window mode always starts from
            // what the constructor sets.
            get
            {
                return bWinModeMax;
            }
            // Besides resizing the window, this publishes "Max" or "Normal" as the application
            // resource WinMode. ReloadSetting_CabinetSize reads that resource to place the 24U
            // image, so it must be set before the first cabinet size reload.
            set
            {
                bWinModeMax = value;
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

                Application.Current.Resources["WinMode"] = bWinModeMax ? "Max" : "Normal";

                WindowState = bWinModeMax ? System.Windows.WindowState.Maximized : System.Windows.WindowState.Normal;
            }
        }

        public static int Bits
        {
            get
            {
                // Pointer width of the running process in bits: 32 when IntPtr.Size is 4, and 64
                // when it is 8.
                return (IntPtr.Size * 8);
            }
        }
        #endregion
        #region Constructor/Destructor

        /// <summary>
        /// 預設
        /// </summary>
        public MainWindow()
        {
            // 檢查MUTEX，如果重覆啟動就結束程序
            if (!CheckMutex())
            {
                // A second instance closes at once. Because randomFileFolder has not been replaced
                // yet, the clean-up looks in the initial "AES" temp folder. The return skips
                // InitializeComponent and all loading.
                this.Close();
                CleanTempData();
                return;
            }


            // Named controls exist only after InitializeComponent, so every settings reload below
            // must follow it.
            InitializeComponent();
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            // The tick count gives this run a temp folder name of its own for the unpacked
            // catalogue.
            this.randomFileFolder = DateTime.Now.Ticks.ToString();

            // Setting the window mode first defines the WinMode resource that
            // ReloadSetting_CabinetSize needs inside InitLoadSetting.
            this.WinModeMax = true;
            // Runs while cabinet is still null. ReloadSetting_PowerVoltage checks for that and
            // skips the power report, which RefreshCabinet builds a few lines later.
            InitLoadSetting();

            this.package = new ModelDeviceInfoPackage();
            this.cabinet = new DeviceInCabinetPackage();
            this.report = new CabinetReport();
            // Catalogue path: the embedded resource bytes go to a temp file, LoadPackageInfo reads
            // them into package and deletes the file, and RefreshCabinet then binds the empty
            // cabinet and shows zero totals.
            UnpackInfoToTemp();
            LoadPackageInfo();
            RefreshCabinet();
            // Both side toggles start on the front. CabinetSide also publishes the CabinetSide
            // application resource.
            CabinetSide = "frnt";
            this.SwitchPhoto = "frnt";
            //App Version
            Assembly asm = Assembly.GetExecutingAssembly();
            AssemblyName asmName = new AssemblyName(asm.FullName);
            // The version text uses only Major.Minor.Build of the executing assembly and leaves
            // out the revision number.
            this.txt_SoftwareVer.Text = "BRIVERIA Energy Supervisor V" + asmName.Version.Major + "." + asmName.Version.Minor + "." + asmName.Version.Build;
        }

        #endregion

        #region Event

        /// <summary> 載入畫面時觸發
        /// Start Event
        /// 1. Show a message
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The registry flag is read once, on load. When it is false, no notice appears.
            if (IsVisibleFirstMessage)
            {
                ChildMsgBoxWithIcon dialog = new ChildMsgBoxWithIcon();
                // Dims the window with a partly transparent mask (alpha 80) while the modal box is
                // open. The alpha-255 brush below restores it.
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                dialog.Title = "BRIVERIA Energy Supervisor";
                dialog.MsgType = "Warning";
                // The "do not show again" box is unchecked and hidden, so after OK the flag below
                // is written back as true and the notice appears again at the next start.
                dialog.chk_Remark.IsChecked = false;
                dialog.chk_Remark.Visibility = System.Windows.Visibility.Hidden;
                dialog.chk_Remark.Content = "Do not show this message next time.";
                dialog.CancelButton.Visibility = System.Windows.Visibility.Hidden;
                dialog.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                dialog.txt_Content.Text = "System power consumption is estimated under maximum load. For reference only, actual performance may vary.\n" +
                    "\n" +
                    "※ Please use 1024*768 resolution to use this tool.";
                dialog.Height = 190;
                dialog.Width = 420;
                bool? dr = dialog.ShowDialog();
                // ShowDialog returns false when the box closes without OK, and the flag is then
                // left as it is.
                if (dr.Value == true)
                {
                    this.IsVisibleFirstMessage = !dialog.chk_Remark.IsChecked.Value;
                }
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            }
        }


        #region Window Action
        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Resets any cursor left by a drag when the window is maximised, restored or
            // minimised.
            this.Cursor = Cursors.Arrow;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Any left-button release in the window returns the cursor to the arrow, which also
            // covers drags that end away from a device.
            this.Cursor = Cursors.Arrow;
        }

        private void bd_title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove returns only when the button is released, so the double-click test runs
            // afterwards. A double click on the title bar toggles between maximised and normal.
            this.DragMove();

            bool iDoubleClick = MouseButtonHelper.IsDoubleClick(sender, e);
            if (iDoubleClick)
            {
                this.WinModeMax = !this.WinModeMax;
            }
        }

        private void bd_title_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // cursor to arrow
            this.Cursor = Cursors.Arrow;


            // Runs the same MouseButtonHelper double-click test as the button-down handler and
            // toggles the window mode in the same way.
            bool iDoubleClick = MouseButtonHelper.IsDoubleClick(sender, e);
            if (iDoubleClick)
            {
                this.WinModeMax = !this.WinModeMax;
            }
        }

        private void bd_min_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;

            // cursor to arrow
            this.Cursor = Cursors.Arrow;
        }

        private void bd_max_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Toggling changes the WinMode resource, so the cabinet is rebound and its image
            // margin is recomputed for the new mode.
            this.WinModeMax = !this.WinModeMax;
            RefreshCabinet();// Cabinet's view will be different
            ReloadSetting_CabinetSize();// change Cabinet Size's configurations

            // cursor to arrow
            this.Cursor = Cursors.Arrow;
        }

        private void bd_close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The answer is handled in msgbox_Exit_Closed. A new box with its own handler is made
            // on each click, so the handler reads the box it was attached to.
            msgbox_Exit = new ChildMsgBoxWithIcon();
            this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
            msgbox_Exit.Title = "Exit BRIVERIA Energy Supervisor";
            msgbox_Exit.MsgType = "Information";
            msgbox_Exit.chk_Remark.Visibility = Visibility.Hidden;
            msgbox_Exit.CancelButton.Visibility = Visibility.Visible;
            msgbox_Exit.OKButton.Content = "YES";
            msgbox_Exit.CancelButton.Content = "NO";
            msgbox_Exit.Closed += new EventHandler(msgbox_Exit_Closed);
            msgbox_Exit.txt_Content.Margin = new Thickness(10, 15, 10, 0);
            msgbox_Exit.txt_Content.Text = "Are you sure want to exit?.";
            msgbox_Exit.Height = 166;
            msgbox_Exit.Width = 350;
            msgbox_Exit.ShowDialog();
        }

        private void bd_min_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hover feedback: leaving returns the stroke to grey, and the MouseEnter handlers
            // below switch it to the accent colour.
            this.path_min.Stroke = new SolidColorBrush(Color.FromArgb(255, 156, 156, 156));
        }

        private void bd_max_MouseLeave(object sender, MouseEventArgs e)
        {
            this.rect_max1.Stroke = new SolidColorBrush(Color.FromArgb(255, 156, 156, 156));
            this.rect_max2.Stroke = new SolidColorBrush(Color.FromArgb(255, 156, 156, 156));
        }

        private void bd_close_MouseLeave(object sender, MouseEventArgs e)
        {
            this.path_close1.Stroke = new SolidColorBrush(Color.FromArgb(255, 156, 156, 156));
            this.path_close2.Stroke = new SolidColorBrush(Color.FromArgb(255, 156, 156, 156));
        }

        private void bd_min_MouseEnter(object sender, MouseEventArgs e)
        {
            this.path_min.Stroke = new SolidColorBrush(Color.FromArgb(255, 82, 149, 147));
        }

        private void bd_max_MouseEnter(object sender, MouseEventArgs e)
        {
            this.rect_max1.Stroke = new SolidColorBrush(Color.FromArgb(255, 82, 149, 147));
            this.rect_max2.Stroke = new SolidColorBrush(Color.FromArgb(255, 82, 149, 147));
        }

        private void bd_close_MouseEnter(object sender, MouseEventArgs e)
        {
            this.path_close1.Stroke = new SolidColorBrush(Color.FromArgb(255, 82, 149, 147));
            this.path_close2.Stroke = new SolidColorBrush(Color.FromArgb(255, 82, 149, 147));
        }
        #endregion
        #endregion
        #region FunctionDefinition

        /// <summary>
        /// 檢查MUTEX
        /// </summary>
        /// <returns></returns>
        private bool CheckMutex()
        {
            bool isCreate;
            // Tries to create and own the named mutex. isCreate is false when another process
            // already created it, and the constructor treats that as a second launch.
            m_muForCheck = new Mutex(true, MUTEX_APPNAME, out isCreate);
            return isCreate;
        }

        /// <summary>
        /// InitLoadSetting : reload the settings kept in the registry.
        /// </summary>
        private void InitLoadSetting()
        {
            // Applies every stored setting to the view in one pass. Each reload reads its value
            // back from the registry.
            ReloadSetting_PowerVoltage();
            ReloadSetting_CabinetSize();
            ReloadSetting_Currency();
            ReloadSetting_FirstMessage();
            ReloadSetting_EnergyChargeField();
        }


        /// <summary> ReloadSetting_PowerVoltage :
        ///     Trigged By PowerVoltage setter.
        ///     Description:
        ///     1. PowerVoltage setter set "Voltage" Value in Registry and call ReloadSetting_PowerVoltage.
        ///     2. ReloadSetting_PowerVoltage reload some setting. ex : View's binding power voltage, UpdatePowerReport.
        /// </summary>
        private void ReloadSetting_PowerVoltage()
        {
            // Update selected device's Information
            this.list_ModelList.SelectedIndex = iSelectIndex;
            // Re-selecting iSelectIndex (−1 means nothing) lets UpdateTableInfo recompute the
            // selected device's amps with the new voltage.
            DeviceInCabinet selectDev = this.list_ModelList.SelectedItem as DeviceInCabinet;
            if (selectDev != null)
            {
                this.UpdateTableInfo(selectDev);
            }

            // Update Bottom Cabinet's Power Use Information
            if (this.cabinet != null)
            {
                UpdatePowerReport();
            }
        }

        /// <summary> ReloadSetting_CabinetSize :
        ///     Trigged By CabinetSize setter.
        /// </summary>
        private void ReloadSetting_CabinetSize()
        {
            // The size is read from the registry rather than passed in, so the setter's value
            // takes effect here only if the write succeeded.
            int iCS = this.CabinetSize;

            switch (iCS)
            {
                // For a 24U rack the image sits lower in the panel, by an amount that depends on
                // the window mode: a top margin of 279 when maximised and 230 when normal. Any
                // other WinMode string leaves the margin as it was.
                case 24:
                    this.mi_Rack24U.IsChecked = true;
                    this.mi_Rack42U.IsChecked = false;


                    string size = Application.Current.Resources["WinMode"].ToString();
                    switch (size)
                    {
                        case "Max":
                            this.bd_Cabinet.Margin = new Thickness(0, 279, 0, 0);
                            break;
                        case "Normal":
                            this.bd_Cabinet.Margin = new Thickness(0, 230, 0, 0);
                            break;
                    }
                    this.img_Cabinet.Source = new BitmapImage(new Uri("/ValmeMex;component/Resource/24U.png", UriKind.Relative));
                    break;

                // 42U uses a fixed top margin of 40 in either window mode. Sizes other than 24 and
                // 42 match no case and change nothing.
                case 42:
                    this.mi_Rack24U.IsChecked = false;
                    this.mi_Rack42U.IsChecked = true;
                    this.bd_Cabinet.Margin = new Thickness(0, 40, 0, 0);
                    this.img_Cabinet.Source = new BitmapImage(new Uri("/ValmeMex;component/Resource/42U.png", UriKind.Relative));
                    break;
            }
        }

        /// <summary> ReloadSetting_Currency :
        ///     Trigged By DollarOfWatt or Currency setter.
        /// </summary>
        private void ReloadSetting_Currency()
        {
            // The label becomes the currency name followed by "/Year", for example "NTD/Year". An
            // empty currency leaves just "/Year".
            lbl_DollarYear.Content = this.Currency + "/Year";
        }

        /// <summary> ReloadSetting_First_Message
        /// </summary>
        private void ReloadSetting_FirstMessage()
        {
            bool isVisibleFirstMessage = this.IsVisibleFirstMessage;
        }

        private void ReloadSetting_EnergyChargeField()
        {
            // Shows the row at a star weight of 0.143 relative to the other rows, or collapses it
            // to zero pixels.
            if (this.IsVisibleEnergyChargeField)
            {
                this.EnergyChargeField.Height = new GridLength(0.143, GridUnitType.Star);
            }
            else
            {
                this.EnergyChargeField.Height = new GridLength(0, GridUnitType.Pixel);
            }
        }

        #endregion

        #region ToolBar Events

        //Save
        private void btn_FileSave_Click(object sender, RoutedEventArgs e)
        {
            string fileName = "";

            Microsoft.Win32.SaveFileDialog fileDlg = new Microsoft.Win32.SaveFileDialog();
            // The dialog opens in a Save subfolder of the current working directory, which depends
            // on how the program was started.
            fileDlg.InitialDirectory = Directory.GetCurrentDirectory()+ @"\Save\";
            fileDlg.Filter = "AES (*.aes)|*.aes";
            ////Save the file
            if (fileDlg.ShowDialog().Value)
            {
                // The cabinet writes itself to the chosen file. The returned flag only chooses
                // between the success and failure messages.
                fileName = fileDlg.FileName;
                // Save
                bool bSaved = this.cabinet.SaveToXml(fileName);

                ChildMsgBoxWithIcon dialog = new ChildMsgBoxWithIcon();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                dialog.Title = "Save Config";
                dialog.MsgType = "Information";
                dialog.chk_Remark.Visibility = Visibility.Hidden;
                dialog.CancelButton.Visibility = Visibility.Hidden;
                dialog.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                dialog.txt_Content.Text = bSaved ? "Save config to file successfully." : "Save config to file failed.";
                dialog.Height = 166;
                dialog.Width = 350;
                bool? dr = dialog.ShowDialog();
                // The mask is restored only when the message box returns true.
                if (dr.Value == true)
                {
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
                }

            }
        }

        //Load
        private void btn_FileLoad_Click(object sender, RoutedEventArgs e)
        {
            string filename = "";

            Microsoft.Win32.OpenFileDialog fileDlg = new Microsoft.Win32.OpenFileDialog();
            // Uses the same Save folder and .aes filter as saving, so saved configs are offered by
            // default.
            fileDlg.InitialDirectory = Directory.GetCurrentDirectory() + @"\Save\";
            fileDlg.Filter = "AES (*.aes)|*.aes";

            if (fileDlg.ShowDialog().Value)
            {
                filename = fileDlg.FileName;
                // Put the file info into cabinet datagrid
                DeviceInCabinetPackage loaded = DeviceInCabinetPackage.LoadFromFile(filename);
                // LoadFromFile returns a new package that replaces this.cabinet. The list bindings
                // must be rebuilt against the new object. A file that does not load keeps the
                // cabinet as it was.
                if (loaded != null)
                {
                    this.cabinet = loaded;
                    this.RefreshCabinet();
                }

                // The message box appears whether or not the file loaded, and the mask is restored
                // after it in either case.
                ChildMsgBoxWithIcon dialog = new ChildMsgBoxWithIcon();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                dialog.Title = "Load Config";
                dialog.MsgType = "Information";
                dialog.chk_Remark.Visibility = Visibility.Hidden;
                dialog.CancelButton.Visibility = Visibility.Hidden;
                dialog.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                dialog.txt_Content.Text = (loaded != null) ? "Load config successfully." : "Load config failed.";
                dialog.Height = 166;
                dialog.Width = 350;
                dialog.ShowDialog();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            }
        }

        //Clear
        private void btn_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation only. The clearing itself happens in msgbox_Clear_Closed once
            // the box closes.
            msgbox_Clear = new ChildMsgBoxWithIcon();
            this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
            msgbox_Clear.Title = "Clear Config";
            msgbox_Clear.MsgType = "Information";
            msgbox_Clear.chk_Remark.Visibility = Visibility.Hidden;
            msgbox_Clear.CancelButton.Visibility = Visibility.Visible;
            msgbox_Clear.Closed += new EventHandler(msgbox_Clear_Closed);
            msgbox_Clear.txt_Content.Margin = new Thickness(10, 15, 10, 0);
            msgbox_Clear.txt_Content.Text = "Are you sure want to clear the config? Please confirm again.";
            msgbox_Clear.Height = 166;
            msgbox_Clear.Width = 350;
            msgbox_Clear.ShowDialog();
        }

        private void msgbox_Clear_Closed(object sender, EventArgs e)
        {
            // DialogResult is true only for the confirming button. On cancel, only the mask is
            // restored below.
            if (msgbox_Clear.DialogResult.Value)
            {
                // Empties the placed-device list in place and keeps the same cabinet object, then
                // rebinds and recomputes, which gives zero totals.
                this.cabinet.listDeviceInCabinet.Clear();
                this.RefreshCabinet();

                #region Clear Info Area

                // Model Name And Server Photo 
                this.txt_ModelName.Text = "";
                this.txt_AliasName.Text = "";
                this.img_ModelPhoto.Source = null;

                // Power Information
                this.txt_SystemPower.Text = "";
                this.txt_BTU.Text = "";
                this.txt_Amp.Text = "";
                this.txt_Weight.Text = "";
                this.txt_SoundPresure.Text = "";
                this.txt_PowerCord.Text = "";

                // Hardware Configure
                this.txt_CPU.Text = "";
                this.lbl_CPUDescription.Content = "";
                this.txt_Memory.Text = "";
                this.lbl_MemoryDescription.Content = "";
                this.txt_HDD.Text = "";
                this.lbl_HDDDescription.Content = "";
                this.txt_AddOnDevicesWatt.Text = "";
                this.txt_AddOnCard.Text = "";


                // Power Information
                this.txt_TotalSystemPower.Text = "";
                // The bottom totals are blanked after RefreshCabinet, so they show empty rather
                // than the zeros RefreshCabinet just wrote.
                this.txt_TotalBTU.Text = "";
                this.txt_TotalAmp.Text = "";
                this.txt_TotalWeight.Text = "";
                this.txt_Voltage.Text = "";
                this.txt_TotalPowerCords.Text = "";
                this.txt_TotalEnergyBill.Text = "";

                #endregion

                ChildMsgBoxWithIcon dialog = new ChildMsgBoxWithIcon();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                dialog.Title = "Clear Config";
                dialog.MsgType = "Information";
                dialog.chk_Remark.Visibility = Visibility.Hidden;
                dialog.CancelButton.Visibility = Visibility.Hidden;
                dialog.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                dialog.txt_Content.Text = "Clear config successfully.";
                dialog.Height = 166;
                dialog.Width = 350;
                dialog.ShowDialog();
            }

            this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
        }

        //Rack42U
        private void mi_Rack42U_Click(object sender, RoutedEventArgs e)
        {
            // Any current load fits in 42U, so no capacity check is made.
            this.mi_Rack42U.IsChecked = true;
            this.CabinetSize = 42;
        }

        //Rack24U
        private void mi_Rack24U_Click(object sender, RoutedEventArgs e)
        {
            // Refuses the switch when more than 24 rack units are in use. For example, with 30U
            // used the menu check is removed, the message names 30, and CabinetSize stays 42.
            // Exactly 24U in use is allowed.
            if (this.SizeInCabinet > 24)
            {
                this.mi_Rack24U.IsChecked = false;
                ChildMsgBoxWithIcon dialog = new ChildMsgBoxWithIcon();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                dialog.Title = "Cabinet Size";
                dialog.MsgType = "Information";
                dialog.chk_Remark.Visibility = Visibility.Hidden;
                dialog.CancelButton.Visibility = Visibility.Hidden;
                dialog.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                dialog.txt_Content.Text = "You have used "+SizeInCabinet+" capacity in Cabinet. The 24U cabinet is too small to contain these server you select!";
                dialog.Height = 166;
                dialog.Width = 350;
                dialog.ShowDialog();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            }
            else
            {
                this.mi_Rack24U.IsChecked = true;
                this.CabinetSize = 24;
            }
        }

        //Option
        private void btn_Option_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts from the current settings, each read from the registry here.
            dialogOption = new Option(Currency, DollarOfWatt, IsVisibleEnergyChargeField, PowerVoltage);
            this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
            dialogOption.Closed += new EventHandler(dialogOption_Closed);
            dialogOption.ShowDialog();
        }

        private void dialogOption_Closed(object sender, EventArgs e)
        {
            this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            // On OK each setter writes the registry and refreshes its own part of the view, so the
            // voltage, currency and rate setters each recompute the totals in turn.
            if (dialogOption.DialogResult.Value == true)
            {
                this.PowerVoltage = dialogOption.PowerVoltage;
                this.Currency = dialogOption.Currency;
                this.DollarOfWatt = dialogOption.DollarOfWatt;
                this.IsVisibleEnergyChargeField = dialogOption.IsEnergyChargeVisible;
            }
        }
        #endregion

        #region ToolBar Events

        //Screenshot
        private void btn_Screenshot_Click(object sender, RoutedEventArgs e)
        {
            SaveCabinetPhoto();
        }

        private void SaveCabinetPhoto()
        {
            // Captures the report, cabinet and model statistic panels as PNG bytes. The save
            // dialog appears only when the cabinet capture is not null.
            byte[] pngReport = Model.Screenshot.GetPngImage(this.bd_CabinetReport, 5, 100);
            byte[] pngCab = Model.Screenshot.GetPngImage(this.bd_Cabinet, 5, 100);
            byte[] pngModel = Model.Screenshot.GetPngImage(this.bd_ModelStatistic, 5, 100);
            if (pngCab != null)
            {
                Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
                dialog.Filter = "PNG Files (*.png)|*.png";
                dialog.DefaultExt = ".png";
                dialog.FileName = "AES";
                if (dialog.ShowDialog().Value == true)
                {
                    // Each PNG byte array is decoded into a System.Drawing image so that the three
                    // can be drawn onto one bitmap.
                    MemoryStream ms = new MemoryStream(pngReport, 0, pngReport.Length);
                    ms.Write(pngReport, 0, pngReport.Length);
                    System.Drawing.Image image = System.Drawing.Image.FromStream(ms);
                    ms.Close();

                    MemoryStream ms1 = new MemoryStream(pngCab, 0, pngCab.Length);
                    ms1.Write(pngCab, 0, pngCab.Length);
                    System.Drawing.Image image1 = System.Drawing.Image.FromStream(ms1);
                    ms1.Close();

                    MemoryStream ms2 = new MemoryStream(pngModel, 0, pngModel.Length);
                    ms2.Write(pngModel, 0, pngModel.Length);
                    System.Drawing.Image image2 = System.Drawing.Image.FromStream(ms2);
                    ms2.Close();

                    int width, height;

                    // Width is cabinet plus model table; height is report plus the taller of the
                    // cabinet and the model table plus 60. For example, a 400×300 report, 300×700
                    // cabinet and 350×500 table give a 650×1000 bitmap.
                    width = image1.Width + image2.Width;
                    height = image.Height + Math.Max(image1.Height, image2.Height + 60);

                    System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
                    // Layout: the report runs across the top at the origin, the cabinet sits below
                    // it on the left, and the model table sits to the right of the cabinet, 5
                    // pixels lower than the cabinet's top.
                    g.DrawImage(image, new System.Drawing.Rectangle(0, 0, image.Width, image.Height));
                    g.DrawImage(image1, new System.Drawing.Rectangle(0, image.Height, image1.Width, image1.Height));
                    g.DrawImage(image2, new System.Drawing.Rectangle(image1.Width, image.Height + 5, image2.Width, image2.Height));

                    // Saved straight to the chosen path. The Graphics, the bitmap and the decoded
                    // images are disposed afterwards.
                    bitmap.Save(dialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
                    g.Dispose();
                    bitmap.Dispose();
                    image.Dispose();
                    image1.Dispose();
                    image2.Dispose();
                }
            }
        }

        //Report
        private void btn_Report_Click(object sender, RoutedEventArgs e)
        {
            // Exports the current cabinet together with the totals last computed by
            // UpdatePowerReport, passing an empty string and null as the last two arguments.
            Model.Report.ReportExcel(this.cabinet, this.report, "", null);
        }

        //Exit
        private void btn_Exit_Click(object sender, RoutedEventArgs e)
        {
            // Same confirmation box as the title-bar close button, sharing msgbox_Exit_Closed.
            msgbox_Exit = new ChildMsgBoxWithIcon();
            this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
            msgbox_Exit.Title = "Exit BRIVERIA Energy Supervisor";
            msgbox_Exit.MsgType = "Information";
            msgbox_Exit.chk_Remark.Visibility = Visibility.Hidden;
            msgbox_Exit.CancelButton.Visibility = Visibility.Visible;
            msgbox_Exit.OKButton.Content = "YES";
            msgbox_Exit.CancelButton.Content = "NO";
            msgbox_Exit.Closed += new EventHandler(msgbox_Exit_Closed);
            msgbox_Exit.txt_Content.Margin = new Thickness(10, 15, 10, 0);
            msgbox_Exit.txt_Content.Text = "Are you sure want to exit?.";
            msgbox_Exit.Height = 166;
            msgbox_Exit.Width = 350;
            msgbox_Exit.ShowDialog();
        }

        private void msgbox_Exit_Closed(object sender, EventArgs e)
        {
            // Deletes the temp catalogue before closing. LoadPackageInfo already removed it at
            // start-up, so the Exists check normally finds nothing.
            if (msgbox_Exit.DialogResult.Value)
            {
                CleanTempData();
                this.Close();
            }

            this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
        }

        /// <summary>
        ///
        /// Function : CleanTempData()
        /// Description :
        ///     Clean temp data.
        /// </summary>
        private void CleanTempData()
        {
            // The path must match the one built in UnpackInfoToTemp and LoadPackageInfo. Only the
            // file is deleted, and the per-run folder stays in the temp directory.
            string path = System.IO.Path.GetTempPath() + @"\" + randomFileFolder;
            string filePath = path + @"\Package.mdip"; // Model.dip (Server Db)
            if (System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
            }
        }

        #endregion

        #region BottomList

        /// <summary>
        /// 將ModelDeviceInfo(Model.dip)存到Temp目錄中
        /// </summary>
        private void UnpackInfoToTemp()
        {
            // Any failure here is only traced. LoadPackageInfo then finds no file, package stays
            // the empty one made in the constructor, and the trees stay blank.
            try
            {
                string path = System.IO.Path.GetTempPath() + @"\" + this.randomFileFolder;

                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                string filePath = path + @"\Package.mdip"; // Model.dip (Server Db)

                // WriteAllBytes creates the file, or overwrites it, with the embedded catalogue
                // bytes.
                System.IO.File.WriteAllBytes(filePath, Properties.Resources.Package);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// LoadPackageInfo from Temp
        /// </summary>
        private void LoadPackageInfo()
        {
            string path = System.IO.Path.GetTempPath() + @"\" + this.randomFileFolder;
            string filePath = path + @"\Package.mdip"; // Model.dip (Server Db)
            try
            {
                // The catalogue is read only if unpacking produced the file, and the trees are
                // then rebuilt from the new package.
                if (System.IO.File.Exists(filePath))
                {
                    this.package = ModelDeviceInfoPackage.LoadFromFile(filePath);
                    RefreshTreeNode();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                CleanTempData();
                // A catalogue that cannot be read is treated as fatal: the temp file is removed, a
                // message is shown and the window closes.
                System.Windows.MessageBox.Show("File can't open , or formate incorrect!!");
                this.Close();
            }

            // Runs on both paths, so the unpacked catalogue does not stay on disk past start-up.
            // On the error path it is a second delete, and the Exists check makes it do nothing.
            CleanTempData();
        }

        private void RefreshTreeNode()
        {
            // Clears the three trees before rebuilding them. With a null package they stay empty.
            this.tree_ServerList_E6.ItemsSource = null;
            this.tree_ServerList_E7.ItemsSource = null;
            this.tree_ServerList_E8.ItemsSource = null;

            if (this.package != null)
            {
                // The second orderby replaces the first as the primary key. Because LINQ ordering
                // is stable, models keep descending ModelName order within each ServerType, and
                // grouping keeps that order, so groups come out by ascending ServerType. For
                // example, models A and B of type 1U come in the 1U group listed B before A. Items
                // whose Series is not exactly "E6" are left out.
                var listE6 = from item in this.package.listModelDeviceInfo
                             where item.Series.Equals("E6")
                             orderby item.ModelName descending
                             orderby item.ServerType
                             group item by item.ServerType into groupitem
                             select new
                             {
                                 ServerType = groupitem.Key,
                                 Server = groupitem,
                                 QTY = groupitem.Count(),
                                 list = groupitem.ToList()
                             };

                // Same query for series "E7".
                var listE7 = from item in this.package.listModelDeviceInfo
                             where item.Series.Equals("E7")
                             orderby item.ModelName descending
                             orderby item.ServerType
                             group item by item.ServerType into groupitem
                             select new
                             {
                                 ServerType = groupitem.Key,
                                 Server = groupitem,
                                 QTY = groupitem.Count(),
                                 list = groupitem.ToList()
                             };

                // Same query for series "E8". A model with any other Series value appears in none
                // of the three trees.
                var listE8 = from item in this.package.listModelDeviceInfo
                             where item.Series.Equals("E8")
                             orderby item.ModelName descending
                             orderby item.ServerType
                             group item by item.ServerType into groupitem
                             select new
                             {
                                 ServerType = groupitem.Key,
                                 Server = groupitem,
                                 QTY = groupitem.Count(),
                                 list = groupitem.ToList()
                             };

                // The queries are deferred, so they run when each tree enumerates its ItemsSource,
                // against package as it is at that moment.
                this.tree_ServerList_E6.ItemsSource = listE6;
                this.tree_ServerList_E7.ItemsSource = listE7;
                this.tree_ServerList_E8.ItemsSource = listE8;
            }
        }

        #region Events
        private void OnItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Fires for every TreeViewItem, group rows included.
            TreeViewItem item = sender as TreeViewItem;

            // Group rows are bound to the anonymous group objects, whose ToString lists their
            // property names, including "ServerType". Headers containing that text are skipped, so
            // only model rows open the add dialog.
            if (!item.Header.ToString().Contains("ServerType"))
            {
                ModelDeviceInfo device = item.DataContext as ModelDeviceInfo;
                // Opens in "New" mode with no existing device, and the dialog receives the rack
                // size and the units already used.
                this.dialogPopup = new Popup(device, this.CabinetSize, this.SizeInCabinet, "New", null);
                this.dialogPopup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                this.dialogPopup.Closed += new EventHandler(dialogPopup_Closed);
                this.dialogPopup.ShowDialog();
            }
        }

        private void dialogPopup_Closed(object sender, EventArgs e)
        {
            this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            if (this.dialogPopup.DialogResult.Value)
            {
                // Adds the dialog's server once per requested copy. An iAddServerNum of 0 or less
                // adds nothing.
                for (int i = 1; i <= this.dialogPopup.iAddServerNum; i++)
                {
                    this.cabinet.AddDevice(this.dialogPopup.server);
                }

                this.RefreshCabinet();
                // Selects the last list entry. With an empty list this is −1, which means no
                // selection.
                this.list_ServerInCabinet.SelectedIndex = this.cabinet.listDeviceInCabinet.Count - 1;
            }
        }

        //Other_btn
        private void btn_AddOther_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same flow as the catalogue add, but for a user-defined device typed "Other", in
            // "New" mode.
            this.dialogOther = new CustomizeDev("Other", CabinetSize, SizeInCabinet, "New", null);
            this.dialogOther.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
            this.dialogOther.Closed += new EventHandler(dialogOther_Closed);
            this.dialogOther.ShowDialog();
        }

        private void dialogOther_Closed(object sender, EventArgs e)
        {
            this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            if (this.dialogOther.DialogResult.Value)
            {
                // Same copy loop as in dialogPopup_Closed.
                for(int i=1;i<=dialogOther.iAddServerNum;i++)
                {
                    this.cabinet.AddDevice(this.dialogOther.server);
                }

                this.RefreshCabinet();
                this.list_ServerInCabinet.SelectedIndex = this.cabinet.listDeviceInCabinet.Count - 1;
            }
        }





        #endregion

        #endregion

        #region Report

        /// <summary>
        /// 更新耗電量報告 Cabinet Power Use Information
        /// </summary>
        private void UpdatePowerReport()
        {
            // Refreshes the per-model table first, so that the table and the totals come from the
            // same device list.
            this.LoadCabinetInformaiton();

            double DevWatt = 0;
            double Weight = 0;
            int PowerCord = 0;

            // Sums watts, weight and power cords over every placed device. An empty cabinet gives
            // zeros everywhere.
            foreach (DeviceInCabinet dev in this.cabinet.listDeviceInCabinet)
            {
                DevWatt += dev.SystemPower;
                Weight += dev.Weight;
                PowerCord += dev.PowerCord;
            }

            // Each total is rounded half up to two decimals by Math.Floor(x*100+0.5)/100. For
            // example, 1234.567 W becomes 123457.2, which floors to 123457 and gives 1234.57.
            this.report.TotalSystemPower = (Math.Floor(DevWatt * 100 + 0.5) / 100);
            // Heat output is watts times 3.41. For example, 500 W gives 1705 BTU.
            this.report.TotalBTU = (Math.Floor(DevWatt * 3.41 * 100 + 0.5) / 100);
            // Current is watts divided by the stored voltage. For example, 1100 W at 110 V gives
            // 10 A. A stored voltage of 0 gives an infinite or NaN double rather than an
            // exception.
            this.report.TotalAmp = (Math.Floor(DevWatt / this.PowerVoltage * 100 + 0.5) / 100);
            this.report.TotalWeight = (Math.Floor(Weight * 100 + 0.5) / 100);
            // The voltage and rate properties read the registry each time they are used here.
            this.report.Voltage = this.PowerVoltage;
            this.report.TotalPowerCords = PowerCord;
            // The stored rate is per watt per year: watts times the rate, rounded to two decimals.
            this.report.TotalEnergyBill = (Math.Floor(DevWatt * this.DollarOfWatt * 100 + 0.5) / 100);

            // The text boxes use default double formatting, so 10 shows as "10" and 1234.57 as
            // "1234.57" in a culture that uses a period as the decimal separator.
            this.txt_TotalSystemPower.Text = this.report.TotalSystemPower.ToString();
            this.txt_TotalBTU.Text = this.report.TotalBTU.ToString();
            this.txt_TotalAmp.Text = this.report.TotalAmp.ToString();
            this.txt_TotalWeight.Text = this.report.TotalWeight.ToString();
            this.txt_Voltage.Text = this.report.Voltage.ToString();
            this.txt_TotalPowerCords.Text = this.report.TotalPowerCords.ToString();
            this.txt_TotalEnergyBill.Text = this.report.TotalEnergyBill.ToString();
        }

        /// <summary>
        /// 如果有任何卡片(Cabinet)內容改變，先刷新DataGrid，再計算Power耗電量
        /// </summary>
        private void RefreshCabinet()
        {
            // Setting ItemsSource to null first makes both lists rebuild their items. Assigning
            // the same list instance again would be no change and would not redraw them.
            this.list_ServerInCabinet.ItemsSource = null;
            this.list_ServerInCabinet.ItemsSource = this.cabinet.listDeviceInCabinet;

            this.list_ModelList.ItemsSource = null;
            this.list_ModelList.ItemsSource = this.cabinet.listDeviceInCabinet;

            #region Clear Info Area
            // Recounts the used rack units from scratch. For example, devices of 1U, 2U and 4U
            // give 7.
            this.SizeInCabinet = 0;
            foreach (DeviceInCabinet dib in this.cabinet.listDeviceInCabinet)
            {
                this.SizeInCabinet += dib.Size;
            }

            // Model Name And Server Photo 
            this.txt_ModelName.Text = "";
            this.txt_AliasName.Text = "";
            this.img_ModelPhoto.Source = null;

            // Power Information
            this.txt_SystemPower.Text = "";
            this.txt_BTU.Text = "";
            this.txt_Amp.Text = "";
            this.txt_Weight.Text = "";
            this.txt_SoundPresure.Text = "";
            this.txt_PowerCord.Text = "";

            // Hardware Configure
            this.txt_CPU.Text = "";
            this.lbl_CPUDescription.Content = "";
            this.txt_Memory.Text = "";
            this.lbl_MemoryDescription.Content = "";
            this.txt_HDD.Text = "";
            this.lbl_HDDDescription.Content = "";
            this.txt_AddOnDevicesWatt.Text = "";
            this.txt_AddOnCard.Text = "";
            #endregion

            // UpdatePowerReport already calls LoadCabinetInformaiton, so the per-model table is
            // built twice here.
            this.UpdatePowerReport();
            this.LoadCabinetInformaiton();
        }

        #endregion

        #region Cabinet Events

        /// <summary>
        /// Position of the current selection, shared by both device lists so they show the same
        /// entry. −1 means no selection.
        /// </summary>
        public int iSelectIndex = -1;

        //ListBox SelectionChanged
        private void list_ServerInCabinet_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Keeps the two lists in step. The index chosen here is applied to list_ModelList,
            // whose handler applies it back here. That second assignment changes nothing, so the
            // exchange stops.
            iSelectIndex = this.list_ServerInCabinet.SelectedIndex;
            DeviceInCabinet selectDev = this.list_ServerInCabinet.SelectedItem as DeviceInCabinet;

            if (selectDev != null)
            {
                // A new selection always starts on the front photo.
                this.SwitchPhoto = "frnt";

                this.UpdateTableInfo(selectDev);

                // The front/rear switch applies only to devices typed "Server".
                this.stkp_FrntRearSwitch.Visibility = selectDev.DeviceType.Equals("Server") ? Visibility.Visible : Visibility.Collapsed;

                this.list_ModelList.SelectedIndex = iSelectIndex;
            }

            if (this.cabinet != null)
            {
                // Recomputes the totals on every selection change, including one that clears the
                // selection.
                this.UpdatePowerReport();
            }
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Remembers the device under the pointer as the drag source. The drop is resolved on
            // button release over another device.
            this.devDrag = (sender as Image).DataContext as DeviceInCabinet;
            this.Cursor = Cursors.Hand;
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // On release, a double click opens the editor; any other release finishes a drag onto
            // the device that was released on.
            bool iDoubleClick = MouseButtonHelper.IsDoubleClick(sender, e);
            if (iDoubleClick)
            {
                // The edited device is the one selected in list_ModelList, which is not
                // necessarily the image that was clicked.
                iSelectIndex = this.list_ModelList.SelectedIndex;
                this.editDev = this.list_ModelList.SelectedItem as DeviceInCabinet;
                if (this.editDev != null)
                {
                    ModelDeviceInfo package_DevModel = null;
                    // Looks up the catalogue entry by model name. With duplicates the last match
                    // wins, and with no match the value stays null.
                    foreach (ModelDeviceInfo device in this.package.listModelDeviceInfo)
                    {
                        if (this.editDev.ModelName.Equals(device.ModelName))
                        {
                            package_DevModel = device;
                        }
                    }

                    // Devices typed "Server" open the server editor with their catalogue entry.
                    // Any other type opens the custom device editor.
                    if (this.editDev.DeviceType.Equals("Server"))
                    {
                        this.dialogEditPopup = new Popup(package_DevModel, this.CabinetSize, this.SizeInCabinet, "Edit",this.editDev);
                        this.dialogEditPopup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                        this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                        this.dialogEditPopup.Closed += new EventHandler(dialogEditPopup_Closed);
                        this.dialogEditPopup.ShowDialog();
                    }
                    else
                    {
                        this.dialogEditCustomizeDev = new CustomizeDev("Other", CabinetSize, SizeInCabinet, "Edit", this.editDev);
                        this.dialogEditCustomizeDev.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                        this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                        this.dialogEditCustomizeDev.Closed += new EventHandler(dialogEditCustomizeDev_Closed);
                        this.dialogEditCustomizeDev.ShowDialog();
                    }
                }
            }
            else
            {
                DeviceInCabinet devReplace = (sender as Image).DataContext as DeviceInCabinet;
                if (devReplace != null && this.devDrag != null)
                {
                    // Dropping a device on itself (same Index) does nothing. Otherwise the cabinet
                    // moves the dragged device to the target's place and the view is rebuilt.
                    if (this.devDrag.Index != devReplace.Index)
                    {
                        this.cabinet.MoveToNewPos(this.devDrag, devReplace);
                        this.RefreshCabinet();
                    }
                }
                this.Cursor = Cursors.Arrow;
            }
            // Cleared after every release, so a later release cannot reuse an old drag source.
            this.devDrag = null;
        }

        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            DeviceInCabinet devStatus = (sender as Image).DataContext as DeviceInCabinet;
            // The tooltip is set again on each hover, to the device's model name.
            ToolTipService.SetToolTip(sender as Image, devStatus.ModelName);

            // The preview opens below and right of the pointer. Under the pointer it would take
            // the mouse from the image, whose MouseLeave closes it again.
            Point ptMouse = this.PointToScreen(MouseUtilities.GetMousePosition(this));
            this.showImage = new ShowImage(devStatus.ModelName, ptMouse.X + 16, ptMouse.Y + 16);
            // The preview opens without being activated, so the main window stays active.
            this.showImage.ShowActivated = false;
            this.showImage.Show();
        }

        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            // Closes the preview opened by the matching MouseEnter. The field always refers to the
            // latest preview.
            this.showImage.Close();
        }

        private void Image_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            DeviceInCabinet DevInfo = (sender as Image).DataContext as DeviceInCabinet;

            // A fresh one-item menu is built on each right press and attached to the image,
            // replacing any earlier menu, so it always names the device under the pointer.
            ContextMenu contextMenu = new ContextMenu();

            contextMenu.Width = 200;

            MenuItem cmDelete = new MenuItem();
            cmDelete.DataContext = DevInfo;
            cmDelete.Header = "Delete:" + DevInfo.ModelName;
            // Each menu item carries its device as DataContext, which mi_Click reads back.
            cmDelete.Click += new RoutedEventHandler(mi_Click);
            contextMenu.Items.Add(cmDelete);

            ContextMenuService.SetContextMenu(sender as Image, contextMenu);
        }

        private void mi_Click(object sender, RoutedEventArgs e)
        {
            ModelInfoLib.DeviceInCabinet deviceInfo = (sender as System.Windows.Controls.MenuItem).DataContext as DeviceInCabinet;

            // Removes the device by its Index property rather than by list position, then rebuilds
            // the lists and totals.
            this.cabinet.RemoveInfo(deviceInfo.Index);
            this.RefreshCabinet();
        }



        //By Cabinet Customize Label Click

        private void CusDevLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Custom-device labels share devDrag with the images, so a drag can start on a label
            // and end on an image, or the reverse.
            this.devDrag = (sender as Label).DataContext as DeviceInCabinet;
            this.Cursor = Cursors.Hand;
        }

        private void CusDevLabel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same double-click edit and drop logic as Image_MouseLeftButtonUp, with the drop
            // target read from the Label.
            bool iDoubleClick = MouseButtonHelper.IsDoubleClick(sender, e);
            if (iDoubleClick)
            {
                iSelectIndex = this.list_ModelList.SelectedIndex;
                this.editDev = this.list_ModelList.SelectedItem as DeviceInCabinet;
                if (this.editDev != null)
                {
                    ModelDeviceInfo package_DevModel = null;
                    foreach (ModelDeviceInfo device in this.package.listModelDeviceInfo)
                    {
                        if (this.editDev.ModelName.Equals(device.ModelName))
                        {
                            package_DevModel = device;
                        }
                    }

                    if (this.editDev.DeviceType.Equals("Server"))
                    {
                        this.dialogEditPopup = new Popup(package_DevModel, this.CabinetSize, this.SizeInCabinet, "Edit",this.editDev);
                        this.dialogEditPopup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                        this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                        this.dialogEditPopup.Closed += new EventHandler(dialogEditPopup_Closed);
                        this.dialogEditPopup.ShowDialog();
                    }
                    else
                    {
                        this.dialogEditCustomizeDev = new CustomizeDev("Other", CabinetSize, SizeInCabinet, "Edit", this.editDev);
                        this.dialogEditCustomizeDev.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                        this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                        this.dialogEditCustomizeDev.Closed += new EventHandler(dialogEditCustomizeDev_Closed);
                        this.dialogEditCustomizeDev.ShowDialog();
                    }
                }
            }
            else
            {
                DeviceInCabinet devReplace = (sender as Label).DataContext as DeviceInCabinet;
                if (devReplace != null && this.devDrag != null)
                {
                    if (this.devDrag.Index != devReplace.Index)
                    {
                        this.cabinet.MoveToNewPos(this.devDrag, devReplace);
                        this.RefreshCabinet();
                    }
                }
                this.Cursor = Cursors.Arrow;
            }
            this.devDrag = null;
        }

        private void CusDevLabel_MouseEnter(object sender, MouseEventArgs e)
        {
            DeviceInCabinet devStatus = (sender as Label).DataContext as DeviceInCabinet;
            // Labels only get a tooltip. Unlike images, they open no preview window.
            ToolTipService.SetToolTip(sender as Label, devStatus.ModelName);
        }

        private void CusDevLabel_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same delete menu as for images, attached to the label instead.
            DeviceInCabinet DevInfo = (sender as Label).DataContext as DeviceInCabinet;

            ContextMenu contextMenu = new ContextMenu();

            contextMenu.Width = 200;

            MenuItem cmDelete = new MenuItem();
            cmDelete.DataContext = DevInfo;
            cmDelete.Header = "Delete:" + DevInfo.ModelName;
            cmDelete.Click += new RoutedEventHandler(mi_Click);
            contextMenu.Items.Add(cmDelete);

            ContextMenuService.SetContextMenu(sender as Label, contextMenu);
        }

        #region Edit Popup Events

        /// <summary>
        /// Update ModelInformation Area When Edit Popup close
        /// </summary>
        /// <param name="server"></param>
        private void UpdateTableInfo(DeviceInCabinet server)
        {
            // Model Name And Server Photo
            this.txt_ModelName.Text = server.ModelName;
            this.txt_AliasName.Text = server.AliasName;
            string str;
            Uri url;

            // Servers show a photo and the hardware grid. Other devices show their model name in
            // place of the photo and hide the grid.
            if (server.DeviceType.Equals("Server"))
            {
                // Model Name And Server Photo
                str = System.IO.Directory.GetCurrentDirectory() + "/ModelPhoto/" + server.ModelName.Replace('/', '-').Replace(' ', '-') + ".png";
                // The photo file name is the model name with '/' and spaces turned into '-'. For
                // example, model "AB 12/X" looks for "AB-12-X.png" in ModelPhoto under the current
                // directory. A missing file shows no image.
                url = new Uri(str, UriKind.RelativeOrAbsolute);

                this.img_ModelPhoto.Source = System.IO.File.Exists(str) ? new BitmapImage(url) : null;
                this.img_ModelPhoto.Visibility = Visibility.Visible;
                lbl_ModelPhoto.Visibility = Visibility.Hidden;

                this.grid_hw.Visibility = Visibility.Visible;
            }
            else
            {
                lbl_ModelPhoto.Content = server.ModelName;
                this.img_ModelPhoto.Visibility = Visibility.Hidden;
                lbl_ModelPhoto.Visibility = Visibility.Visible;

                this.grid_hw.Visibility = Visibility.Hidden;
            }

            // Power Information
            this.txt_SystemPower.Text = (Math.Floor(server.SystemPower * 100 + 0.5) / 100).ToString();
            // BTU and amps use the same two-decimal rounding and 3.41 factor as UpdatePowerReport,
            // but for this device alone. The voltage is read from the registry.
            this.txt_BTU.Text = (Math.Floor(server.SystemPower * 3.41 * 100 + 0.5) / 100).ToString();
            this.txt_Amp.Text = (Math.Floor(server.SystemPower / this.PowerVoltage * 100 + 0.5) / 100).ToString();
            // Weight and power cords are shown unrounded.
            this.txt_Weight.Text = server.Weight.ToString();
            this.txt_SoundPresure.Text = server.SoundPressure;
            this.txt_PowerCord.Text = server.PowerCord.ToString();

            // Hardware Configure
            this.txt_CPU.Text = server.CPUNum == 0 ? "N/A" : server.CPUNum.ToString();
            this.lbl_CPUDescription.Content = server.CPUDesp;
            // A count of 0 shows "N/A" for CPUs, memory and disks.
            this.txt_Memory.Text = server.DIMMNum == 0 ? "N/A" : server.DIMMNum.ToString();
            this.lbl_MemoryDescription.Content = server.DIMMDesp;
            this.txt_HDD.Text = server.HDDNum == 0 ? "N/A" : server.HDDNum.ToString();
            this.lbl_HDDDescription.Content = server.HDDDesp;



            //---> 2U4Node UIs
            if (server.ServerType.Equals("2U4Node") || server.ServerType.Equals("1U2Node"))
            {
                // The chassis types "2U4Node" and "1U2Node" show the per-node count times the node
                // count. For example, 2 CPUs on 4 nodes shows "2*4". This overrides the "N/A"
                // above, so a count of 0 shows as "0*4".
                this.txt_CPU.Text = server.CPUNum.ToString() + "*" + server.NodeNum;
                this.txt_Memory.Text = server.DIMMNum.ToString() + "*" + server.NodeNum;
                this.txt_HDD.Text = server.HDDNum.ToString() + "*" + server.NodeNum;
            }
            //<--- 2U4Node UIs
            if (server.AddOnCardDev != null && server.AddOnCardDev.Count != 0)
            {
                // Shows the number of add-on cards times the node count, with 0 nodes counted as
                // 1. For example, 3 cards on 4 nodes shows 12. A null or empty list shows "N/A"
                // and hides the details link.
                this.txt_AddOnDevicesWatt.Text = (server.AddOnCardDev.Count* (server.NodeNum == 0 ? 1:server.NodeNum) ).ToString();
                this.txt_AddOnCard.Visibility = Visibility.Visible;
                this.txt_AddOnCard.Text = "Detail about the Add-on Cards";
            }
            else
            {
                this.txt_AddOnDevicesWatt.Text = "N/A";
                this.txt_AddOnCard.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Load cabinet and Show cabinet information
        /// </summary>
        private void LoadCabinetInformaiton()
        {
            // Groups placed devices by model name, server type and size together, so one model
            // recorded with two sizes would form two rows. Size is the row's total rack units:
            // three 2U units of one model give QTY 3 and Size 6.
            var deviceInfo = from m in this.cabinet.listDeviceInCabinet
                             group m by new { m.ModelName, m.ServerType, m.Size } into g
                             select new
                             {
                                 ModelName = g.Key.ModelName,
                                 ServerType = g.Key.ServerType,
                                 QTY = g.Count(),
                                 Size = g.Count() *  g.Key.Size
                             };

            // The grid binds the deferred query, which is enumerated again by the loop below and
            // whenever the grid refreshes.
            this.dg_CabinetInfo.ItemsSource = deviceInfo;

            int Qty = 0;
            int Size = 0;

            // Totals across all groups. The total size equals SizeInCabinet and is shown with a "
            // (U)" suffix, for example "7 (U)".
            foreach (var dev in deviceInfo)
            {
                Qty += dev.QTY;
                Size += dev.Size;
            }

            this.txt_TotalQty.Text = Qty.ToString();
            this.txt_TotalSize.Text = Size.ToString() + " (U)";
        }

        #endregion

        //ListBox  FormCabinet SelectionChanged
        private void list_ModelList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Mirror of list_ServerInCabinet_SelectionChanged with the two lists swapped.
            iSelectIndex = this.list_ModelList.SelectedIndex;
            DeviceInCabinet selectDev = this.list_ModelList.SelectedItem as DeviceInCabinet;

            if (selectDev != null)
            {
                this.SwitchPhoto = "frnt";

                this.UpdateTableInfo(selectDev);

                this.stkp_FrntRearSwitch.Visibility = selectDev.DeviceType.Equals("Server") ? Visibility.Visible : Visibility.Collapsed;

                this.list_ServerInCabinet.SelectedIndex = iSelectIndex;
            }

            if (this.cabinet != null)
            {
                this.UpdatePowerReport();
            }
        }

        #endregion

        #region ModelInformation Events

        //btn_Delete Click
        private void btn_Delete_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Deletes the entry selected in list_ModelList by its Index. With nothing selected, a
            // message asks for a selection.
            DeviceInCabinet DevInfo = list_ModelList.SelectedItem as DeviceInCabinet;

            if (DevInfo != null)
            {
                this.cabinet.RemoveInfo(DevInfo.Index);
                this.RefreshCabinet();
            }
            else
            {
                ChildMsgBoxWithIcon dialog = new ChildMsgBoxWithIcon();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                dialog.Title = "Edit Select Server";
                dialog.MsgType = "Information";
                dialog.chk_Remark.Visibility = Visibility.Hidden;
                dialog.CancelButton.Visibility = Visibility.Hidden;
                dialog.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                dialog.txt_Content.Text = "You must select a sever first!";
                dialog.Height = 166;
                dialog.Width = 350;
                dialog.ShowDialog();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            }
        }


        //btn_Edit Click
        private void btn_Edit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Records the position so the edit handlers can fall back to it, then opens the server
            // or custom editor as the double-click path does.
            iSelectIndex = this.list_ModelList.SelectedIndex;
            this.editDev = this.list_ModelList.SelectedItem as DeviceInCabinet;
            if (this.editDev != null)
            {
                ModelDeviceInfo package_DevModel = null;
                foreach (ModelDeviceInfo device in this.package.listModelDeviceInfo)
                {
                    if (this.editDev.ModelName.Equals(device.ModelName))
                    {
                        package_DevModel = device;
                    }
                }

                if (this.editDev.DeviceType.Equals("Server"))
                {
                    this.dialogEditPopup = new Popup(package_DevModel, this.CabinetSize, this.SizeInCabinet, "Edit", this.editDev);
                    this.dialogEditPopup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                    this.dialogEditPopup.Closed += new EventHandler(dialogEditPopup_Closed);
                    this.dialogEditPopup.ShowDialog();
                }
                else
                {
                    this.dialogEditCustomizeDev = new CustomizeDev("Other", CabinetSize, SizeInCabinet, "Edit", this.editDev);
                    this.dialogEditCustomizeDev.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                    this.dialogEditCustomizeDev.Closed += new EventHandler(dialogEditCustomizeDev_Closed);
                    this.dialogEditCustomizeDev.ShowDialog();
                }
            }
            else
            {
                ChildMsgBoxWithIcon dialog = new ChildMsgBoxWithIcon();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                dialog.Title = "Edit Select Server";
                dialog.MsgType = "Information";
                dialog.chk_Remark.Visibility = Visibility.Hidden;
                dialog.CancelButton.Visibility = Visibility.Hidden;
                dialog.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                dialog.txt_Content.Text = "You must select a sever first!";
                dialog.Height = 166;
                dialog.Width = 350;
                dialog.ShowDialog();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            }
        }

        #region EditPopup events

        private void dialogEditPopup_Closed(object sender, EventArgs e)
        {
            this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            if (this.dialogEditPopup.DialogResult.Value)
            {
                // Replaces the device stored under the edited device's Index with the dialog's
                // result. RefreshCabinet then clears the detail area and the selection.
                this.cabinet.UpdateInfo(this.editDev.Index, this.dialogEditPopup.server);
                this.RefreshCabinet();

                // Finds the list position of the edited device by its Index and selects it in both
                // lists. If no entry matches, iSelectIndex keeps the position recorded before
                // editing.
                for (int i = 0; i < this.cabinet.listDeviceInCabinet.Count; i++)
                {
                    if (this.cabinet.listDeviceInCabinet[i].Index == this.dialogEditPopup.server.Index)
                    {
                        this.iSelectIndex = i;
                        this.list_ModelList.SelectedIndex = this.iSelectIndex;
                        this.list_ServerInCabinet.SelectedIndex = this.iSelectIndex;
                    }
                }

                // Fills the detail panel for that position. The selection above already filled it
                // through the selection handlers, so the panel is written again from the same
                // device.
                this.UpdateTableInfo(this.cabinet.listDeviceInCabinet[this.iSelectIndex]);
            }
        }

        private void dialogEditCustomizeDev_Closed(object sender, EventArgs e)
        {
            this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            if (this.dialogEditCustomizeDev.DialogResult.Value)
            {
                // Same update, reselection and detail refresh as in dialogEditPopup_Closed, for
                // custom devices.
                this.cabinet.UpdateInfo(this.editDev.Index, this.dialogEditCustomizeDev.server);
                this.RefreshCabinet();

                for (int i = 0; i < this.cabinet.listDeviceInCabinet.Count; i++)
                {
                    if (this.cabinet.listDeviceInCabinet[i].Index == this.dialogEditCustomizeDev.server.Index)
                    {
                        this.iSelectIndex = i;
                        this.list_ModelList.SelectedIndex = this.iSelectIndex;
                        this.list_ServerInCabinet.SelectedIndex = this.iSelectIndex;
                    }
                }
                this.UpdateTableInfo(this.cabinet.listDeviceInCabinet[this.iSelectIndex]);
            }
        }
        #endregion

        //AddOnCard Show
        private void txt_AddOnCard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DeviceInCabinet selectDev = this.list_ModelList.SelectedItem as DeviceInCabinet;


            // Nothing happens for a selected device with no add-on cards. With no selection, a
            // message asks for one.
            if (selectDev == null || selectDev.AddOnCardDevNum > 0)
            {

                if (selectDev != null)
                {
                    ChildMsgBoxWithIcon dialog = new ChildMsgBoxWithIcon();
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                    dialog.Title = "Add-On Cards Information";
                    dialog.MsgType = "Information";
                    dialog.chk_Remark.Visibility = Visibility.Hidden;
                    dialog.CancelButton.Visibility = Visibility.Hidden;
                    dialog.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                    string str="This model have the following Add-On Cards:\n--------------------------------------------\n";
                    int i = 1;
                    // Numbers the cards from 1. Option devices show their per-chassis count, and
                    // customised devices also show their total watts; for example, a 25 W card on
                    // 4 nodes reads "* 4 (100 Watt.)". Cards of any other type are not listed but
                    // still use up a number.
                    foreach (ModelInfoLib.DeviceWattInfo device in selectDev.AddOnCardDev)
                    {
                        if (device.DevType.Equals("BRIVERIA Option Device"))
                        {
                            str = str + "[" + i + "] " + device.DevName + " * "+(selectDev.NodeNum==0?1:selectDev.NodeNum)+"\n";
                        }
                        else if (device.DevType.Equals("Customized Device"))
                        {
                            str = str + "[" + i + "] " + device.DevName + " * " + (selectDev.NodeNum == 0 ? 1 : selectDev.NodeNum) + "\t(" + device.DevWatt * (selectDev.NodeNum == 0 ? 1 : selectDev.NodeNum)+ " Watt.)\n";
                        }
                        i++;
                    }

                    dialog.txt_Content.Text = str;
                    // The box height grows with the card count. With fewer than 7 cards the rows
                    // come to under 200 pixels at 30 each, and the height stays 250. For example,
                    // 8 cards give 240 + 200 = 440.
                    dialog.Height = (selectDev.AddOnCardDevNum * 30) < 200 ? 250 : ((selectDev.AddOnCardDevNum * 30) + 200);
                    dialog.Width = 400;

                    dialog.ShowDialog();
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
                }
                else
                {
                    ChildMsgBoxWithIcon dialog = new ChildMsgBoxWithIcon();
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                    dialog.Title = "Edit Select Server";
                    dialog.MsgType = "Information";
                    dialog.chk_Remark.Visibility = Visibility.Hidden;
                    dialog.CancelButton.Visibility = Visibility.Hidden;
                    dialog.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                    dialog.txt_Content.Text = "You must select a sever first!";
                    dialog.Height = 166;
                    dialog.Width = 350;
                    dialog.ShowDialog();
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
                }
            }
        }
        #endregion

        #region screenshot
        //Screenshot Button
        private void btn_ScreenshotModel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A screenshot is taken only when a device is selected, so the panel is never captured
            // empty.
            DeviceInCabinet DevInfo = this.list_ModelList.SelectedItem as DeviceInCabinet;

            if (DevInfo != null)
            {
                this.SaveModelInfo();
            }
            else
            {
                ChildMsgBoxWithIcon dialog = new ChildMsgBoxWithIcon();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                dialog.Title = "Screenshot a Select Server";
                dialog.MsgType = "Information";
                dialog.chk_Remark.Visibility = Visibility.Hidden;
                dialog.CancelButton.Visibility = Visibility.Hidden;
                dialog.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                dialog.txt_Content.Text = "You must select a sever first!";
                dialog.Height = 166;
                dialog.Width = 350;
                dialog.ShowDialog();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            }
        }

        private void SaveModelInfo()
        {
            // Captures the model information panel. Nothing is saved when the capture returns null
            // or the dialog is cancelled.
            byte[] pngModel = Model.Screenshot.GetPngImage(this.bd_ModelInofrmation, 5, 100);
            if (pngModel != null)
            {
                Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
                dialog.Filter = "PNG Files (*.png)|*.png";
                dialog.DefaultExt = ".png";
                dialog.FileName = "Server";
                if (dialog.ShowDialog().Value == true)
                {
                    MemoryStream ms = new MemoryStream(pngModel, 0, pngModel.Length);
                    ms.Write(pngModel, 0, pngModel.Length);
                    System.Drawing.Image image = System.Drawing.Image.FromStream(ms);
                    ms.Close();


                    // The decoded image is redrawn at full size on a new bitmap and saved as PNG
                    // to the chosen path.
                    System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(image.Width, image.Height);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
                    g.DrawImage(image, new System.Drawing.Rectangle(0, 0, image.Width, image.Height));
                    bitmap.Save(dialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
                    g.Dispose();
                    bitmap.Dispose();
                    image.Dispose();
                }
            }
        }
        #endregion

        #region Rear view or Front view

        /// <summary>
        /// Back or Front
        /// </summary>
        public string SwitchPhoto
        {
            // Write-only. Recolours the front and rear toggle so that the chosen side gets the
            // yellow pair and the other side the blue pair. Any value other than "frnt" or "rear"
            // leaves the colours as they are. The photo itself is changed by changeImage.
            set
            {
                switch (value)
                {
                    case "frnt":
                        color_Frnt1.Color = Color.FromArgb(255, 0xe9, 0xd4, 0x8a);//黄
                        color_Frnt2.Color = Color.FromArgb(255, 0xe0, 0xb9, 0x02);

                        color_Rear1.Color = Color.FromArgb(255, 0xD2, 0xE4, 0xF5);//蓝
                        color_Rear2.Color = Color.FromArgb(255, 0x10, 0x97, 0xed);
                        break;
                    case "rear":
                        color_Frnt1.Color = Color.FromArgb(255, 0xD2, 0xE4, 0xF5);//蓝
                        color_Frnt2.Color = Color.FromArgb(255, 0x10, 0x97, 0xed);

                        color_Rear1.Color = Color.FromArgb(255, 0xe9, 0xd4, 0x8a);//黄
                        color_Rear2.Color = Color.FromArgb(255, 0xe0, 0xb9, 0x02);
                        break;
                }
            }
        }

        //btn_rear change color
        private void btn_rear_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SwitchPhoto = "rear";
            DeviceInCabinet selectDev = this.list_ServerInCabinet.SelectedItem as DeviceInCabinet;
            if (selectDev != null)
            {
                // The rear photo has the same name as the front one plus "_R". The device is taken
                // from the selection in list_ServerInCabinet.
                string path = System.IO.Directory.GetCurrentDirectory() + @"/ModelPhoto/" + selectDev.ModelName.Replace('/', '-').Replace(' ', '-') + "_R.png";
                changeImage(path);
            }
        }

        //btn_frnt change color
        private void btn_frnt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SwitchPhoto = "frnt";
            DeviceInCabinet selectDev = this.list_ServerInCabinet.SelectedItem as DeviceInCabinet;
            if (selectDev != null)
            {
                // Front photo path, built the same way as in UpdateTableInfo.
                string path = System.IO.Directory.GetCurrentDirectory() + @"/ModelPhoto/" + selectDev.ModelName.Replace('/', '-').Replace(' ', '-') + ".png";
                changeImage(path);
            }
        }

        /// <summary>
        /// Trigger by Front/Rear button click
        /// </summary>
        /// <param name="newImagePath"></param>
        private void changeImage(string newImagePath)
        {

            //渐变效果
            DoubleAnimation opacity1 = new DoubleAnimation();
            // Builds a one-second fade-out of the photo's Opacity.
            opacity1.Duration = TimeSpan.FromSeconds(1);
            opacity1.From = 1;
            opacity1.To = 0;
            opacity1.AutoReverse = false;

            Storyboard.SetTarget(opacity1, this.img_ModelPhoto);
            Storyboard.SetTargetProperty(opacity1, new PropertyPath(System.Windows.Controls.Image.OpacityProperty));

            Storyboard sb = new Storyboard();

            sb.Children.Add(opacity1);
            sb.AutoReverse = false;
            sb.Begin();

            // With an empty path the current image stays and only the fade replays; a missing
            // photo file shows no image.
            if (!(newImagePath.Equals("")))
            {
                this.img_ModelPhoto.Source = System.IO.File.Exists(newImagePath) ? new BitmapImage(new Uri(newImagePath, UriKind.RelativeOrAbsolute)) : null;
            }

            // Both storyboards target the same Opacity and start back to back. With WPF's default
            // handoff the fade-in replaces the fade-out at once, so the new photo appears
            // immediately and fades in from 0 to 1 over one second.
            DoubleAnimation opacity2 = new DoubleAnimation();
            opacity2.Duration = TimeSpan.FromSeconds(1);
            opacity2.From = 0;
            opacity2.To = 1;
            opacity2.AutoReverse = false;
            Storyboard.SetTarget(opacity2, this.img_ModelPhoto);
            Storyboard.SetTargetProperty(opacity2, new PropertyPath(System.Windows.Controls.Image.OpacityProperty));
            sb = new Storyboard();
            sb.Children.Add(opacity2);
            sb.AutoReverse = false;
            sb.Begin();
        }


        /// <summary>
        /// Back or Front
        /// </summary>
        private string sSwitchCabinet;
        /// <summary>
        /// Stores the side and publishes it as the CabinetSide application resource for anything
        /// that reads that resource. The toggle colours follow the same yellow/blue scheme as
        /// SwitchPhoto. Other values are stored but change nothing else.
        /// </summary>
        public string CabinetSide
        {
            get
            {
                return sSwitchCabinet;
            }
            set
            {
                sSwitchCabinet = value;
                switch (sSwitchCabinet)
                {
                    case "frnt":
                        Application.Current.Resources["CabinetSide"] = "frnt";
                        color_CabinetFrnt1.Color = Color.FromArgb(255, 0xe9, 0xd4, 0x8a);//黄
                        color_CabinetFrnt2.Color = Color.FromArgb(255, 0xe0, 0xb9, 0x02);

                        color_CabinetRear1.Color = Color.FromArgb(255, 0xD2, 0xE4, 0xF5);//蓝
                        color_CabinetRear2.Color = Color.FromArgb(255, 0x10, 0x97, 0xed);

                        break;
                    case "rear":
                        Application.Current.Resources["CabinetSide"] = "rear";
                        color_CabinetFrnt1.Color = Color.FromArgb(255, 0xD2, 0xE4, 0xF5);//蓝
                        color_CabinetFrnt2.Color = Color.FromArgb(255, 0x10, 0x97, 0xed);

                        color_CabinetRear1.Color = Color.FromArgb(255, 0xe9, 0xd4, 0x8a);//黄
                        color_CabinetRear2.Color = Color.FromArgb(255, 0xe0, 0xb9, 0x02);
                        break;
                }
            }
        }
        //btn_CabinetFrnt change color
        private void btn_CabinetFrnt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.CabinetSide = "frnt";

            // Rebinds the lists so that their items are regenerated after the side changes.
            RefreshCabinet();
        }

        //btn_CabinetRear change color
        private void btn_CabinetRear_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.CabinetSide = "rear";

            RefreshCabinet();
        }

        #endregion
    }
}
