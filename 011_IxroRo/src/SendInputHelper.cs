using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace IxroRo
{
    public static class SendInputHelper
    {
        /// <summary>
        /// Sends one key down and key up pair per UTF-16 char, so a surrogate pair goes out as two
        /// separate units.
        /// </summary>
        public static void SendUnicodeString(string uniCodeValue)
        {
            if (string.IsNullOrEmpty(uniCodeValue))
                return;

            char[] characters = uniCodeValue.ToCharArray();

            for (int i = 0; i <= characters.GetUpperBound(0); i++)
            {
                SendUnicode(Convert.ToInt16(characters[i]));
            }
        }
        /// <summary>
        /// sends unicode through PInvoke
        /// </summary>
        /// <param name="uniCodeValue">character as short value</param>
        public static void SendUnicode(short uniCodeValue)
        {
            var inp = new HelperClassesWin.INPUT();
            
            // Type 1 marks the INPUT as keyboard input.
            inp.type = 1;

            //key down
            inp.ki = new HelperClassesWin.KEYBDINPUT();
            inp.ki.wScan = uniCodeValue;
            // The flag sends wScan as a Unicode character instead of a virtual key.
            inp.ki.dwFlags = 0x0004;
            HelperClassesWin.SendInput(1, ref inp, Marshal.SizeOf(inp));


            inp.type = 1;

            //key up
            inp.ki.wScan = uniCodeValue;
            // Key-up flag; the Unicode flag from key down is not set here.
            inp.ki.dwFlags = 0x0002;
            HelperClassesWin.SendInput(1, ref inp, Marshal.SizeOf(inp));
        }
    }
}
