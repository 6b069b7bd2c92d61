using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace HawgTouch.Actions
{
    /// <summary>
    /// Sends a key command to whatever program has the keyboard, each key in order, either all as
    /// presses or all as releases. A plain character is the key of that character upper-cased;
    /// {NAME} is the member NAME of Keys, case-insensitive, and a NAME that is no member is skipped.
    /// From an unclosed '{' on, the rest is dropped.
    /// </summary>
    public class KeyPress
    {
        private const uint KEYEVENTF_KEYUP = 2;

        private String _strKeyCommand = String.Empty;
        private bool _bPress;

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        public KeyPress(String strKeyCommand, bool bPress)
        {
            this._strKeyCommand = strKeyCommand;
            this._bPress = bPress;
        }

        public void Exec()
        {
            uint flags = _bPress ? 0 : KEYEVENTF_KEYUP;
            for (int i = 0; i < _strKeyCommand.Length; i++)
            {
                char c = _strKeyCommand[i];
                if (c.Equals('{'))
                {
                    int j = _strKeyCommand.IndexOf('}', i + 1);
                    if (j < 0)
                        break;

                    Keys key;
                    string name = _strKeyCommand.Substring(i + 1, j - i - 1);
                    i = j;
                    if (Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(Keys), key))
                        keybd_event((byte)key, 0, flags, UIntPtr.Zero);
                }
                else
                {
                    keybd_event((byte)Char.ToUpperInvariant(c), 0, flags, UIntPtr.Zero);
                }
            }
        }
    }
}
