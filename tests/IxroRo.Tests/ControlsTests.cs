using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxroRo;
using IxroRo.PropertyGridEx;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxroRo.Tests
{
    public class ControlsTests
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        Form host;

        // Runs a test on a thread of its own, the way a program's UI thread is: Mono keeps a
        // message queue per thread, and the keyboards' worker threads come from the pool.
        void Ui(Action test)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new ThreadContext());
                foreach (Action step in new[] { test, CloseKeyboard })
                {
                    try { step(); }
                    catch (Exception e) { error = error ?? e; }
                }
                host?.Dispose();
            });
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        // Posts to the test's own thread (Mono's WindowsFormsSynchronizationContext posts to the
        // first thread that used one).
        class ThreadContext : SynchronizationContext
        {
            readonly Control control = new Control();
            public ThreadContext() => control.CreateControl();
            public override void Post(SendOrPostCallback d, object state) => control.BeginInvoke(d, state);
        }

        static void CloseKeyboard()
        {
            KeyboardSingleton.CloseKeyboard();
            Assert.True(Pump(() => OpenKeyboard() == null));
        }

        static bool Pump(Func<bool> done, int ms = 5000)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); !done() && DateTime.Now < end; Thread.Sleep(10))
            {
                // Mono's X11 driver may find a timer list changed by another UI thread (the caret's
                // and the mouse hover's timers are shared); the next pass carries on.
                try { Application.DoEvents(); }
                catch (Exception e) when (e is InvalidOperationException || e is ArgumentNullException) { }
            }
            return done();
        }

        static object Get(object o, string name) => (o as Type ?? o.GetType()).GetField(name, Any).GetValue(o is Type ? null : o);

        static void Call(object o, string method, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, Any, null, args.Select(a => a.GetType()).ToArray(), null);
                if (m != null) { m.Invoke(o, args); return; }
            }
            throw new MissingMethodException(method);
        }

        static KeyboardBase OpenKeyboard()
        {
            object singleton = Get(typeof(KeyboardSingleton), "singleton");
            return singleton == null ? null : (KeyboardBase)Get(singleton, "keyboard");
        }

        T Show<T>(T control, bool visible = true) where T : Control
        {
            host = host ?? new Form { Size = new Size(600, 500) };
            host.Controls.Add(control);
            // Keyboards and menus draw on threads of their own; a host that is not shown does not
            // draw beside them, which Mono's drawing library does not stand well.
            if (visible)
                host.Show();
            else
                host.CreateControl();
            Pump(() => false, 100);
            return control;
        }

        static KeyboardBase Open(KeyboardType type, Control destination, NumericButtons buttons = NumericButtons.None)
        {
            KeyboardSingleton.ShowAtCurrentLocation(type, destination, buttons, new CultureInfo("en-US"));
            KeyboardBase keyboard = null;
            Assert.True(Pump(() => (keyboard = OpenKeyboard()) != null && keyboard.IsHandleCreated));
            return keyboard;
        }

        // A press, release and leave on the keyboard's own thread, as the mouse gives them; leaving
        // stops the key's repeat timer before the keyboard closes.
        static void Press(KeyboardBase keyboard, string key) => Press(keyboard, (Control)Get(keyboard, key));

        static void Press(KeyboardBase keyboard, Control button)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            keyboard.BeginInvoke((MethodInvoker)(() => { Call(button, "OnMouseDown", e); Call(button, "OnMouseUp", e); Call(button, "OnMouseLeave", EventArgs.Empty); }));
            // The keyboard redraws the key meanwhile; Mono's drawing library does not stand two
            // threads drawing text at once.
            Thread.Sleep(300);
        }

        [DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr display);
        [DllImport("libX11")] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11")] static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, ref IntPtr data, int count);
        [DllImport("libX11")] static extern int XCloseDisplay(IntPtr display);
        [DllImport("libXtst.so.6")] static extern bool XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, UIntPtr delay);
        [DllImport("libXtst.so.6")] static extern bool XTestFakeButtonEvent(IntPtr display, uint button, bool press, UIntPtr delay);

        // Marks the form active, as a window manager does for the window clicked: Mono takes the
        // active form from _NET_ACTIVE_WINDOW, and Xvfb has no window manager.
        static void Activate(Form form)
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero), window = form.Handle;
            XChangeProperty(display, XDefaultRootWindow(display), XInternAtom(display, "_NET_ACTIVE_WINDOW", false), (IntPtr)33, 32, 0, ref window, 1);
            XCloseDisplay(display);
        }

        // The real pointer, through the X server's XTest extension as xdotool uses it: moves to a
        // screen point, then presses or releases the left button there.
        static void Pointer(Point screen, bool? press = null)
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            XTestFakeMotionEvent(display, -1, screen.X, screen.Y, UIntPtr.Zero);
            if (press != null)
                XTestFakeButtonEvent(display, 1, press.Value, UIntPtr.Zero);
            XCloseDisplay(display);
            // The keyboard's thread takes its part of a crossing first: Mono's mouse hover timer is
            // one for all threads. The keyboard redraws the key meanwhile; Mono's drawing library
            // does not stand two threads drawing text at once.
            Thread.Sleep(50);
            Pump(() => false, press == null ? 20 : 150);
        }

        static Point Centre(Control c) => (Point)c.Invoke((Func<Point>)(() => c.PointToScreen(new Point(c.Width / 2, c.Height / 2))));

        static void Click(Control control)
        {
            Point centre = Centre(control);
            Pointer(centre, true);
            Pointer(centre, false);
        }

        // The keyboard a tap opened, once it has been placed beside its control and drawn.
        static KeyboardBase Placed()
        {
            KeyboardBase keyboard = null;
            Assert.True(Pump(() => (keyboard = OpenKeyboard()) != null && keyboard.IsHandleCreated && keyboard.Left < SystemInformation.PrimaryMonitorSize.Width));
            Pump(() => false, 1000);
            return keyboard;
        }

        [Fact]
        public void NumericKeyboardStepsDropDownMenuNumericAndNumericUpDown()
        {
            Ui(() =>
            {
                DropDownMenuNumeric menu = Show(new DropDownMenuNumeric { Maximum = 100, Value = 41 }, false);
                int reported = 0;
                menu.ValueChanged += (s, e) => reported = menu.Value;
                Press(Open(KeyboardType.Numeric, menu, NumericButtons.Increment), "IncrementButtonUp");
                Assert.True(Pump(() => menu.Value == 42));
                Assert.Equal(new object[] { "42", 42 }, new object[] { menu.Text, reported });

                IxroRo.NumericUpDown upDown = Show(new IxroRo.NumericUpDown { Value = 5 }, false);
                CloseKeyboard();
                Press(Open(KeyboardType.Numeric, upDown, NumericButtons.Increment), "IncrementButtonDown");
                Assert.True(Pump(() => upDown.Value == 4));

                // Asked for another control while one is open, the keyboard opens once the open one has closed.
                SliderControl slider = Show(new SliderControl(), false);
                KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Slider, slider, NumericButtons.None, new CultureInfo("en-US"));
                Assert.True(Pump(() => OpenKeyboard()?.DestinationControl == slider) && Placed() != null);
            });
        }
    
        [Fact]
        public void AlphaKeyboardTypesClickedKeysIntoTextBoxFromShippedLayout()
        {
            Ui(() =>
            {
                AlphaKeyboard.LayoutPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KeyboardLayouts");
                Assert.Contains("en-US", AlphaBuilder.KeyboardLayouts);

                TextBox textBox = Show(new TextBox { Text = "Scan", Width = 200 });
                textBox.Click += (s, e) => KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Alpha, textBox, NumericButtons.None, new CultureInfo("en-US"));
                Activate(host);
                Click(textBox);
                KeyboardBase keyboard = Placed();
                Control[] keys = ((Control)Get(keyboard, "alphaKeyboardControl1")).Controls.Cast<Control>().ToArray();
                foreach (string key in new[] { "3", "4", "Back", "q" })
                    Click(keys.Single(c => c.Text == key));
                Assert.True(Pump(() => textBox.Text == "Scan3q"));
                Click((Control)Get(keyboard, "KeyButtonOK"));
                Assert.True(Pump(() => OpenKeyboard() == null));
            });
        }

        [Fact]
        public void NumericKeyboardTypesClickedKeysIntoTextBoxComboBoxAndDropDownMenuNumeric()
        {
            Ui(() =>
            {
                AppMode.TouchMode = true;
                try
                {
                    TextBox textBox = Show(new TextBox { Text = "12" });
                    textBox.Click += (s, e) => KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Numeric, textBox);
                    NumericFloatComboBox comboBox = Show(new NumericFloatComboBox { Top = 40 });
                    DropDownMenuNumeric menu = Show(new DropDownMenuNumeric { Bounds = new Rectangle(0, 80, 200, 30), UseTextBox = true });
                    menu.Value = 12;
                    Activate(host);
                    // The caret follows the text box's text; the other two select all theirs when tapped.
                    foreach (var (control, typed) in new[] { ((Control)textBox, "1294"), (comboBox, "94"), ((Control)Get(menu, "textBox"), "94") })
                    {
                        Click(control);
                        KeyboardBase keyboard = Placed();
                        foreach (string key in new[] { "KeyButton9", "KeyButton4", "KeyButtonBackSpace", "KeyButton4" })
                            Click((Control)Get(keyboard, key));
                        Assert.True(Pump(() => control.Text == typed), control.Text);
                        Click((Control)Get(keyboard, "KeyButtonOK"));
                        Assert.True(Pump(() => OpenKeyboard() == null));
                    }
                }
                finally
                {
                    AppMode.TouchMode = false;
                }
            });
        }

        [Fact]
        public void NumericKeyboardNegatesTextBox()
        {
            Ui(() =>
            {
                TextBox textBox = Show(new TextBox { Text = "5" }, false);
                Press(Open(KeyboardType.Numeric, textBox, NumericButtons.Negate), "KeyButtonNegate");
                Assert.True(Pump(() => textBox.Text == "-5"));
            });
        }

        [Fact]
        public void SliderKeyboardSetsSliderValue()
        {
            Ui(() =>
            {
                SliderControl slider = Show(new SliderControl { Maximum = 10, Value = 4 }, false);
                Press(Open(KeyboardType.Slider, slider), "IncrementButton");
                Assert.True(Pump(() => slider.Value == 5));
            });
        }

        [Fact]
        public void DropDownButtonSimpleSelectsItemFromItsMenu()
        {
            Ui(() =>
            {
                DropDownButtonSimple button = Show(new DropDownButtonSimple(), false);
                button.MenuItemsAdd("Red", null);
                button.MenuItemsAdd(MenuItemStyle.Separator);
                button.MenuItemsAdd("Blue", null);
                int raised = -1;
                button.MenuItemSelectedEvent += (s, e) => raised = e.SelectedIndex;
                DropDownMenuItemSimple blue = button.MenuItemsGetByIndex(2);
                button.ShowDropDown(HorizontalAlignment.Right, new Rectangle(100, 100, 0, 0), Screen.PrimaryScreen);
                Assert.True(Pump(() => blue.IsHandleCreated && blue.Visible));
                // The items can be read while the menu is open.
                Assert.True(Task.Run(() => button.MenuItemsCount).Wait(2000));
                blue.BeginInvoke((MethodInvoker)(() => Call(blue, "OnClick", EventArgs.Empty)));
                Assert.True(Pump(() => raised == 2));
                Assert.Equal("Blue", button.SelectedText);
                Assert.True(Pump(() => Get(typeof(DropDownButtonSimple), "backgroundWorker") == null));
            });
        }

        [Fact]
        public void DropDownMenusKeepValueAndTextInStep()
        {
            Ui(() =>
            {
                DropDownMenuNumeric numeric = Show(new DropDownMenuNumeric { Minimum = 5, Maximum = 20 });
                numeric.MenuItemsAddRange(new[] { "10", "20" });
                int changed = 0;
                numeric.ValueChanged += (s, e) => changed++;
                numeric.Value = 50;
                Assert.Equal(new object[] { 20, "20", 1 }, new object[] { numeric.Value, numeric.Text, numeric.SelectedIndex });
                numeric.Text = "x";
                numeric.DoValidate();
                Assert.Equal(new object[] { 5, "5", 1 }, new object[] { numeric.Value, numeric.Text, changed });

                DropDownTextBoxMenu menu = Show(new DropDownTextBoxMenu());
                menu.MenuItemsAddRange(new[] { "A", "B" });
                menu.SelectedIndex = 1;
                Assert.Equal(new[] { "B", "B" }, new[] { menu.Text, menu.SelectedString });
            });
        }

        [Fact]
        public void DropDownMenusStayOpenUntilAnItemIsPicked()
        {
            Ui(() =>
            {
                DropDownTextBoxMenu menu = Show(new DropDownTextBoxMenu { Width = 200 });
                DropDownMenuNumeric numeric = Show(new DropDownMenuNumeric { Top = 50, Width = 200 });
                foreach (DropDownTextBoxMenu control in new[] { menu, numeric })
                {
                    control.MenuItemsAddRange(new[] { "1", "2", "5" });
                    string picked = null;
                    control.MenuItemSelectedEvent += (s, e) => picked = control.Text + e.SelectedIndex;
                    foreach (int index in new[] { 2, 0 })
                    {
                        DropDownMenuItemSimple item = control.MenuItemsGetByIndex(index);
                        Call(Get(control, "label"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                        Pump(() => false, 2000);
                        Assert.True(item.Parent != null && item.Visible);
                        // On the open menu's thread: an item's handle stays with the thread of the menu
                        // that first showed it.
                        ((Form)Get(typeof(DropDownButtonSimple), "dropDownMenu")).BeginInvoke((MethodInvoker)(() => Call(item, "OnClick", EventArgs.Empty)));
                        Assert.True(Pump(() => picked == item.Text + index));
                        Assert.True(Pump(() => Get(typeof(DropDownButtonSimple), "backgroundWorker") == null));
                    }
                }
                Assert.Equal(1, numeric.Value);
            });
        }

        [Fact]
        public void SliderControlClampsResetsAndRaisesValueChanged()
        {
            Ui(() =>
            {
                SliderControl slider = Show(new SliderControl { Minimum = 0, Maximum = 10, Reset = 3 });
                int changed = 0;
                slider.ValueChanged += (s, e) => changed++;
                slider.Value = 12;
                Assert.Equal(new object[] { 10.0, "10" }, new object[] { slider.Value, slider.ValueText });
                slider.ResetValue();
                Assert.Equal(3, slider.Value);
                Assert.True(Pump(() => changed == 1));
            });
        }

        [Fact]
        public void FlowHeaderPanelExpandsAndCollapsesWithEvents()
        {
            Ui(() =>
            {
                FlowHeaderPanel panel = new FlowHeaderPanel();
                panel.BeginInit();
                panel.Text = "Options";
                panel.PanelMain.Controls.Add(new Button { Height = 60 });
                panel.EndInit();
                Show(panel);
                var seen = new System.Collections.Generic.List<string>();
                panel.Expanding += (s, e) => seen.Add("Expanding");
                panel.Expanded += (s, e) => seen.Add("Expanded");
                panel.Collapsing += (s, e) => seen.Add("Collapsing");
                panel.Collapsed += (s, e) => seen.Add("Collapsed");
                panel.Expand();
                Assert.True(Pump(() => panel.IsExpanded));
                Assert.Equal(panel.PanelMain.Bottom, panel.Height);
                panel.Collapse();
                Assert.True(Pump(() => panel.IsCollapsed));
                Assert.Equal(panel.PanelHeader.Height, panel.Height);
                Assert.Equal(new[] { "Expanding", "Expanded", "Collapsing", "Collapsed" }, seen);
            });
        }

        [Fact]
        public void FlowHeaderMultiPanelSwitchesItsPanel()
        {
            Ui(() =>
            {
                FlowHeaderMultiPanel multi = new FlowHeaderMultiPanel();
                FlowContainedPanel first = new FlowContainedPanel { Text = "First" }, second = new FlowContainedPanel { Text = "Second" };
                multi.PanelMain.Controls.AddRange(new Control[] { first, new Button(), new Label(), second });
                SelectedPanelChangedEventArgs args = null;
                multi.SelectedPanelChanged += (s, e) => args = e;
                Show(multi);
                Assert.Equal(new Control[] { first, second }, multi.PanelMain.Controls.Cast<Control>());
                Assert.Equal(new[] { true, false }, new[] { first.Visible, second.Visible });
                multi.SelectedPanel = 1;
                Assert.Equal(new object[] { 1, "Second", false, true }, new object[] { args.SelectedPanel, args.SelectedString, first.Visible, second.Visible });
                // A control added after creation is passed over when the menu is filled again.
                multi.PanelMain.Controls.Add(new Label());
                multi.UpdateDropDown();
                Assert.Equal(1, multi.SelectedPanel);
            });
        }

        [Fact]
        public void ScrollPanelsLayOutTheirChildren()
        {
            Ui(() =>
            {
                FlowScrollPanel flow = Show(new FlowScrollPanel { Size = new Size(200, 100) });
                WrapScrollPanel wrap = Show(new WrapScrollPanel { Size = new Size(200, 100), Top = 120 });
                for (int i = 0; i < 3; i++)
                {
                    flow.PanelMain.Controls.Add(new Button { Height = 40 });
                    wrap.PanelMain.Controls.Add(new Button { Size = new Size(80, 40) });
                }
                flow.LayoutControls();
                wrap.LayoutControls();
                Control[] f = flow.PanelMain.Controls.Cast<Control>().ToArray(), w = wrap.PanelMain.Controls.Cast<Control>().ToArray();
                Assert.True(f[1].Top > f[0].Bottom && f[2].Top > f[1].Bottom && f[2].Left == f[0].Left);
                Assert.True(w[1].Left > w[0].Right && w[1].Top == w[0].Top && w[2].Top > w[0].Bottom && w[2].Left == w[0].Left);
                Assert.True(flow.Controls.OfType<ScrollBarSimple>().Single().Visible);
            });
        }

        [Fact]
        public void ImagePanelLaysOutSelectsAndRemovesItems()
        {
            Ui(() =>
            {
                ImagePanel panel = Show(new ImagePanel { Size = new Size(300, 200) });
                for (int i = 0; i < 3; i++)
                    panel.ImageItems.Add("item" + i, new PointF(), new SizeF(100, 80));
                object selected = null;
                panel.ItemActionEvent += (s, e) => selected = e.Action == ImagePanel.PanelItemAction.Selected ? e.PropertyObject : null;
                panel.DoLayout(new SizeF(100, 80), 10, ImagePanelItem.ImagePanelMode.Thumbnail);
                Assert.Equal("item0", selected);
                ImagePanelItem[] items = panel.ImageItems.ToArray();
                Assert.True(items[1].Top == items[0].Top && items[1].Left > items[0].Right && items[2].Top > items[0].Bottom);
                Call(items[1], "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal("item1", selected);
                ((ContextMenuStrip)Get(items[1], "rightClickMenu")).Items[0].PerformClick();
                Assert.Equal(new object[] { "item0", "item2" }, panel.ImageItems.Select(i => i.PropertyObject));
            });
        }

        [Fact]
        public void ImagePanelItemDraggedWithThePointerTakesThePlaceItIsDroppedOn()
        {
            Ui(() =>
            {
                ImagePanel panel = Show(new ImagePanel { Size = new Size(560, 200) });
                for (int i = 1; i <= 4; i++)
                    panel.ImageItems.Add("page" + i, new PointF(), new SizeF(100, 80));
                panel.DoLayout(new SizeF(100, 80), 10, ImagePanelItem.ImagePanelMode.Thumbnail);
                Activate(host);
                ImagePanelItem[] items = panel.ImageItems.ToArray();
                Point from = Centre(items[3]), to = Centre(items[0]);
                Pointer(from, true);
                for (int x = from.X - 10; x > to.X; x -= 10)
                    Pointer(new Point(x, from.Y));
                Pointer(to, false);
                Assert.Equal(new object[] { "page4", "page1", "page2", "page3" }, panel.ImageItems.Select(i => i.PropertyObject));
                Assert.Equal(items[1].Top, items[3].Top);
                Assert.True(items[3].Left < items[0].Left);
            });
        }

        [Fact]
        public void PaletteControlSelectsClickedSwatch()
        {
            Ui(() =>
            {
                PaletteControl palette = Show(new PaletteControl());
                int cell = palette.Font.Height + 1;
                palette.Size = new Size(1 + 7 * cell, 1 + 3 * cell);
                palette.Colors.Add(new ColorSwatch(Color.Red));
                palette.Colors.Add(new ColorSwatch(Color.Blue));
                int selected = -1;
                palette.ColorSwatchSelect += (s, e) => selected = e.SelectedIndex;
                Call(palette, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, cell + cell / 2, cell / 2, 0));
                Assert.Equal(1, selected);
                Assert.Equal(new[] { 1 }, palette.Selected);
            });
        }

        [Fact]
        public void DateTimePickerSimpleModeAcceptsValidAndRefusesInvalidDate()
        {
            Ui(() =>
            {
                GalretiaDateTimePicker picker = Show(new GalretiaDateTimePicker { UseSimpleDateTimePicker = true });
                Assert.Equal(DateTime.Today, picker.Value.Date);
                picker.Value = new DateTime(2024, 2, 29);
                Assert.True(picker.IsValidDate);
                ((System.Windows.Forms.NumericUpDown)Get(picker, "numericUpDownYear")).Value = 2023;
                Assert.False(picker.IsValidDate);
                Assert.Equal(new DateTime(2024, 2, 29), picker.Value);
            });
        }

        class PropertyBag : CustomTypeDescriptor
        {
            readonly PropertyDescriptor descriptor;
            public PropertyBag(CustomProperty property) { descriptor = new CustomProperty.CustomPropertyDescriptor(property, null); }
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => new PropertyDescriptorCollection(new[] { descriptor });
            public override PropertyDescriptorCollection GetProperties() => GetProperties(null);
        }

        [Fact]
        public void CustomPropertyShowsInPropertyGridEx()
        {
            Ui(() =>
            {
                CustomProperty copies = new CustomProperty("Copies", 2, "Print", "Number of copies", "", false);
                PropertyGridEx.PropertyGridEx grid = Show(new PropertyGridEx.PropertyGridEx { Size = new Size(300, 200) });
                grid.SelectedObject = new PropertyBag(copies);
                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null)
                    root = root.Parent;
                GridItem item = root.GridItems[0].GridItems[0];
                Assert.Equal(new object[] { "Copies", 2, typeof(string) }, new object[] { item.Label, item.Value, item.PropertyDescriptor.PropertyType });
                item.PropertyDescriptor.SetValue(null, "3");
                Assert.Equal(3, copies.RealTypeValue);
                Assert.NotNull(grid.TextBox);
            });
        }

        [Fact]
        public void HelpProviderAnswersF1ForControlWithHelpString()
        {
            Ui(() =>
            {
                Button button = Show(new Button());
                GalretiaHelpProvider help = new GalretiaHelpProvider();
                help.SetHelpString(button, "Starts the scan");
                HelpEventArgs f1 = new HelpEventArgs(Point.Empty);
                Call(button, "OnHelpRequested", f1);
                Assert.True(f1.Handled);
                Application.OpenForms.OfType<HelpViewer>().Single().Close();
            });
        }
    }
}
