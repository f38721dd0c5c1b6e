using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// A simple drop down button to use as a lay in replacement for the ComboBox. 
    /// </summary>
    public class DropDownButtonSimple : System.Windows.Forms.Control, IMessageFilter
    {
        /// <summary>
        /// Also the lock object for all access to the items. backgroundWorker_DoWork holds it while
        /// it builds the menu, so any other thread that locks it waits until the menu is built.
        /// </summary>
        protected internal List<DropDownMenuItemSimple> dropDownItemsList = new List<DropDownMenuItemSimple>();

        /// <summary>
        /// Container created in InitializeComponent and disposed together with the control.
        /// </summary>
        System.ComponentModel.IContainer components;
        /// <summary>
        /// Raised from backgroundWorker_ProgressChanged with the index of the clicked item, after
        /// the menu has been closed.
        /// </summary>
        public event EventHandler<MenuItemSelectedEventArgs> MenuItemSelectedEvent;
        /// <summary>
        /// Static, so it is shared by every instance. It is non-null from ShowDropDown until
        /// RunWorkerCompleted, and ShowDropDown treats a non-null value as an open menu and closes
        /// it instead of opening another.
        /// </summary>
        protected static BackgroundWorker backgroundWorker = null;
        /// <summary>
        /// Static menu form built in backgroundWorker_DoWork and cleared in RunWorkerCompleted;
        /// CloseDropDown, PreFilterMessage and Parent_LostFocus act only while it is set.
        /// </summary>
        protected static DropDownMenuSimple dropDownMenu = null;
        /// <summary>
        /// Either null or an element of dropDownItemsList; for any other value SelectedIndex
        /// reports -1.
        /// </summary>
        protected DropDownMenuItemSimple selectedItem = null;
        protected Control boundsControl = null;
        protected bool scrollButtonsOverlap = false;
        /// <summary>
        /// Read through DropDownEnable; when false the menu does not open and only the disabled
        /// image is shown.
        /// </summary>
        private bool dropDownenable = true;
        protected Image dropDownButtonImagedesable;
        protected Image dropDownButtonImage;
        protected Image dropDownButtonImagePressed;
        protected Image dropDownMenuBackgroundImage;
        /// <summary>
        /// Set by OnMouseEnter and OnMouseLeave; OnPaint uses it to pick the darker fill for the
        /// drawn fallback button.
        /// </summary>
        protected bool mouseOver;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }



        #endregion

        /// <summary>
        /// User painting with double buffering and redraw on resize lets OnPaint draw the fallback
        /// button without flicker, and the stretched layout fits the button images to any size.
        /// </summary>
        public DropDownButtonSimple()
            : base()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackgroundImageLayout = ImageLayout.Stretch;
        }

        #region IMessageFilter Members

        // Close the drop down when a click or key release happens outside of it.
        public bool PreFilterMessage(ref Message m)
        {
            const int WM_LBUTTONDOWN = 0x0201;
            const int WM_NCLBUTTONDOWN = 0x00A1;
            const int WM_KEYUP = 0x0101;

            // A left press in a client or non-client area, or a key release, closes the menu
            // unless the cursor is over the menu's client area; for a key release the cursor
            // position decides as well.
            if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_NCLBUTTONDOWN || m.Msg == WM_KEYUP)
            {
                if (dropDownMenu != null)
                {
                    Point locateDropDown = dropDownMenu.PointToClient(Control.MousePosition);
                    if (!dropDownMenu.ClientRectangle.Contains(locateDropDown))
                    {
                        CloseDropDown();
                    }
                }
            }
            // Returning false lets every message reach its target as usual; the filter only
            // watches.
            return false;
        }

        #endregion

        #region Interface

        /// <summary>
        /// Used only when AppMode.TouchMode is true. The menu then covers this control's screen
        /// rectangle, centred, instead of hanging below the button.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Control BoundsControl
        {
            get { return this.boundsControl; }
            set { this.boundsControl = value; }
        }

        /// <summary>
        /// Background of the menu form. When it is null and AppMode.TouchMode is true, DoWork uses
        /// the DropDownBackground resource instead.
        /// </summary>
        [DefaultValue(null)]
        public Image DropDownPanelImage
        {
            get
            {
                return this.dropDownMenuBackgroundImage;
            }
            set
            {
                this.dropDownMenuBackgroundImage = value;
            }
        }


        [DefaultValue(null)]
        public Image DropDownButtonImage
        {
            get
            {
                return this.dropDownButtonImage;
            }
            set
            {
                this.dropDownButtonImage = value;
            }
        }

        [DefaultValue(null)]
        public Image DropDownButtonImagePressed
        {
            get
            {
                return this.dropDownButtonImagePressed;
            }
            set
            {
                this.dropDownButtonImagePressed = value;
            }
        }


        [DefaultValue(null)]
        public Image DropDownButtonImageDesable
        {
            get
            {
                return this.dropDownButtonImagedesable;
            }
            set
            {
                this.dropDownButtonImagedesable = value;
            }
        }

        /// <summary>
        /// Setting it refreshes the background image at once through SetDropDownImage: true shows
        /// the pressed image and false the disabled image.
        /// </summary>
        public bool DropDownEnable
        {
            get
            {
                return this.dropDownenable;
            }
            set
            {
                this.dropDownenable = value;
                this.SetDropDownImage(this.dropDownenable);
            }
        }

        /// <summary>
        /// Hands out the live list, not a copy; the lock covers only reading the reference, and
        /// changes made through it go straight into the items the menu is built from.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)] 
        public List<DropDownMenuItemSimple> DropDownItems
        {
            get
            {
                lock (dropDownItemsList)
                {
                    return dropDownItemsList;
                }
            }
        }

        
        /// <summary>
        /// Passed to the menu form each time it is built, so a change takes effect on the next
        /// opening.
        /// </summary>
        [DefaultValue(false)]
        public bool ScrollButtonsOverlap
        {
            get
            {
                return this.scrollButtonsOverlap;
            }
            set
            {
                this.scrollButtonsOverlap = value;
            }
        }

        /// <summary>
        /// The setter goes through SetSelectedItem, so the Selected flags of the old and new items
        /// are updated; null clears the selection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)] 
        public DropDownMenuItemSimple SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                SetSelectedItem(value);
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int SelectedIndex
        {
            get
            {
                // IndexOf gives -1 when nothing is selected.
                lock (dropDownItemsList)
                {
                    return dropDownItemsList.IndexOf(selectedItem);
                }
            }
            set
            {
                lock (dropDownItemsList)
                {
                    // An index outside 0..Count-1, such as -1, clears the selection rather than
                    // throwing.
                    if (value >= 0 && value < dropDownItemsList.Count)
                    {
                        SelectedItem = dropDownItemsList[value];
                    }
                    else
                        SelectedItem = null; ;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string SelectedText
        {
            get
            {
                if (selectedItem == null)
                {
                    return string.Empty;
                }
                else
                {
                    return selectedItem.Text;
                }
            }
            set
            {
                // Selects the first item whose text matches exactly (ordinal, case-sensitive);
                // with no match the selection is cleared.
                lock (dropDownItemsList)
                {
                    foreach (DropDownMenuItemSimple m in dropDownItemsList)
                    {
                        if (m.Text.Equals(value))
                        {
                            SelectedItem = m;
                            return;
                        }
                    }
                    SelectedItem = null;
                }
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int MenuItemsCount
        {
            get
            {
                lock (dropDownItemsList)
                {
                    return dropDownItemsList.Count;
                }
            }
        }

        #endregion

        protected override void OnCreateControl()
        {
            // Shows the unpressed image once the control exists, and hooks both the parent's and
            // its own LostFocus so that focus leaving either one closes an open menu. Parent is
            // read only here.
            base.OnCreateControl();
            this.SetDropDownImage(false);
            if (Parent != null)
            {
                Parent.LostFocus += new EventHandler(Parent_LostFocus);
            }
            this.LostFocus += new EventHandler(Parent_LostFocus);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // The menu is static, so this closes whatever menu is open, including one opened by
            // another button.
            CloseDropDown();
            base.OnHandleDestroyed(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);
            this.SetDropDownImage(true);
            // Nothing opens without a parent, because the screen position is computed through
            // Parent.PointToScreen.
            if (Parent != null)
            {
                Parent.Focus();
                Rectangle screenRect;
                HorizontalAlignment align;
                // In touch mode with a BoundsControl, the menu fills that control's rectangle,
                // centred. Otherwise the rectangle starts at the button's bottom-left corner in
                // screen coordinates with an empty size, which tells DoWork to size the menu from
                // its text. For example, a button at (50,10) with Height 20 in a parent whose
                // origin is at screen (200,300) gives (250,330).
                if (this.BoundsControl != null && AppMode.TouchMode)
                {
                    screenRect = new Rectangle(this.BoundsControl.PointToScreen(new Point()), this.BoundsControl.Size);
                    align = HorizontalAlignment.Center;
                }
                else
                {
                    Point p = Parent.PointToScreen(Location);
                    p.Y += this.Height;
                    screenRect = new Rectangle(p, System.Drawing.Size.Empty);
                    align = HorizontalAlignment.Right;
                }
                // ShowDropDown only starts the worker and returns at once; a press while a menu is
                // open closes that menu instead.
                ShowDropDown(align, screenRect, Screen.FromControl(this));
                Parent.Focus();
            }
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            // Returns to the unpressed image however the press ended.
            this.SetDropDownImage(false);
        }

        /// <summary>
        /// Sets the drop button to down or up image.
        /// </summary>
        /// <param name="down">if true set down image else up</param>
        public void SetDropDownImage(bool down)
        {
            // When disabled, the down flag is ignored and the disabled image is used.
            if (this.DropDownEnable)
                this.BackgroundImage = down ? this.dropDownButtonImagePressed : this.dropDownButtonImage;
            else
                this.BackgroundImage = this.dropDownButtonImagedesable;
        }

        /// <summary>
        /// Clear the whole list.
        /// </summary>
        public void MenuItemsClear()
        {
            // Items already placed on an open menu stay there until it closes. selectedItem is not
            // reset, so SelectedIndex becomes -1 while SelectedItem still returns the old item.
            lock (dropDownItemsList)
            {
                dropDownItemsList.Clear();
            }
        }

        /// <summary>
        /// Return item at a given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public DropDownMenuItemSimple MenuItemsGetByIndex(int index)
        {
            lock (dropDownItemsList)
            {
                // An out-of-range index gives null rather than an exception.
                if (index >= 0 && index < dropDownItemsList.Count)
                    return dropDownItemsList[index];
                return null;
            }

        }

        /// <summary>
        /// Find a specific item by text.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public DropDownMenuItemSimple MenuItemsFind(string item)
        {
            // A null text finds nothing; otherwise the first item whose Text equals it exactly
            // (ordinal) is returned.
            if (item == null)
                return null;

            lock (dropDownItemsList)
            {
                foreach (DropDownMenuItemSimple m in dropDownItemsList)
                {
                    if (m.Text.Equals(item))
                        return m;
                }
                return null;
            }
        }


        /// <summary>
        /// Adds a new item to the list
        /// </summary>            
        /// <param name="style">The style of the item</param>
        public void MenuItemsAdd(MenuItemStyle style)
        {
            // Separators get light gray and other styles black; the text is empty and no handler
            // is attached.
            MenuItemsAdd(style, "", style == MenuItemStyle.Separator ? Color.LightGray : Color.Black, null);
        }

        /// <summary>
        /// Adds a new item to the list
        /// </summary>            
        /// <param name="text">The text of the item</param>
        /// <param name="eventHandler">The clicking event.</param>
        public void MenuItemsAdd(string text, EventHandler eventHandler)
        {
            MenuItemsAdd(text, Color.Black, eventHandler);
        }

        /// <summary>
        /// Adds a new item to the list
        /// </summary>            
        /// <param name="text">The text of the item</param>
        /// <param name="eventHandler">The clicking event.</param>
        public void MenuItemsAdd(string text, bool selectable, EventHandler eventHandler)
        {
            DropDownMenuItemSimple item = new DropDownMenuItemSimple(text, Color.Black);
            item.Selectable = selectable;
            MenuItemsAdd(item, eventHandler);
        }

        /// <summary>
        /// Adds a new item to the list
        /// </summary>
        /// <param name="text">The text of the item</param>
        /// <param name="foreColor">The foreground color of the item.</param>
        /// <param name="eventHandler">The clicking event.</param>
        public void MenuItemsAdd(string text, Color foreColor, EventHandler eventHandler)
        {
            DropDownMenuItemSimple item = new DropDownMenuItemSimple(text, foreColor);
            MenuItemsAdd(item, eventHandler);
        }

        public void MenuItemsAdd(MenuItemStyle style, string text, Color foreColor, EventHandler eventHandler)
        {
            DropDownMenuItemSimple item = new DropDownMenuItemSimple(style, text, foreColor);
            MenuItemsAdd(item, eventHandler);
        }

        public void MenuItemsAdd(string text, bool selectable, Color foreColor)
        {
            DropDownMenuItemSimple item = new DropDownMenuItemSimple(text, foreColor);
            item.Selectable = selectable;
            MenuItemsAdd(item);
        }

        /// <summary>
        /// Adds a new item to the list
        /// </summary>            
        /// <param name="item">A new item</param>
        public void MenuItemsAdd(DropDownMenuItemSimple item)
        {
            MenuItemsAdd(item, null);
        }


        /// <summary>
        /// Adds a new item to the list
        /// </summary>            
        /// <param name="item">New item.</param>
        /// <param name="eventHandler">The clicking event.</param>       
        public void MenuItemsAdd(DropDownMenuItemSimple item, EventHandler eventHandler)
        {
            // Separators get no Click handlers, so clicking one neither selects it nor raises
            // MenuItemSelectedEvent. item_Click is attached before the caller's handler, so that
            // handler already sees the new selection. Adding the same item twice adds two handlers
            // and two list entries, and IndexOf then finds the first entry.
            if (item.Style != MenuItemStyle.Separator)
            {
                item.Click += new EventHandler(item_Click);
                if (eventHandler != null)
                    item.Click += eventHandler;
            }

            lock (dropDownItemsList)
            {
                dropDownItemsList.Add(item);
            }
        }

        /// <summary>
        /// When raised from the open menu, this runs on the worker's thread, and takes the list
        /// lock itself. Reporting progress makes ProgressChanged, and with it
        /// MenuItemSelectedEvent, run through the context captured by RunWorkerAsync. Items that
        /// are not selectable still raise the event but leave the selection alone.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            DropDownMenuItemSimple item = sender as DropDownMenuItemSimple;
            if (item == null)
                return;

            lock (dropDownItemsList)
            {
                // Position of the first occurrence, or -1 if the item has since been removed from
                // the list; as a SelectedIndex, -1 clears the selection, and it is still reported.
                int index = dropDownItemsList.IndexOf(item);

                if (item.Selectable)
                {
                    SelectedIndex = index;
                }
                // The index travels as user state; backgroundWorker_ProgressChanged casts it back
                // to int.
                NotifyBackgroundWorker(DropDownAsyncEnum.ItemSelected, index);
            }
        }



        /// <summary>
        /// Returns a list of menu item strings in drop down menu order.
        /// </summary>
        /// <returns>A list of strings that represent menu items.</returns>
        public List<string> MenuItemsGetList()
        {
            lock (dropDownItemsList)
            {
                // A new list of the texts, so changing it does not touch the items.
                List<string> tempList = new List<string>();
                foreach (DropDownMenuItemSimple m in dropDownItemsList)
                {
                    tempList.Add(m.Text);
                }
                return tempList;
            }
        }



        /// <summary>
        /// Shows the drop down menu at a location specified by the rectangle.
        /// Optionally the dimensions of the drop down menu can be requested by 
        /// passing in a desired width and height in rectangle.Size.
        /// </summary>        
        /// <param name="align">the alignment of the drop down menu.</param>
        /// <param name="rectangle">a rectangle that specifies the position and optinally the dimensions.</param>
        /// <param name="screen">the current screen. needed for multi montor settings.</param>
        public void ShowDropDown(HorizontalAlignment align, Rectangle rectangle, Screen screen)
        {
            // An open menu, even one from another button, is closed by this call instead of a new
            // one opening; a later call opens once RunWorkerCompleted has cleared the field.
            if (backgroundWorker != null)
            {
                CloseDropDown();
                return;
            }

            if (this.DropDownEnable)
            {
                // The filter is added here and removed in RunWorkerCompleted, so it is active only
                // while a menu exists.
                Application.AddMessageFilter(this);
                backgroundWorker = new BackgroundWorker();
                // Required because item selection travels back through ReportProgress.
                backgroundWorker.WorkerReportsProgress = true;

                backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
                backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);

                // The order in the array matters: DoWork reads index 0 as the rectangle, 1 as the
                // alignment and 2 as the screen.
                backgroundWorker.RunWorkerAsync(new object[] { rectangle, align, screen });
            }
        }

        /// <summary>
        /// Builds the menu form on the worker thread and runs a message loop for it there.
        /// Application.Run blocks until the menu closes, and the list lock is released for that time.
        /// Adding the items to the menu's Controls makes the menu their parent.
        /// </summary>
        protected void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            lock (dropDownItemsList)
            {
                try
                {
                    object[] parameters = (object[])e.Argument;
                    Rectangle bounds = (Rectangle)parameters[0];
                    Screen screen = (Screen)parameters[2];

                    // Stored in the static field before it is shown, so CloseDropDown and the
                    // focus handlers can reach it from the UI thread.
                    dropDownMenu = new DropDownMenuSimple();
                    dropDownMenu.ScrollButtonsOverlap = scrollButtonsOverlap;

                    // The width starts at 25 and grows to the widest text, measured in each item's
                    // font after that font is set to the button's font. The Selected flag is
                    // refreshed so only the current selection is marked.
                    int menuWidth = 25;
                    foreach (DropDownMenuItemSimple m in dropDownItemsList)
                    {
                        m.Selected = (SelectedItem == m);
                        m.Font = Font;
                        menuWidth = Math.Max(TextRenderer.MeasureText(m.Text, m.Font).Width, menuWidth);
                        dropDownMenu.Controls.Add(m);
                    }

                    // An empty size leaves sizing to the menu: 60 is added to the widest text and
                    // the result is capped at AppMode.FontScaledValue(250). With a given width,
                    // the menu is 20 narrower and moved 10 right, so it is centred with 10 pixels
                    // on each side and is at least 30 wide. For example, a 200-wide rectangle at X
                    // 100 gives a 180-wide menu at X 110.
                    if (bounds.Size.Width == 0)
                    {
                        menuWidth = Math.Min(menuWidth + 60, AppMode.FontScaledValue(250));
                    }
                    else
                    {
                        menuWidth = Math.Max(30, bounds.Size.Width - 20);
                        bounds.X += 10;
                    }

                    // The height starts at 14 in touch mode and 8 otherwise, and adds each item's
                    // height plus its vertical margin. A separator is one font height plus 6, a
                    // Button item AppMode.FontScaledValue(Font.Height), and any other style 10.
                    // For example, without touch mode and with Font.Height 13, one separator gives
                    // 8 + 19 = 27.
                    int menuHeight = AppMode.TouchMode ? 14 : 8;
                    foreach (DropDownMenuItemSimple m in dropDownItemsList)
                    {
                        int itemHeight = 10;
                        if (m.Style == MenuItemStyle.Separator)
                        {
                            itemHeight = Convert.ToInt32(Font.Height) + 6;
                            m.Margin = AppMode.TouchMode ? new Padding(0) : new Padding(0);
                        }
                        else if (m.Style == MenuItemStyle.Button)
                        {
                            itemHeight = AppMode.FontScaledValue(Font.Height);
                            m.Margin = AppMode.TouchMode ? new Padding(3) : new Padding(0);
                        }

                        // Every item gets the full menu width.
                        m.Size = new System.Drawing.Size(menuWidth, itemHeight);
                        menuHeight += m.Height + m.Margin.Size.Height;
                    }

                    // A given height is only an upper bound; a shorter list keeps its own height.
                    if (bounds.Size.Height != 0)
                    {
                        if (menuHeight > bounds.Size.Height)
                            menuHeight = bounds.Size.Height;
                    }

                    // This branch runs when the menu would pass the working area's bottom minus 5
                    // pixels. Take a working area from 0 to 1000, anchor Y 900, button Height 20
                    // and menuHeight 300: 900 > 660, so the menu flips above the button, Y becomes
                    // 900 - 20 - 300 = 580 and the height stays 900 - 20 - 580 = 300. With
                    // menuHeight 1000, Y is held at 5 and the height becomes 875.
                    if (menuHeight > screen.WorkingArea.Bottom - bounds.Y - 5)
                    {
                        if (bounds.Y > screen.WorkingArea.Top + screen.WorkingArea.Height * 0.66)
                        {
                            int oldPosition = bounds.Y;
                            bounds.Y = Math.Max(screen.WorkingArea.Top + 5, bounds.Y - Height - menuHeight);
                            menuHeight = (oldPosition) - Height - bounds.Y;
                        }
                        else
                        {
                            // The anchor is in the upper two thirds, so the menu stays below and
                            // is shortened; for example, anchor Y 400 with menuHeight 700 gives
                            // 1000 - 400 - 5 = 595.
                            menuHeight = Math.Min(menuHeight, screen.WorkingArea.Bottom - bounds.Y - 5);
                        }
                    }

                    dropDownMenu.FormSize = new Size(menuWidth, menuHeight);
                    dropDownMenu.Size = dropDownMenu.FormSize;

                    if (dropDownMenuBackgroundImage == null && AppMode.TouchMode)
                        dropDownMenu.BackgroundImage = IxroRo.Properties.Resources.DropDownBackground;
                    else
                        dropDownMenu.BackgroundImage = this.dropDownMenuBackgroundImage;

                    // With a background image, the form's white pixels are made transparent
                    // through TransparencyKey.
                    if (dropDownMenu.BackgroundImage != null)
                    {
                        dropDownMenu.BackgroundImageLayout = ImageLayout.Stretch;
                        dropDownMenu.BackColor = Color.Transparent;
                        dropDownMenu.TransparencyKey = Color.White;
                    }

                    HorizontalAlignment align = (HorizontalAlignment)parameters[1];
                    // Right alignment puts the menu's right edge at the button's right edge
                    // (anchor X minus menu width plus button width), then keeps 10 pixels from
                    // both screen edges, with the right limit applied last. For example, anchor X
                    // 250, menu width 180 and button width 20 give X 90. Any other alignment keeps
                    // the rectangle's X.
                    if (align == HorizontalAlignment.Right)
                    {
                        bounds.X = Math.Max(screen.WorkingArea.Left + 10, bounds.X - dropDownMenu.Width + Width);
                        bounds.X = Math.Min(screen.WorkingArea.Right - dropDownMenu.Width - 10, bounds.X);
                    }
                    dropDownMenu.Bounds = bounds;

                    // Returns only after the menu closes. The lock is released while the menu is
                    // open and taken again afterwards; DoWork then ends and RunWorkerCompleted runs.
                    System.Threading.Monitor.Exit(dropDownItemsList);
                    try
                    {
                        Application.Run(dropDownMenu);
                    }
                    finally
                    {
                        // Re-entering is required because the enclosing lock statement releases
                        // the monitor when it ends, and that release throws if this thread no
                        // longer holds it.
                        System.Threading.Monitor.Enter(dropDownItemsList);
                    }
                }
                catch (Exception ex)
                {
                    // Failures while building or running the menu are logged and DoWork returns
                    // normally, so RunWorkerCompleted still clears the shared state.
                    Helper.LogError(ex);
                }
            }
        }


        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                if (e.ProgressPercentage == (int)DropDownAsyncEnum.ItemSelected)
                {
                    // The menu is closed before the handlers run. The handler is copied first, so
                    // an unsubscribe in between cannot leave a null to call.
                    CloseDropDown();
                    EventHandler<MenuItemSelectedEventArgs> handler = MenuItemSelectedEvent;
                    if (handler != null)
                        handler.Invoke(this, new MenuItemSelectedEventArgs((int)e.UserState));
                }
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
            }
        }

        protected void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Removing the filter and resetting both static fields is what lets ShowDropDown open
            // a menu again. The removals use new delegates, which match the added ones because
            // delegates compare by target and method.
            Application.RemoveMessageFilter(this);

            dropDownMenu = null;

            if (backgroundWorker != null)
            {
                backgroundWorker.DoWork -= new DoWorkEventHandler(backgroundWorker_DoWork);
                backgroundWorker.ProgressChanged -= new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
                backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
            }

            backgroundWorker = null;
        }

        public void NotifyBackgroundWorker(DropDownAsyncEnum progress, object userState)
        {
            try
            {
                // Does nothing when no worker exists; any error from ReportProgress is logged
                // instead of thrown.
                if (backgroundWorker != null)
                    backgroundWorker.ReportProgress((int)progress, userState);
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
            }
        }

        protected void Parent_LostFocus(object sender, EventArgs e)
        {
            // Not when the focus went to the menu just opened: Mono activates it despite WS_EX_NOACTIVATE.
            DropDownMenuSimple menu = dropDownMenu;
            // The static field is copied first, because RunWorkerCompleted may set it to null
            // between the check and the call.
            if (menu != null && !menu.ContainsFocus)
                menu.CloseDropDown();
        }


        /// <summary>
        /// Hides the drop down menu.
        /// </summary>
        static public void CloseDropDown()
        {
            // Static, so it closes the shared menu whichever button opened it; with none open it
            // does nothing.
            if (dropDownMenu != null)
                dropDownMenu.CloseDropDown();
        }


        private void SetSelectedItem(DropDownMenuItemSimple item)
        {
            // Selecting the current item again changes nothing. The old item is repainted so its
            // mark goes away; the new one is only flagged.
            if (item == selectedItem)
                return;
            if (selectedItem != null)
            {
                selectedItem.Selected = false;
                selectedItem.Invalidate();
            }

            selectedItem = item;
            if (selectedItem != null)
                selectedItem.Selected = true;
        }


        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.mouseOver = true;
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.mouseOver = false;
            this.Invalidate();
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            // A disabled button paints nothing, not even its background. An enabled one with a
            // background image gets only the default painting; without an image, a square box with
            // a chevron is drawn.
            if (this.DropDownEnable)
            {
                base.OnPaint(e);
                if (BackgroundImage == null)
                {

                    int d;
                    // The box side d grows with Height in steps, and from Height 34 up it is two
                    // thirds of Height plus 1. It is then made odd so the chevron has a middle
                    // pixel: Height 20 gives 13, and Height 40 gives 27.67, rounded to 28 and
                    // lowered to 27.
                    if (this.Height <= 12)
                        d = 9;
                    else if (this.Height <= 16)
                        d = 11;
                    else if (this.Height <= 20)
                        d = 13;
                    else if (this.Height <= 22)
                        d = 15;
                    else if (this.Height <= 24)
                        d = 17;
                    else if (this.Height <= 26)
                        d = 19;
                    else if (this.Height <= 30)
                        d = 21;
                    else if (this.Height <= 33)
                        d = 23;
                    else
                        d = Convert.ToInt32(Height * 2f / 3f + 1);

                    if (Helper.IsEven(d))
                        --d;

                    // The chevron is half = Height/6 pixels deep and twice that wide, going from p
                    // down to p2 and up to p3. It is drawn again one pixel lower, and a third time
                    // one pixel wider on each side when Height exceeds 12. For Width 40 and Height
                    // 40: d 27, half 6, p (13,16), p2 (19,22), p3 (25,16).
                    int half = Height / 6;
                    Point p = new Point(((Width - d) / 2) + (d / 2) - half, Height / 2 - (half + 3) / 2);
                    Point p2 = new Point(p.X + half, p.Y + half);
                    Point p3 = new Point(p.X + (half * 2), p.Y);

                    Point p5 = new Point(p.X, p.Y + 1);
                    Point p6 = new Point(p2.X, p2.Y + 1);
                    Point p7 = new Point(p3.X, p3.Y + 1);

                    Point p8 = new Point(p5.X - 1, p5.Y);
                    Point p10 = new Point(p6.X, p6.Y + 1);
                    Point p11 = new Point(p7.X + 1, p7.Y);

                    // The box is d-1 pixels square and centred, (6,6,26,26) in that example; its
                    // fill is Gainsboro, or a darker gray while the mouse is over it.
                    Rectangle rect = new Rectangle((Width - d) / 2, (Height - d) / 2, d - 1, d - 1);
                    using (Brush br = new SolidBrush(this.mouseOver ? Color.FromArgb(197, 197, 197) : Color.Gainsboro))
                    {
                        e.Graphics.FillRectangle(br, rect);
                    }

                    using (Pen textPen = new Pen(Color.DimGray))
                    {
                        e.Graphics.DrawLine(textPen, p, p2);
                        e.Graphics.DrawLine(textPen, p2, p3);
                        e.Graphics.DrawLine(textPen, p5, p6);
                        e.Graphics.DrawLine(textPen, p6, p7);

                        if (this.Height > 12)
                        {
                            e.Graphics.DrawLine(textPen, p8, p10);
                            e.Graphics.DrawLine(textPen, p10, p11);
                        }

                        using (Pen borderPen = new Pen(Color.DarkGray)) //border
                        {
                            e.Graphics.DrawRectangle(borderPen, rect);
                        }
                    }
                }
            }
        }
    } //clss
}
