using System;

namespace IxroRo
{
    public class RepeatClickEventArgs : EventArgs
    {
        public RepeatClickEventArgs(int repeatCount)
        {
            RepeatCount = repeatCount;
        }

        /// <summary>
        /// Number of clicks raised so far in the current press, starting at 1.
        /// </summary>
        public int RepeatCount { get; private set; }
    }

    public class MenuItemSelectedEventArgs : EventArgs
    {
        public MenuItemSelectedEventArgs(int selectedIndex)
        {
            SelectedIndex = selectedIndex;
        }

        public int SelectedIndex { get; private set; }
    }

    public class SelectedPanelChangedEventArgs : EventArgs
    {
        public SelectedPanelChangedEventArgs(int selectedPanel, string selectedString)
        {
            SelectedPanel = selectedPanel;
            SelectedString = selectedString;
        }

        public int SelectedPanel { get; private set; }
        public string SelectedString { get; private set; }
    }
}
