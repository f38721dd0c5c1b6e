using System;
using System.Runtime.InteropServices;

namespace IxroRo
{
    /// <summary>
    /// The user32 calls the controls make. Off Windows, stubs/user32 stands in for user32.
    /// </summary>
    public static class HelperClassesWin
    {
        public enum SPI : uint
        {
            SPI_GETKEYBOARDSPEED = 0x000A,
            SPI_GETKEYBOARDDELAY = 0x0016
        }

        [Flags]
        public enum SPIF : uint
        {
            None = 0x00
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct KEYBDINPUT
        {
            public short wVk;
            public short wScan;
            public uint dwFlags;
            public uint time;
            public IntPtr dwExtraInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct INPUT
        {
            public uint type;
            public KEYBDINPUT ki;
            // The native union is as large as MOUSEINPUT, 8 bytes more than KEYBDINPUT.
            private int unionPadding1;
            private int unionPadding2;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetFocus();

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref int pvParam, uint fWinIni);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint SendInput(uint nInputs, ref INPUT pInputs, int cbSize);
    }
}
