/*
 * Captures a hotkey instead of typed text: OnKeyDown keeps the last key and its modifiers and
 * shows the key's name, and OnKeyPress swallows the character so it never lands in the box.
 */
using System.Windows.Forms;

namespace StarterDesktopSlideShow
{
    //text box that takes one key press as the hotkey
    public class HotkeyControl : TextBox
    {
        private Keys _Hotkey = Keys.None;

        public Keys HotkeyModifiers { get; set; }

        public Keys Hotkey
        {
            get { return _Hotkey; }
            set
            {
                _Hotkey = value;
                // Text shows the key alone, e.g. "F7" for Ctrl+F7.
                Text = value.ToString();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            HotkeyModifiers = e.Modifiers;
            Hotkey = e.KeyCode;
            e.Handled = true;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = true;
        }
    }
}
