using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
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
        static void Press(KeyboardBase keyboard, string key)
        {
            Control button = (Control)Get(keyboard, key);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            keyboard.Invoke((MethodInvoker)(() => { Call(button, "OnMouseDown", e); Call(button, "OnMouseUp", e); }));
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
    }
}
