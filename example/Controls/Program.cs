using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IxroRo;

namespace Controls
{
    /// <summary>
    /// Shows the IxroRo controls on one form in touch mode, where they open the on-screen keyboards.
    /// Run with a number of seconds to open the numeric keyboard and close again after that time.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            AppMode.TouchMode = true;
            // The alpha keyboard reads KeyboardLayout_<UI culture>.xml; the build copies the en-US one there.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            AlphaKeyboard.LayoutPath = Path.Combine(Application.StartupPath, "KeyboardLayouts");

            Form form = new Form { Text = "IxroRo controls", ClientSize = new Size(760, 560), BackColor = Color.WhiteSmoke };

            DropDownTextBoxMenu dropDown = new DropDownTextBoxMenu { Bounds = new Rectangle(10, 10, 220, 30) };
            dropDown.MenuItemsAddRange(new[] { "A4", "Letter", "A3" });
            dropDown.SelectedIndex = 0;

            DropDownMenuNumeric copies = new DropDownMenuNumeric { Bounds = new Rectangle(10, 50, 220, 30), Minimum = 1, Maximum = 99, UseTextBox = true };
            copies.MenuItemsAddRange(new[] { "1", "2", "5", "10" });
            copies.Value = 2;

            SliderControl slider = new SliderControl { Bounds = new Rectangle(10, 90, 360, 40), Text = "Brightness", Minimum = -10, Maximum = 10 };

            TextBox name = new TextBox { Bounds = new Rectangle(10, 140, 220, 24), Text = "Scan" };
            name.Click += (s, e) => KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Alpha, name);

            NumericFloatComboBox scale = new NumericFloatComboBox { Bounds = new Rectangle(250, 140, 120, 24), Maximum = 400 };
            scale.Value = 100;

            GalretiaDateTimePicker date = new GalretiaDateTimePicker { Bounds = new Rectangle(10, 175, 300, 24), UseSimpleDateTimePicker = true };
            date.Value = DateTime.Today;

            PaletteControl palette = new PaletteControl { Bounds = new Rectangle(10, 210, 220, 60) };
            foreach (Color color in new[] { Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.Blue, Color.Purple })
                palette.Colors.Add(new ColorSwatch(color));
            palette.Colors[1].Selected = true;

            FlowScrollPanel panels = new FlowScrollPanel { Bounds = new Rectangle(400, 10, 340, 260) };
            foreach (string title in new[] { "Scan settings", "Output" })
            {
                FlowHeaderPanel header = new FlowHeaderPanel();
                header.BeginInit();
                header.Text = title;
                header.PanelMain.Controls.Add(new CheckBox { Text = title + " option", Height = 24 });
                header.PanelMain.Controls.Add(new CheckBox { Text = "Another option", Height = 24 });
                header.EndInit();
                panels.PanelMain.Controls.Add(header);
            }

            ImagePanel images = new ImagePanel { Bounds = new Rectangle(10, 290, 740, 260) };
            images.ImageItems.BackColor = Color.LightSteelBlue;
            for (int i = 1; i <= 6; i++)
                images.ImageItems.Add("Page " + i, new PointF(), new SizeF(100, 120));

            form.Controls.AddRange(new Control[] { dropDown, copies, slider, name, scale, date, palette, panels, images });
            form.Shown += (s, e) =>
            {
                images.DoLayout(new SizeF(100, 120), 10, ImagePanelItem.ImagePanelMode.Thumbnail);
                ((FlowHeaderPanel)panels.PanelMain.Controls[0]).InstantExpand();
                if (args.Length > 0)
                {
                    // As a tap on the numeric field does in touch mode, once the form has painted: Mono's
                    // drawing library does not stand two threads drawing at once.
                    Application.DoEvents();
                    KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Numeric, copies, NumericButtons.Increment);
                    Timer timer = new Timer { Interval = int.Parse(args[0]) * 1000 };
                    timer.Tick += (o, a) => { KeyboardSingleton.CloseKeyboard(); form.Close(); };
                    timer.Start();
                }
            };
            Application.Run(form);
        }
    }
}
