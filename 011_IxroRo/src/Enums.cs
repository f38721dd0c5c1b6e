using System;

namespace IxroRo
{
    /// <summary>
    /// What a key does. The names of Left, Right, Up, Down, Enter and BackSpace are sent as
    /// SendKeys codes, and layout files store the names.
    /// </summary>
    public enum KeyButtonFunction
    {
        None,
        Alpha,
        AltGr,
        BackSpace,
        Cancel,
        Down,
        Enter,
        IncrementDown,
        IncrementUp,
        Left,
        Negate,
        Ok,
        Right,
        Shift,
        Space,
        SwitchEnglish,
        Up
    }

    /// <summary>
    /// Which half of a two-mode key is outlined.
    /// </summary>
    [Flags]
    public enum KeyState
    {
        Neutral = 0,
        Top = 1,
        Bottom = 2
    }

    public enum KeyboardType
    {
        Alpha,
        Numeric,
        Slider
    }

    /// <summary>
    /// Carried as the progress value of the keyboard workers.
    /// </summary>
    public enum AsyncEnum
    {
        Busy,
        CloseKeyboard,
        ComboBox,
        KeyboardLocation,
        NumericDropDownMenu,
        NumericUpDown,
        PropertyGrid,
        SliderControl,
        SliderControlDelayed,
        TextBox
    }

    public enum DropDownAsyncEnum
    {
        CloseDropDown,
        ItemSelected
    }

    /// <summary>
    /// Indexes the four entries of AlphaButtonLogic.ButtonUniCode and ButtonText.
    /// </summary>
    public enum AlphaModifier
    {
        None = 0,
        Shift = 1,
        AltGr = 2,
        ShiftAltGr = 3
    }

    /// <summary>
    /// Optional keys of the numeric keyboard.
    /// </summary>
    [Flags]
    public enum NumericButtons
    {
        None = 0,
        Increment = 1,
        LargeIncrement = 2,
        DropDown = 4,
        DecimalSeperator = 8,
        Negate = 16
    }

    public enum ExpandButtonSize
    {
        VerySmall,
        Small,
        Medium,
        Large
    }

    public enum ExpandButtonState
    {
        Collapsed,
        Expanded
    }

    public enum Alignment
    {
        Right,
        Left
    }

    public enum ChangeType
    {
        Added,
        BeforeRemoved,
        Removed,
        Replaced,
        Cleared
    }

    public enum MenuItemStyle
    {
        Button,
        Separator
    }
}
