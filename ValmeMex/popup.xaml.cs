/*
 * Drives a WPF dialog that configures one server model and estimates its power draw before it is
 * added to a cabinet or updated there. The constructor fills every selector and numeric box from a
 * ModelDeviceInfo. The DialogMode setter then either keeps those defaults (New) or loads the
 * values of an existing DeviceInCabinet over them (Edit). Selection handlers narrow the allowed
 * CPU and DIMM counts, and the add-on card handlers keep a shared count of free custom slots in
 * step with the card list and its numeric box. Add or Save sums the wattage of the chosen parts,
 * stores a new DeviceInCabinet in server and returns true, so the caller reads server and, for
 * Add, iAddServerNum.
 */
namespace ValmeMex
{
    using ModelInfoLib;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;

    public partial class Popup : Window
    {
        #region var
        /// <summary>
        /// Model catalogue the dialog is built from: part lists, maximum counts, count rules and
        /// power figures. Every handler reads it, and it is assigned once in the constructor before
        /// any control is filled.
        /// </summary>
        private ModelDeviceInfo info { get; set; }
        /// <summary>
        /// Holds the existing server in Edit mode. Add or Save replaces it with a newly built
        /// DeviceInCabinet when they succeed, so the caller reads the result from here.
        /// </summary>
        public DeviceInCabinet server { get; set; }
        /// <summary>
        /// Number of copies of the configured server the caller should place. Only the Add handler
        /// sets it, from num_ModelNum.
        /// </summary>
        public int iAddServerNum { get; set; }
        /// <summary>
        /// Cabinet capacity and the part of it already used, in the same unit as info.Size. Add
        /// goes ahead only when Size times the copy count fits in iMaxSize minus iNowSize.
        /// </summary>
        public int iMaxSize { get; set; }
        public int iNowSize { get; set; }
        #endregion
        #region property
        string sDialogMode;
        /// <summary>
        /// Setting the mode restyles the dialog and, for Edit, loads server into the controls. It
        /// relies on info, server and the combo sources being set already, which is why the
        /// constructor assigns it last. A value other than New or Edit only stores the string.
        /// </summary>
        public string DialogMode
        {
            set
            {
                sDialogMode = value;
                switch (sDialogMode)
                {
                    // New keeps the defaults from initPopupFormInfo and shows the copy-count box,
                    // since several copies can be added at once.
                    case "New":
                        btn_Add.Visibility = Visibility.Visible;
                        btn_Save.Visibility = Visibility.Collapsed;
                        txt_Title.Text = "BRIVERIA Energy Supervisor - Add";
                        bd_Title.Background = new SolidColorBrush(Color.FromArgb(255, 70, 130, 180));
                        Bg_Color1.Color = Color.FromArgb(255, 212, 224, 245);
                        Bg_Color2.Color = Color.FromArgb(255, 119, 167, 208);
                        num_ModelNum.Visibility = Visibility.Visible;
                        break;
                    // Edit reads the fields of server, so server must be non-null here. The
                    // copy-count box is hidden because a single stored server is being changed.
                    case "Edit":
                        btn_Add.Visibility = Visibility.Collapsed;
                        btn_Save.Visibility = Visibility.Visible;
                        txt_Title.Text = "BRIVERIA Energy Supervisor - Edit";
                        bd_Title.Background = new SolidColorBrush(Color.FromArgb(255, 228, 179, 47));
                        Bg_Color1.Color = Color.FromArgb(255, 241, 225, 153);
                        Bg_Color2.Color = Color.FromArgb(255, 226, 171, 21);
                        txt_AliasName.Text = server.AliasName;
                        num_ModelNum.Visibility = Visibility.Collapsed;
                        num_NodeNum.NumValue = server.NodeNum;
                        // Selects the combo entry whose Name equals the stored CPU description.
                        // There is no break, so the last equal entry wins; with no match, the
                        // index 0 selection from initPopupFormInfo stays.
                        foreach (DeviceNumLimitWattRule w in cmb_CPUList.ItemsSource)
                        {
                            if (w.Name.Equals(server.CPUDesp))
                            {
                                cmb_CPUList.SelectedItem = w;
                            }
                        }
                        // Each count is written after its selection, so any count reset made by a
                        // selection handler is overwritten with the stored value.
                        num_CPUNum.NumValue = server.CPUNum;
                        foreach (DeviceNumLimitWattRule w in cmb_DIMMList.ItemsSource)
                        {
                            if (w.Name.Equals(server.DIMMDesp))
                            {
                                cmb_DIMMList.SelectedItem = w;
                            }
                        }
                        num_DIMMNum.NumValue = server.DIMMNum;
                        foreach (DeviceNumLimitWattRule w in cmb_HDDList.ItemsSource)
                        {
                            if (w.Name.Equals(server.HDDDesp))
                            {
                                cmb_HDDList.SelectedItem = w;
                            }
                        }
                        num_HDDNum.NumValue = server.HDDNum;
                        // A stored card whose name contains pike, in any letter case, ticks the
                        // checkbox, so that unticking it later removes that card.
                        foreach (DeviceWattInfo w in server.AddOnCardDev)
                        {
                            if (w.DevName.ToLower().Contains("pike"))
                            {
                                chk_PIKECard.IsChecked = true;
                            }
                        }
                        // Free slots are the custom limit minus the customized devices and the
                        // riser PIKE card already stored. For example, a limit of 4 with one
                        // "Customized Device" stored leaves 3.
                        if (server.AddOnCardDev != null)
                            AvailCusAddonCardNum = info.CusAddOnCardMaxNum -
                                ((from p in server.AddOnCardDev
                                  where p.DevType.Equals("Customized Device") || p.DevName.ToLower().Equals("pike card with riser")
                                  select p).Count());
                        else
                            AvailCusAddonCardNum = info.CusAddOnCardMaxNum;

                        // The other-device box is capped at the free slot count and set to it,
                        // just as after each card change below.
                        txt_OtherDeviceNum.NumMaxValue = AvailCusAddonCardNum;
                        txt_OtherDeviceNum.NumValue = AvailCusAddonCardNum;

                        // Rebuilds the card list as a view sorted by DevType and grouped on it.
                        // The add, delete and checkbox handlers produce the same shape, so Items
                        // and the underlying list keep one order.
                        ListCollectionView myGroupedCards = new ListCollectionView((from w in server.AddOnCardDev orderby w.DevType select w).ToList());
                        myGroupedCards.GroupDescriptions.Add(new PropertyGroupDescription("DevType"));
                        cmb_AddOnCardList.ItemsSource = myGroupedCards;
                        if (server.AddOnCardDev != null)
                            cmb_AddOnCardList.SelectedIndex = 0;
                        // The stored remark replaces the model default written by
                        // initPopupFormInfo.
                        txt_Remark.Text = server.RemarkMessage;
                        break;
                }
            }
            get { return sDialogMode; }
        }

        /// <summary>
        /// Number of custom add-on slots still free. It starts at info.CusAddOnCardMaxNum, drops
        /// for each added custom card and riser card, and rises when they are removed. After each
        /// change it is pushed into the maximum and value of txt_OtherDeviceNum.
        /// </summary>
        public int iAvailCusAddonCardNum;
        public int AvailCusAddonCardNum
        {
            get { return iAvailCusAddonCardNum; }
            set { iAvailCusAddonCardNum = value; }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Order matters here: controls are filled from info before the mode is set, and server is
        /// assigned before DialogMode so Edit can read it. The add-on edit panel starts collapsed
        /// and the photo buttons start in the front state.
        /// </summary>
        public Popup(ModelDeviceInfo _info,
                     int MaxSize,
                     int NowSize,
                     String Mode,
                     DeviceInCabinet dev)
        {
            InitializeComponent();
            AddOnCardsEdit = false;
            info = _info;
            initPopupFormInfo();
            iMaxSize = MaxSize;
            iNowSize = NowSize;
            server = dev;
            SwitchPhoto = "frnt";
            DialogMode = Mode;
        }
        #endregion

        /// <summary>
        /// Restores the arrow cursor that the title-bar drag handler switches to SizeAll.
        /// </summary>
        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Lets the window be moved by dragging the title border. DragMove runs until the button is
        /// released, and the cursor shows SizeAll in the meantime.
        /// </summary>
        private void bd_title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.Cursor = Cursors.SizeAll;
            this.DragMove();
        }

        /// <summary>
        /// Resets the cursor when the button is released over the title border.
        /// </summary>
        private void bd_title_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Fills every control from info with the New-mode defaults: each combo selects its first
        /// entry and each count box starts at its model maximum. It runs before DialogMode, which
        /// overwrites these values in Edit.
        /// </summary>
        private void initPopupFormInfo()
        {
            // Multi-node types get a label saying the part counts are per node, which matches the
            // per-node multiplication in the power sum.
            if (info.ServerType.Equals("2U4Node") || info.ServerType.Equals("1U2Node"))
            {
                lbl_additionalLabel.Content = "[Configuration / Node]"; 
            }
            else
            {
                lbl_additionalLabel.Content = "";
            }

            // In New mode the copy count runs from 1 to 42.
            num_ModelNum.NumMinValue = 1;
            num_ModelNum.NumValue = 1;
            num_ModelNum.NumMaxValue = 42;
            txt_ModelName.Text = info.ModelName;
            txt_AliasName.Text = "";

            // The node count is hidden and disabled because it is fixed per type: 4 for 2U4Node
            // and 2 for 1U2Node. Other types keep whatever value the control already holds, and
            // the power sum ignores it for them.
            stkp_NodeNum.Visibility = Visibility.Collapsed;
            num_NodeNum.NumMinValue = 1;
            num_NodeNum.IsEnabled = false;
            if (info.ServerType.Equals("2U4Node")) 
            {
                num_NodeNum.NumMaxValue = 4;                
                num_NodeNum.NumValue = 4;
            }
            if (info.ServerType.Equals("1U2Node")) 
            { 
                num_NodeNum.NumMaxValue = 2;   
                num_NodeNum.NumValue = 2;
            }

            // The front photo path is ModelPhoto under the working directory, with slashes and
            // spaces in the model name turned into hyphens. For example, the model name "AB 12/3"
            // gives "ModelPhoto/AB-12-3.png". A missing file leaves the image empty instead of
            // failing.
            String str2 = System.IO.Directory.GetCurrentDirectory() + "/ModelPhoto/" + info.ModelName.Replace('/', '-').Replace(' ', '-') + ".png";
            Uri uri = new System.Uri(str2, System.UriKind.RelativeOrAbsolute);
            img_ModelPhoto.Source = System.IO.File.Exists(str2) ? new BitmapImage(uri) : null;

            // CPUs are listed by name in descending order, so index 0 is the name that sorts last.
            cmb_CPUList.ItemsSource = (from x in info.CPUList orderby x.Name descending select x);
            cmb_CPUList.DisplayMemberPath = "Name";
            cmb_CPUList.SelectedIndex = 0;
            // The DIMM list may repeat a name once per count range. Grouping by Name and keeping
            // the last entry of each group shows every name once, while the power sum later
            // searches the full info.DIMMList.
            cmb_DIMMList.ItemsSource = (from p in info.DIMMList
                                        group p by p.Name into g
                                        select g.Last()).ToList(); //copy the grouping item for listing distinct items
            cmb_DIMMList.DisplayMemberPath = "Name";
            cmb_DIMMList.SelectedIndex = 0;
            cmb_HDDList.ItemsSource = info.HDDList;
            cmb_HDDList.DisplayMemberPath = "Name";
            cmb_HDDList.SelectedIndex = 0;

            //init numeric textbox default values
            num_CPUNum.NumMaxValue = info.CPUMaxNum;
            num_CPUNum.NumMinValue = 1;
            num_CPUNum.NumValue = info.CPUMaxNum;

            num_DIMMNum.NumMaxValue = info.DIMMMaxNum;
            num_DIMMNum.NumMinValue = 1;
            num_DIMMNum.NumValue = info.DIMMMaxNum;

            num_HDDNum.NumMaxValue = info.HDDMaxNum;
            num_HDDNum.NumMinValue = 1;
            num_HDDNum.NumValue = info.HDDMaxNum;


            // The other-device count box starts at the full number of custom slots. It is set
            // again below from AvailCusAddonCardNum, which has the same value at this point.
            txt_OtherDeviceNum.NumMaxValue = info.CusAddOnCardMaxNum;
            txt_OtherDeviceNum.NumMinValue = 0;
            txt_OtherDeviceNum.NumValue = info.CusAddOnCardMaxNum;
            // The expansion label shows the custom slot maximum alone, or "custom+second" when the
            // second add-on maximum is nonzero. For example, 4 and 2 give "Expansion: 4+2".
            if (info.BRIVERIAAddOnCardMaxNum == 0)
            {
                txt_AddOnCardMaxNum.Content = "Expansion: " + info.CusAddOnCardMaxNum;
            }
            else
            {
                txt_AddOnCardMaxNum.Content = "Expansion: " + info.CusAddOnCardMaxNum + "+" +info.BRIVERIAAddOnCardMaxNum;
            }            
            AvailCusAddonCardNum = info.CusAddOnCardMaxNum;
            txt_OtherDeviceDescription.Text = "";

            txt_OtherDeviceNum.NumMaxValue = AvailCusAddonCardNum;
            txt_OtherDeviceNum.NumValue = AvailCusAddonCardNum;
            txt_OtherDeviceWatt.NumValue = 0;
            txt_OtherDeviceWatt.NumMaxValue = 9999;
            txt_OtherDeviceWatt.NumMinValue = 1;

            txt_Remark.Text = info.RemarkMessage;

            // The checkbox appears only when the model gives a nonzero wattage for that card.
            chk_PIKECard.Visibility = (info.PIKEPowerWatt!=0)?Visibility.Visible:Visibility.Collapsed;

            // These two types use the riser variant, which the click handler counts against the
            // custom slots. The plain variant takes no slot.
            if (info.ServerType.Equals("2U4Node") || info.ServerType.Equals("ESC Series"))
                chk_PIKECard.Content = "PIKE Card with Riser";
            else
                chk_PIKECard.Content = "PIKE Card";

        }

        #region tool function
        #endregion

        #region event functions
        /// <summary>
        /// When the model ties DIMM capacity to CPU count, the rule whose CPUNum equals the current
        /// CPU count sets both the DIMM maximum and value. There is no break, so if several rules
        /// share a CPUNum the last one wins; with no match the DIMM box is left unchanged. For
        /// example, a rule of 1 CPU to 8 DIMMs caps DIMMs at 8 when one CPU is chosen.
        /// </summary>
        private void num_CPUNum_LabelTextChanged(object sender, EventArgs e)
        {
            if(info.IsEnableCPULimitDIMM)
            {
                foreach (CPULimitDIMMNumRule CPUrule in info.CPULimitDimmNumList)
                {
                    if (Convert.ToInt32(num_CPUNum.NumValue) == CPUrule.CPUNum)
                    {
                        num_DIMMNum.NumMaxValue = CPUrule.DIMMNum;
                        num_DIMMNum.NumValue = CPUrule.DIMMNum;
                    }
                }
            }
        }

        /// <summary>
        /// With type limits enabled, a rule whose Name equals the selected CPU sets the CPU maximum
        /// and value, then stops the loop. Each non-matching rule before it resets the box to
        /// info.CPUMaxNum. The outcome is the rule's MaxNum on a match and the model maximum
        /// otherwise, and an empty rule list changes nothing. A selected item is expected.
        /// </summary>
        private void cmb_CPUList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(info.IsEnableCPUTypeLimitNum)
            {
                foreach (TypeLimitNumRule CPUrule in info.CPUTypeLimitNumList)
                {
                    if (CPUrule.Name == (cmb_CPUList.SelectedItem as DeviceNumLimitWattRule).Name)
                    {
                        num_CPUNum.NumMaxValue = CPUrule.MaxNum;
                        num_CPUNum.NumValue = CPUrule.MaxNum;
                        break;
                    }
                    else
                    {
                        num_CPUNum.NumMaxValue = info.CPUMaxNum;
                        num_CPUNum.NumValue = info.CPUMaxNum;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule lookup as for CPUs, applied to DIMM types. Unlike the CPU handler, no enable
        /// flag is checked, so the DIMM rule list is consulted on every selection change.
        /// </summary>
        private void cmb_DIMMList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (TypeLimitNumRule DIMMrule in info.DIMMTypeLimitNumList)
            {
                if (DIMMrule.Name == (cmb_DIMMList.SelectedItem as DeviceNumLimitWattRule).Name)
                {
                    num_DIMMNum.NumMaxValue = DIMMrule.MaxNum;
                    num_DIMMNum.NumValue = DIMMrule.MaxNum;
                    break;
                }
                else
                {
                    num_DIMMNum.NumMaxValue = info.DIMMMaxNum;
                    num_DIMMNum.NumValue = info.DIMMMaxNum;
                }
            }
        }

        private void num_NodeNum_LabelTextChanged(object sender, EventArgs e)
        {            
        }

        #endregion
        #region add on cards edit


        bool bAddOnCardsEdit;
        /// <summary>
        /// Shows or hides the add-on card editing panel, and the toggle button's state follows.
        /// When closed, the two grid rows collapse to zero pixels; when open, each takes 0.125
        /// star.
        /// </summary>
        bool AddOnCardsEdit
        {
            get { return bAddOnCardsEdit; }
            set
            {
                bAddOnCardsEdit = value;
                switch (bAddOnCardsEdit)
                {
                    case false:
                        this.btn_AddOnCardsEdit.IsToggle = false;
                        this.stkp_AddOnCardEdit.Visibility = Visibility.Collapsed;
                        this.AddOnCardEditRow1.Height = new GridLength(0, GridUnitType.Pixel);
                        this.AddOnCardEditRow2.Height = new GridLength(0, GridUnitType.Pixel);
                        break;
                    case true:
                        this.btn_AddOnCardsEdit.IsToggle = true;
                        this.stkp_AddOnCardEdit.Visibility = Visibility.Visible;
                        this.AddOnCardEditRow1.Height = new GridLength(0.125, GridUnitType.Star);
                        this.AddOnCardEditRow2.Height = new GridLength(0.125, GridUnitType.Star);
                        break;
                }
            }
        }
        private void btn_AddOnCardsEdit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            AddOnCardsEdit = !AddOnCardsEdit;
        }
        #endregion
        #region ExtraDevice buttons
        /// <summary>
        /// Adds as many copies of a custom card, with the typed name and wattage, as
        /// txt_OtherDeviceNum holds. Failed checks are raised as exceptions and caught below, each
        /// showing a message box, so nothing is added when a check fails. The handler does nothing
        /// while btn_AddCard reports itself disabled.
        /// </summary>
        private void btn_AddCard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (btn_AddCard.IsBtnEnable)
            {

                // Works on a copy of the current card list; the combo only sees the change when a
                // new view is assigned below.
                List<DeviceWattInfo> list;
                if (cmb_AddOnCardList.ItemsSource != null)
                    list = cmb_AddOnCardList.ItemsSource.Cast<DeviceWattInfo>().ToList();
                else
                    list = new List<DeviceWattInfo>();
                try
                {
                    // Rejects a count above the free slots, and any add when no slot is free; for
                    // example, 2 requested with 1 free is rejected.
                    if(((int)txt_OtherDeviceNum.NumValue) > AvailCusAddonCardNum || AvailCusAddonCardNum < 1)
                    {
                        throw new NotSupportedException();
                    }
                    // A name that is blank or only whitespace is rejected.
                    if (txt_OtherDeviceDescription.Text.Trim().Equals(""))
                    {
                        throw new FormatException();
                    }
                    // Each copy is a separate DeviceWattInfo with DevType "Customized Device", the
                    // type Edit mode counts when it recomputes free slots.
                    for (int i = 0; i < (Int32)txt_OtherDeviceNum.NumValue; i++)
                    {
                        DeviceWattInfo card = new DeviceWattInfo(txt_OtherDeviceDescription.Text, txt_OtherDeviceWatt.NumValue);
                        card.DevType = "Customized Device";
                        list.Add(card);
                        Thread.Sleep(10);
                    }
                    // Example: with 4 free and 3 added, 1 is left, which then becomes both the
                    // maximum and the value of the count box.
                    AvailCusAddonCardNum = AvailCusAddonCardNum - (Int32)txt_OtherDeviceNum.NumValue;
                    txt_OtherDeviceDescription.Text = "";
                    txt_OtherDeviceWatt.NumValue = 0;
                    
                    // The rebuilt view is sorted and grouped by DevType. Selecting index
                    // list.Count - 1 picks the last item of the sorted view, which need not be a
                    // card just added.
                    ListCollectionView myGroupedCards = new ListCollectionView((from w in list orderby w.DevType select w).ToList());
                    myGroupedCards.GroupDescriptions.Add(new PropertyGroupDescription("DevType"));
                    cmb_AddOnCardList.ItemsSource = myGroupedCards;
                    cmb_AddOnCardList.SelectedIndex = list.Count - 1;
                    txt_OtherDeviceNum.NumMaxValue = AvailCusAddonCardNum;
                    txt_OtherDeviceNum.NumValue = AvailCusAddonCardNum;
                }
                catch (ValueUnavailableException)
                {
                    ChildMsgBoxWithIcon childwindow = new ChildMsgBoxWithIcon();
                    // The window is dimmed while the message box is open, and restored to full
                    // opacity when the box closes.
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                    childwindow.Title = "Add Add-on Cards";
                    childwindow.MsgType = "Warning";
                    childwindow.chk_Remark.Visibility = Visibility.Collapsed;
                    childwindow.CancelButton.Visibility = Visibility.Collapsed;
                    childwindow.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                    childwindow.txt_Content.Text = "You have been added this type of device.";
                    childwindow.Height = 150;
                    childwindow.Width = 350;
                    childwindow.ShowDialog();
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
                }
                catch (FormatException)
                {
                    // Missing name: a warning is shown and the card list is left untouched.
                    ChildMsgBoxWithIcon childwindow = new ChildMsgBoxWithIcon();
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                    childwindow.Title = "Add Add-on Cards";
                    childwindow.MsgType = "Warning";
                    childwindow.chk_Remark.Visibility = Visibility.Collapsed;
                    childwindow.CancelButton.Visibility = Visibility.Collapsed;
                    childwindow.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                    childwindow.txt_Content.Text = "You must input the Add-on Device Name!";
                    childwindow.Height = 150;
                    childwindow.Width = 350;
                    childwindow.ShowDialog();
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29,28,28));
                    return;
                }
                catch (NotSupportedException)
                {
                    // Slot limit exceeded: the message quotes the same expansion figure as the
                    // label, such as "4+2".
                    ChildMsgBoxWithIcon childwindow = new ChildMsgBoxWithIcon();
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                    childwindow.Title = "Add Add-on Cards";
                    childwindow.MsgType = "Information";
                    childwindow.chk_Remark.Visibility = Visibility.Collapsed;
                    childwindow.CancelButton.Visibility = Visibility.Collapsed;
                    childwindow.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                    string sAddOnCardString = "";
                    if (info.BRIVERIAAddOnCardMaxNum == 0)
                    {
                        sAddOnCardString = info.CusAddOnCardMaxNum.ToString();
                    }
                    else
                    {
                        sAddOnCardString = info.CusAddOnCardMaxNum.ToString() + "+" + info.BRIVERIAAddOnCardMaxNum.ToString();
                    }
                    childwindow.txt_Content.Text = "This server can only plug " + sAddOnCardString + " Add-on Cards!";
                    childwindow.Height = 166;
                    childwindow.Width = 350;
                    childwindow.ShowDialog();
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
                    return;
                }
            }
        }
        /// <summary>
        /// Removes the selected card. The list is taken from ItemsSource in the same sorted order
        /// as Items, so the position found in Items is the position removed from the list. A card
        /// whose name contains pike also unticks the checkbox. A card named exactly "pike card"
        /// stops there because it used no slot, and any other removed card frees one slot.
        /// </summary>
        private void btn_DelCard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (cmb_AddOnCardList.ItemsSource != null)
            {
                // A selected item is expected; its Index tells it apart from cards that share a
                // name.
                DeviceWattInfo devDel = (cmb_AddOnCardList.SelectedItem as DeviceWattInfo);
                List<DeviceWattInfo> list = cmb_AddOnCardList.ItemsSource.Cast<DeviceWattInfo>().ToList();
                for (int i = 0; i < cmb_AddOnCardList.Items.Count; i++)
                {
                    if ((cmb_AddOnCardList.Items[i] as DeviceWattInfo).Index == devDel.Index)
                    {
                        list.RemoveAt(i);
                        if ((cmb_AddOnCardList.Items[i] as DeviceWattInfo).DevName.ToLower().Contains("pike"))
                        {
                            chk_PIKECard.IsChecked = false;
                        }
                        if ((cmb_AddOnCardList.Items[i] as DeviceWattInfo).DevName.ToLower().Equals("pike card"))
                        {
                            break; //pike card doesn't need riser
                        }
                        AvailCusAddonCardNum++;
                        break;
                    }
                }
                // After the removal the view is rebuilt, the count box is capped again from the
                // free slots, and the name and watt inputs are cleared.
                ListCollectionView myGroupedCards = new ListCollectionView((from w in list orderby w.DevType select w).ToList());
                myGroupedCards.GroupDescriptions.Add(new PropertyGroupDescription("DevType"));
                cmb_AddOnCardList.ItemsSource = myGroupedCards;
                cmb_AddOnCardList.SelectedIndex = list.Count - 1;
                txt_OtherDeviceNum.NumMaxValue = AvailCusAddonCardNum;
                txt_OtherDeviceNum.NumValue = AvailCusAddonCardNum;
                txt_OtherDeviceDescription.Text = "";
                txt_OtherDeviceWatt.NumValue = 0;
            }
        }

        private void cmb_AddOnCardList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Adds or removes the checkbox's card. Its name depends on the server type, and only the
        /// riser variant uses up a custom slot.
        /// </summary>
        private void chk_PIKECard_Click(object sender, RoutedEventArgs e)
        {

            string sPIKEVarString;
            if (info.ServerType.Equals("2U4Node") || info.ServerType.Equals("ESC Series"))
                sPIKEVarString = "PIKE Card with Riser";
            else
                sPIKEVarString = "PIKE Card";
            List<DeviceWattInfo> list;
            if (cmb_AddOnCardList.ItemsSource != null)
                list = cmb_AddOnCardList.ItemsSource.Cast<DeviceWattInfo>().ToList();
            else
                list = new List<DeviceWattInfo>();
            // IsChecked already holds the new state when Click is raised.
            if ((bool)chk_PIKECard.IsChecked)
            {
                // The riser variant needs a free slot. With none free, the tick is undone and the
                // slot-limit message is shown.
                if ((sPIKEVarString.ToLower().Contains("riser")) && (AvailCusAddonCardNum < 1))
                {
                    //this server can't plug Add on cards
                    chk_PIKECard.IsChecked = false;
                    ChildMsgBoxWithIcon childwindow = new ChildMsgBoxWithIcon();
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                    childwindow.Title = "Add Add-on Cards";
                    childwindow.MsgType = "Information";
                    childwindow.chk_Remark.Visibility = Visibility.Collapsed;
                    childwindow.CancelButton.Visibility = Visibility.Collapsed;
                    childwindow.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                    string sAddOnCardString = "";
                    if (info.BRIVERIAAddOnCardMaxNum == 0)
                    {
                        sAddOnCardString = info.CusAddOnCardMaxNum.ToString();
                    }
                    else
                    {
                        sAddOnCardString = info.CusAddOnCardMaxNum.ToString() + "+" + info.BRIVERIAAddOnCardMaxNum.ToString();
                    }
                    childwindow.txt_Content.Text = "This server can only plug " + sAddOnCardString + " Add-on Cards!";
                    childwindow.Height = 166;
                    childwindow.Width = 350;
                    childwindow.ShowDialog();
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
                    return;
                }
                else
                {
                    // The card gets a fixed wattage and its own option-device type, so it is
                    // grouped apart from custom cards. Edit mode still counts the riser variant
                    // against the slots by its name.
                    DeviceWattInfo pikeCard = new DeviceWattInfo(sPIKEVarString, 15.4);
                    pikeCard.DevType = "BRIVERIA Option Device";
                    list.Add(pikeCard);
                    ListCollectionView myGroupedCards = new ListCollectionView((from w in list orderby w.DevType select w).ToList());
                    myGroupedCards.GroupDescriptions.Add(new PropertyGroupDescription("DevType"));
                    cmb_AddOnCardList.ItemsSource = myGroupedCards;
                    cmb_AddOnCardList.SelectedIndex = list.Count - 1;
                    if ((sPIKEVarString.ToLower().Contains("riser")))
                    {
                        AvailCusAddonCardNum--;
                    }
                    txt_OtherDeviceNum.NumMaxValue = AvailCusAddonCardNum;
                    txt_OtherDeviceNum.NumValue = AvailCusAddonCardNum;
                }
            }
            else
            {
                // Unticking removes the first card whose name contains pike, found by its position
                // in Items, which matches the list order.
                for (int i = 0; i < cmb_AddOnCardList.Items.Count; i++)
                {
                    if ((cmb_AddOnCardList.Items[i] as DeviceWattInfo).DevName.ToLower().Contains("pike"))
                    {
                        list.RemoveAt(i);
                        break;
                    }
                }
                ListCollectionView myGroupedCards = new ListCollectionView((from w in list orderby w.DevType select w).ToList());
                myGroupedCards.GroupDescriptions.Add(new PropertyGroupDescription("DevType"));
                cmb_AddOnCardList.ItemsSource = myGroupedCards;
                cmb_AddOnCardList.SelectedIndex = list.Count - 1;
                // Only the riser variant gives a slot back, matching the decrement made when the
                // box is ticked.
                if ((sPIKEVarString.ToLower().Contains("riser")))
                {
                    AvailCusAddonCardNum++;
                }
                txt_OtherDeviceNum.NumMaxValue = AvailCusAddonCardNum;
                txt_OtherDeviceNum.NumValue = AvailCusAddonCardNum;
            }
        }
        #endregion

        /// <summary>
        /// Works out the power figure from the current selections and replaces server with a new
        /// DeviceInCabinet that holds them; the Add handler repeats the same calculation. Each part
        /// lookup expects a selected item in its combo.
        /// </summary>
        private void btn_Save_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            double Power;
            double dCPUPower = 0;
            double dDIMMPower = 0;
            double dHDDPower = 0;
            double dAddOnCardPower = 0;
            // CPU and HDD entries are matched by Index, so a repeated name cannot pick the wrong
            // wattage. With no match, that part stays at 0 W.
            foreach (DeviceNumLimitWattRule cpu in info.CPUList)
            {
                if((cmb_CPUList.SelectedItem as DeviceNumLimitWattRule).Index == cpu.Index)
                {
                    dCPUPower = cpu.Watt * num_CPUNum.NumValue;
                    break;
                }
            }
            foreach (DeviceNumLimitWattRule hdd in info.HDDList)
            {
                if((cmb_HDDList.SelectedItem as DeviceNumLimitWattRule).Index == hdd.Index)
                {
                    dHDDPower = hdd.Watt * num_HDDNum.NumValue;
                    break;
                }
            }
            // DIMMs are matched by name together with the count range, since one name can carry
            // different per-module watts for different counts. For example, entries for 1–8 at 5 W
            // and 9–16 at 6 W give 72 W for 12 modules.
            foreach (DeviceNumLimitWattRule dimm in info.DIMMList)
            {
                if((cmb_DIMMList.SelectedItem as DeviceNumLimitWattRule).Name == dimm.Name 
                && num_DIMMNum.NumValue >= dimm.MinNum 
                && num_DIMMNum.NumValue <= dimm.MaxNum)
                {
                    dDIMMPower = (dimm.Watt * num_DIMMNum.NumValue);
                    break;
                }
            }
            // Every card in the list adds its DevWatt, whatever its type.
            if (cmb_AddOnCardList.ItemsSource != null)
            {
                foreach (DeviceWattInfo card in cmb_AddOnCardList.ItemsSource)
                {
                    dAddOnCardPower = dAddOnCardPower + card.DevWatt;
                }
            }
            
            // Multi-node types count the fan once and everything else once per node. Example with
            // fan 100, base 50, CPUs 190, DIMMs 40, HDDs 40, cards 20 and 4 nodes: 100 + 4 × 340 =
            // 1460 W. Other types add the same terms once.
            if (info.ServerType.Equals("2U4Node") || info.ServerType.Equals("1U2Node"))
            {
                Power = info.FANPowerWatt + num_NodeNum.NumValue * (info.BasePowerWatt + dCPUPower + dDIMMPower + dHDDPower + dAddOnCardPower);

            }
            else
            {
                Power = (info.FANPowerWatt) + info.BasePowerWatt + dCPUPower + dDIMMPower + dHDDPower + dAddOnCardPower;
            }

            // With either value 0 the raw sum is kept. Otherwise the sum is multiplied by
            // utilization and divided by efficiency.
            if (info.PowerUtilization != 0 && info.PowerEfficiency != 0)
            {
                Power = Power * info.PowerUtilization / info.PowerEfficiency;
            }
            // The card count is taken from the combo's Items, and the card list passed is a new
            // list of those items in view order.
            server = new DeviceInCabinet("Server",
                                         txt_ModelName.Text,
                                         txt_AliasName.Text,
                                         info.ServerType,
                                         info.Size,
                                         (int)num_NodeNum.NumValue,
                                         Power,
                                         info.Weight,
                                         info.PowerCord,
                                         info.SoundPressure,
                                         info.ProductInfoLink,
                                         (int)num_CPUNum.NumValue,
                                         (cmb_CPUList.SelectedItem as DeviceNumLimitWattRule).Name,
                                         (int)num_DIMMNum.NumValue,
                                         (cmb_DIMMList.SelectedItem as DeviceNumLimitWattRule).Name,
                                         (int)num_HDDNum.NumValue,
                                         (cmb_HDDList.SelectedItem as DeviceNumLimitWattRule).Name,
                                         cmb_AddOnCardList.Items.Count,
                                         (cmb_AddOnCardList.Items).Cast<DeviceWattInfo>().ToList(),
                                         txt_Remark.Text);
            // Setting DialogResult on a window shown with ShowDialog closes it and returns true to
            // the caller.
            this.DialogResult = true;
        }

        /// <summary>
        /// Checks cabinet room first, then builds the server exactly as Save does and records the
        /// copy count. For example, Size 2 with 3 copies needs 6; with iMaxSize 42 and iNowSize 38
        /// only 4 remain, so the message box is shown and the dialog stays open.
        /// </summary>
        private void btn_Add_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (info.Size * num_ModelNum.NumValue <= (iMaxSize - iNowSize))
            {
                double Power;
                double dCPUPower = 0;
                double dDIMMPower = 0;
                double dHDDPower = 0;
                double dAddOnCardPower = 0;
                foreach (DeviceNumLimitWattRule cpu in info.CPUList)
                {
                    if ((cmb_CPUList.SelectedItem as DeviceNumLimitWattRule).Index == cpu.Index)
                    {
                        dCPUPower = cpu.Watt * num_CPUNum.NumValue;
                        break;
                    }
                }
                foreach (DeviceNumLimitWattRule hdd in info.HDDList)
                {
                    if ((cmb_HDDList.SelectedItem as DeviceNumLimitWattRule).Index == hdd.Index)
                    {
                        dHDDPower = hdd.Watt * num_HDDNum.NumValue;
                        break;
                    }
                }
                foreach (DeviceNumLimitWattRule dimm in info.DIMMList)
                {
                    if ((cmb_DIMMList.SelectedItem as DeviceNumLimitWattRule).Name == dimm.Name
                    && num_DIMMNum.NumValue >= dimm.MinNum
                    && num_DIMMNum.NumValue <= dimm.MaxNum)
                    {
                        dDIMMPower = (dimm.Watt * num_DIMMNum.NumValue);
                        break;
                    }
                }
                if (cmb_AddOnCardList.ItemsSource != null)
                {
                    foreach (DeviceWattInfo card in cmb_AddOnCardList.ItemsSource)
                    {
                        dAddOnCardPower = dAddOnCardPower + card.DevWatt;
                    }
                }

                if (info.ServerType.Equals("2U4Node") || info.ServerType.Equals("1U2Node"))
                {
                    Power = info.FANPowerWatt + num_NodeNum.NumValue * (info.BasePowerWatt + dCPUPower + dDIMMPower + dHDDPower + dAddOnCardPower);

                }
                else
                {
                    Power = (info.FANPowerWatt) + info.BasePowerWatt + dCPUPower + dDIMMPower + dHDDPower + dAddOnCardPower;
                }

                // Same adjustment as in Save: the earlier 1460 W with utilization 0.8 and
                // efficiency 0.9 gives about 1297.8 W.
                if (info.PowerUtilization != 0 && info.PowerEfficiency != 0)
                {
                    Power = Power * info.PowerUtilization / info.PowerEfficiency;
                }

                // The caller reads this after the dialog returns true.
                iAddServerNum = (int)num_ModelNum.NumValue;
                server = new DeviceInCabinet("Server"
                                            , txt_ModelName.Text
                                            , txt_AliasName.Text
                                            , info.ServerType
                                            , info.Size
                                            , (int)num_NodeNum.NumValue
                                            , Power
                                            , info.Weight
                                            , info.PowerCord
                                            , info.SoundPressure
                                            , info.ProductInfoLink
                                            , (int)num_CPUNum.NumValue
                                            , (cmb_CPUList.SelectedItem as DeviceNumLimitWattRule).Name
                                            , (int)num_DIMMNum.NumValue
                                            , (cmb_DIMMList.SelectedItem as DeviceNumLimitWattRule).Name
                                            , (int)num_HDDNum.NumValue
                                            , (cmb_HDDList.SelectedItem as DeviceNumLimitWattRule).Name
                                            , cmb_AddOnCardList.Items.Count
                                            , (cmb_AddOnCardList.Items).Cast<DeviceWattInfo>().ToList()
                                            , txt_Remark.Text);
                this.DialogResult = true;
            }
            else
            {
                // The room message reports the free capacity, which is iMaxSize minus iNowSize.
                ChildMsgBoxWithIcon childwindow = new ChildMsgBoxWithIcon();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(80, 29, 28, 28));
                childwindow.Title = "Add Server";
                childwindow.MsgType = "Information";
                childwindow.chk_Remark.Visibility = Visibility.Collapsed;
                childwindow.CancelButton.Visibility = Visibility.Collapsed;
                childwindow.txt_Content.Margin = new Thickness(10, 15, 10, 0);
                childwindow.txt_Content.Text = "Cabinet not have enough capacity for you to add these servers. Cabinet now only have " + (iMaxSize - iNowSize).ToString() + " capacity.";
                childwindow.Height = 166;
                childwindow.Width = 350;
                childwindow.ShowDialog();
                this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 29, 28, 28));
            }
        }

        /// <summary>
        /// Returns false to the caller, and server keeps whatever it held when the dialog opened.
        /// </summary>
        private void btn_Cancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        #region FrontRear Switch
        /// <summary>
        /// Write-only. It swaps the gradients of the two photo buttons so the chosen side, front or
        /// rear, gets one colour pair and the other side the second pair. Any other value leaves
        /// the colours unchanged.
        /// </summary>
        public string SwitchPhoto
        {
            set
            {
                switch (value)
                {
                    case "frnt":
                        color_Frnt1.Color = Color.FromArgb(255, 233, 212, 138);
                        color_Frnt2.Color = Color.FromArgb(255, 224, 185, 2);
                        color_Rear1.Color = Color.FromArgb(255, 210, 228, 245);
                        color_Rear2.Color = Color.FromArgb(255, 16, 151, 237);
                        break;
                    case "rear":
                        color_Frnt1.Color = Color.FromArgb(255, 210, 228, 245);
                        color_Frnt2.Color = Color.FromArgb(255, 16, 151, 237);
                        color_Rear1.Color = Color.FromArgb(255, 233, 212, 138);
                        color_Rear2.Color = Color.FromArgb(255, 224, 185, 2);
                        break;
                }
            }
        }

        /// <summary>
        /// The rear photo path uses the same name changes as the front photo, with an _R suffix
        /// added. A missing file leaves the image empty.
        /// </summary>
        private void btn_rear_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //rear

            SwitchPhoto = "rear";
            String sModelRearPhotoPath = System.IO.Directory.GetCurrentDirectory() + "/ModelPhoto/" + info.ModelName.Replace('/', '-').Replace(' ', '-') + "_R.png";
            changeImage(sModelRearPhotoPath);
        }

        private void btn_frnt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //frnt
            SwitchPhoto = "frnt";
            // Rebuilds the front photo path the same way initPopupFormInfo does.
            String sModelFrntPhotoPath = System.IO.Directory.GetCurrentDirectory() + "/ModelPhoto/" + info.ModelName.Replace('/', '-').Replace(' ', '-') + ".png";
            changeImage(sModelFrntPhotoPath);
        }
        #endregion

        #region Change Picture
        /// <summary>
        /// Fades the photo out, swaps its source and fades it back in, each fade over one second.
        /// Begin returns at once, so the swap and the fade-in start in the same call. The fade-in,
        /// begun last on the same Opacity property, takes over from the fade-out.
        /// </summary>
        private void changeImage(String newImagePath)
        {
            DoubleAnimation opacityAni = new DoubleAnimation();
            opacityAni.Duration = TimeSpan.FromSeconds(1);
            opacityAni.From = 1;
            opacityAni.To = 0;
            opacityAni.AutoReverse = false;
            Storyboard.SetTarget(opacityAni, img_ModelPhoto);
            Storyboard.SetTargetProperty(opacityAni, new PropertyPath(Image.OpacityProperty));
            Storyboard animPhotoFadeOut = new Storyboard();
            animPhotoFadeOut.Children.Add(opacityAni);
            animPhotoFadeOut.AutoReverse = false;
            animPhotoFadeOut.Begin();

            // An empty path keeps the current image, and a path to a missing file clears it.
            if (!("".Equals(newImagePath)))
            {
                img_ModelPhoto.Source = System.IO.File.Exists(newImagePath) ? new BitmapImage(new Uri(newImagePath, UriKind.RelativeOrAbsolute)) : null;
            }

            opacityAni = new DoubleAnimation();
            opacityAni.Duration = TimeSpan.FromSeconds(1);
            opacityAni.From = 0;
            opacityAni.To = 1;
            opacityAni.AutoReverse = false;
            Storyboard.SetTarget(opacityAni, img_ModelPhoto);
            Storyboard.SetTargetProperty(opacityAni, new PropertyPath(Image.OpacityProperty));
            Storyboard animPhotoFadeIn = new Storyboard();
            animPhotoFadeIn.Children.Add(opacityAni);
            animPhotoFadeIn.AutoReverse = false;
            animPhotoFadeIn.Begin();
        }
        #endregion
    }
}
