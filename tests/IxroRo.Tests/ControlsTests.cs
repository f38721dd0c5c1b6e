using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using IxroRo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxroRo.Tests
{
    public class ControlsTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        readonly Form host = new Form { Size = new Size(600, 500) };

        public ControlsTests()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            AppDomain.CurrentDomain.FirstChanceException += (o, e) => File.AppendAllText("/tmp/w/fce.txt", DateTime.Now.ToString("HH:mm:ss.fff ") + e.Exception.GetType() + " " + e.Exception.Message + "\n" + e.Exception.StackTrace + "\n");
        }

        public void Dispose()
        {
            KeyboardSingleton.CloseKeyboard();
            Pump(() => OpenKeyboard() == null);
            host.Dispose();
        }

        static bool Pump(Func<bool> done, int ms = 5000)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); !done() && DateTime.Now < end; Thread.Sleep(10))
                Application.DoEvents();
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

        static KeyboardBase OpenKeyboard() => (KeyboardBase)Get(Get(typeof(KeyboardSingleton), "singleton") ?? new object(), "keyboard");

        T Show<T>(T control) where T : Control
        {
            host.Controls.Add(control);
            host.Show();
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

        // A press and release on the keyboard's own thread, as the mouse gives it.
        static void Press(KeyboardBase keyboard, string key) => Press(keyboard, (Control)Get(keyboard, key));

        static void Press(KeyboardBase keyboard, Control button)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            keyboard.Invoke((MethodInvoker)(() => { Call(button, "OnMouseDown", e); Call(button, "OnMouseUp", e); }));
        }

        [DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr display);
        [DllImport("libX11")] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11")] static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, ref IntPtr data, int count);
        [DllImport("libX11")] static extern int XCloseDisplay(IntPtr display);

        // Does what a window manager does on Windows or a desktop, which Xvfb lacks: marks the form
        // active (_NET_ACTIVE_WINDOW), so SendKeys reaches its focused control, not the keyboard.
        static void MarkActive(Form form)
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero), window = form.Handle;
            XChangeProperty(display, XDefaultRootWindow(display), XInternAtom(display, "_NET_ACTIVE_WINDOW", false), (IntPtr)33, 32, 0, ref window, 1);
            XCloseDisplay(display);
        }

        [Fact]
        public void NumericKeyboardStepsDropDownMenuNumericAndNumericUpDown()
        {
            DropDownMenuNumeric menu = Show(new DropDownMenuNumeric { Maximum = 100, Value = 41 });
            Press(Open(KeyboardType.Numeric, menu, NumericButtons.Increment), "IncrementButtonUp");
            Assert.True(Pump(() => menu.Value == 42));
            Assert.Equal("42", menu.Text);

            IxroRo.NumericUpDown upDown = Show(new IxroRo.NumericUpDown { Value = 5 });
            KeyboardSingleton.CloseKeyboard();
            Pump(() => OpenKeyboard() == null);
            Press(Open(KeyboardType.Numeric, upDown, NumericButtons.Increment), "IncrementButtonDown");
            Assert.True(Pump(() => upDown.Value == 4));
        }
    
        [Fact]
        public void AlphaKeyboardTypesIntoTextBoxFromLayoutFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "IxroRoLayouts");
            AlphaKeyboard.LayoutPath = dir;
            AlphaButtonLogic q = new AlphaButtonLogic { ButtonGridLocation = new Point(0, 0) };
            q.ButtonUniCode[0] = 'q';
            AlphaBuilder.WriteKeyboard(Path.Combine(dir, "KeyboardLayout_en-US.xml"), new[] { q }.ToList());
            Assert.Contains("en-US", AlphaBuilder.KeyboardLayouts);

            TextBox textBox = Show(new TextBox());
            textBox.Focus();
            KeyboardBase keyboard = Open(KeyboardType.Alpha, textBox);
            Control key = ((Control)Get(keyboard, "alphaKeyboardControl1")).Controls[0];
            Assert.Equal("q", key.Text);
            MarkActive(host);
            Press(keyboard, key);
            Assert.True(Pump(() => textBox.Text == "q"));
        }
    }
}
