/*
 * Composite control showing a value in either a read-only label or an editable text box, with a
 * drop-down button on the right that lists menu items. The raw value is kept in the text field,
 * while the shown control gets a shortened display form, with '*' added when MarkedText is set.
 * settingDisplayText stops that display string from flowing back into text through TextChanged.
 * Picking an item copies its text into Text and re-raises the pick as MenuItemSelectedEvent.
 * Layout places the button first and sizes the text area from its left edge, then re-applies Text
 * so the shortening fits the new width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo {
	public class DropDownTextBoxMenu : Control {
		public event EventHandler<MenuItemSelectedEventArgs> MenuItemSelectedEvent;

		protected LabelSimple label = new LabelSimple();
		protected TextBoxSimple textBox = new TextBoxSimple();
		protected DropDownButtonSimple dropDownButton = new DropDownButtonSimple();
		/// <summary>
		/// Raw value behind Text; the visible control holds only a shortened display form of it.
		/// </summary>
		protected string text;
		protected bool useTextBox;
		protected bool markedText;
		protected Size dropDownButtonSize;
		protected bool dropDownOnTextBoxClick = true;
		/// <summary>
		/// True while Text writes the display string, so textBox_TextChanged does not copy that
		/// string back into text.
		/// </summary>
		protected bool settingDisplayText;

		public DropDownTextBoxMenu() {
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			textBox.BackColor = Color.FromArgb(197, 197, 202);
			textBox.BorderStyle = BorderStyle.None;
			textBox.TextAlign = HorizontalAlignment.Right;
			label.TextAlign = ContentAlignment.TopRight;

			// Only the label and button become children here; the text box joins only when
			// UseTextBox is set to true.
			Controls.Add(label);
			Controls.Add(dropDownButton);

			dropDownButton.MenuItemSelectedEvent += dropDownButton_MenuItemSelectedEvent;
			textBox.MouseDown += textBox_MouseDown;
			textBox.TextChanged += textBox_TextChanged;
			label.MouseDown += textBox_MouseDown;
			textBox.Click += textBox_Click;
			label.Click += textBox_Click;
		}

		private void textBox_TextChanged(object sender, EventArgs e) {
			// Typing in the text box updates the raw value; writes made by the Text setter are
			// ignored.
			if (!settingDisplayText) text = textBox.Text;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control BoundsControl { get { return dropDownButton.BoundsControl; } set { dropDownButton.BoundsControl = value; } }

		[DefaultValue(true)]
		public bool ShowTextField { get { return TextBox.Visible; } set { TextBox.Visible = value; } }

		[DefaultValue(false)]
		public bool UseTextBox {
			get { return useTextBox; }
			// Swaps which of the two controls is a child; the TextBox property follows the same
			// flag, so layout and display go to the one shown.
			set {
				useTextBox = value;

				if (useTextBox) {
					Controls.Add(textBox);
					Controls.Remove(label);
				} else {
					Controls.Add(label);
					Controls.Remove(textBox);
				}
			}
		}

		[DefaultValue(false)]
		public bool TextBoxReadOnly { get { return textBox.ReadOnly; } set { textBox.ReadOnly = value; } }


		public Color ForeColorDisabled { get { return label.ForeColorDisabled; } set { label.ForeColorDisabled = value; } }

		public bool DropDownEnable {
			get { return dropDownButton.DropDownEnable; }
			set {
				// Acts only on a real change, and enables or disables the shown text control
				// together with the button.
				if (dropDownButton.DropDownEnable != value) {
					dropDownButton.DropDownEnable = value;
					dropDownButton.Refresh();

					TextBox.Enabled=value;
					TextBox.Refresh();
				}
			}
		}

		[DefaultValue(true)]
		public bool DropDownOnTextBoxClick { get { return dropDownOnTextBoxClick; } set { dropDownOnTextBoxClick = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Size DropDownButtonSize { get { return dropDownButtonSize; } set { dropDownButtonSize = value; } }

		[DefaultValue(ContentAlignment.MiddleLeft)]
		public ContentAlignment TextAlign { get { return label.TextAlign; } set { label.TextAlign = value; } }


		[DefaultValue(null)]
		public Image DropDownButtonImage { get { return dropDownButton.DropDownButtonImage; } set { dropDownButton.DropDownButtonImage = value; } }

		[DefaultValue(null)]
		public Image DropDownButtonImagePressed { get { return dropDownButton.DropDownButtonImagePressed; } set { dropDownButton.DropDownButtonImagePressed = value; } } 

		[DefaultValue(null)]
		public Image DropDownPanelImage { get { return dropDownButton.DropDownPanelImage; } set { dropDownButton.DropDownPanelImage = value; } }

		[DefaultValue(null)]
		public Image DropDownButtonImageDesable { get { return dropDownButton.DropDownButtonImageDesable; } set { dropDownButton.DropDownButtonImageDesable = value; } }

		[DefaultValue("")]
		public string Text {
			get { return text; }
			set {
				// Display width is the control width minus 10, and minus 5 more when marked to
				// leave room for the asterisk: a 100 px control gives 90, or 85 when marked.
				text = value;
				dropDownButton.SelectedText = text;
				settingDisplayText = true;
				try {
					TextBox.Text = ControlHelper.GetCompressedString(ControlHelper.ConvertToDisplayName(text), Font, TextBox.Width - 10 - (markedText ? 5: 0)) + (markedText ? "*" : "");
				} finally {
					settingDisplayText = false;
				}
			}
		}

		[DefaultValue(false)]
		public bool MarkedText {
			get { return markedText; }
			set { markedText = value; }
		}

		[DefaultValue(false)]
		public bool ScrollButtonsOverlap { get { return dropDownButton.ScrollButtonsOverlap; } set { dropDownButton.ScrollButtonsOverlap = value; } }

		protected Control TextBox { get { return useTextBox ? (Control)textBox : label; } }

		public List<DropDownMenuItemSimple> DropDownMenuItems { get { return dropDownButton.DropDownItems; } }

		public void MenuItemsClear() { dropDownButton.MenuItemsClear(); }

		public int MenuItemsCount { get { return dropDownButton.MenuItemsCount; } }

		public void MenuItemsAdd(MenuItemStyle style) { dropDownButton.MenuItemsAdd(style); }

		/// <summary>
		/// Null is skipped; any other object is added by its string form in black.
		/// </summary>
		public void MenuItemsAdd(object obj) { if (obj != null) dropDownButton.MenuItemsAdd(Convert.ToString(obj), Color.Black, null); }

		public void MenuItemsAdd(string text) { dropDownButton.MenuItemsAdd(text, Color.Black, null); }
		public void MenuItemsAdd(MenuItemStyle style, string text) { dropDownButton.MenuItemsAdd(style, text, Color.Black, null); }
		public void MenuItemsAdd(MenuItemStyle style, string text, Color foreColor) { dropDownButton.MenuItemsAdd(style, text, foreColor, null); }
		public void MenuItemsAdd(string text, EventHandler eventHandler) { dropDownButton.MenuItemsAdd(text, eventHandler); }
		public void MenuItemsAdd(string text, bool selectable) { dropDownButton.MenuItemsAdd(text, selectable, null); }
		public void MenuItemsAdd(string text, bool selectable, EventHandler eventHandler) { dropDownButton.MenuItemsAdd(text, selectable, eventHandler); }
		public void MenuItemsAdd(string text, Color foreColor, EventHandler eventHandler) { dropDownButton.MenuItemsAdd(text, foreColor, eventHandler); }
		public void MenuItemsAdd(MenuItemStyle style, string text, Color foreColor, EventHandler eventHandler) { dropDownButton.MenuItemsAdd(style, text, foreColor, eventHandler); }
		public void MenuItemsAdd(string text, bool selectable, Color foreColor) { dropDownButton.MenuItemsAdd(text, selectable, foreColor); }
		public void MenuItemsAdd(DropDownMenuItemSimple dropDownMenuItemSimple) { dropDownButton.MenuItemsAdd(dropDownMenuItemSimple); }

		public void MenuItemsAddRange(string[] items) { foreach (var item in items) dropDownButton.MenuItemsAdd(item, Color.Black, null); }

		public DropDownMenuItemSimple MenuItemsGetByIndex(int index) { return dropDownButton.MenuItemsGetByIndex(index); }
		
		public bool MenuItemsContains(string item) { return dropDownButton.MenuItemsFind(item) != null; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]

		public string SelectedString {
			// Returns the selected item's text turned back from its display form, or an empty
			// string when nothing is selected.
			get { return (dropDownButton.SelectedItem != null) ? ControlHelper.ConvertFromDisplayName(dropDownButton.SelectedItem.Text) : ""; }
			set {
				// A value matching no item clears the selection and sets Text to empty.
				dropDownButton.SelectedItem = dropDownButton.MenuItemsFind(value);

				Text = (dropDownButton.SelectedItem != null) ? dropDownButton.SelectedItem.Text : string.Empty;
			}
		}

		[DefaultValue(-1)]
		public int SelectedIndex {
			get { return dropDownButton.SelectedIndex; }
			set {
				dropDownButton.SelectedIndex = value;

				// Text keeps its old value when the index selects no item.
				if (dropDownButton.SelectedItem != null) {
					Text = dropDownButton.SelectedItem.Text;
				}
			}
		}

		public List<string> MenuItemsGetList() { return dropDownButton.MenuItemsGetList(); }

		protected void textBox_MouseDown(object sender, MouseEventArgs e) {
			// In label mode the button shows its pressed image only while focus moves, then the
			// list opens.
			if (dropDownOnTextBoxClick && !useTextBox) {
				dropDownButton.SetDropDownImage(true);
			}

			if (useTextBox) {
				textBox.Focus();
			} else {
				Focus();
			}

			if (dropDownOnTextBoxClick && !useTextBox) {
				dropDownButton.SetDropDownImage(false);

				// No drop-down opens while the control has no parent.
				if (Parent != null) {
					Rectangle screenRect;

					// In touch mode with a BoundsControl the list is centered over that control's
					// screen area; otherwise it opens right-aligned just below the button.
					if (BoundsControl != null && AppMode.TouchMode) {
						screenRect = new Rectangle(BoundsControl.PointToScreen(new Point()), BoundsControl.Size);
						dropDownButton.ShowDropDown(HorizontalAlignment.Center, screenRect, Screen.FromControl(this));
					} else {
						// The button's location is in this control's coordinates, so PointToScreen
						// gives its screen corner; adding its height moves to its bottom edge.
						Point p = PointToScreen(dropDownButton.Location);
						p.Y += dropDownButton.Height;
						screenRect = new Rectangle(p, new Size());
						dropDownButton.ShowDropDown(HorizontalAlignment.Right, screenRect, Screen.FromControl(this));
					}
				}
			}
		}

		/// <summary>
		/// Empty hook; subclasses override it to react to clicks on the text box or label.
		/// </summary>
		protected virtual void textBox_Click(object sender, EventArgs e) {}

		protected void dropDownButton_MenuItemSelectedEvent(object sender, MenuItemSelectedEventArgs e) {
			// A picked item clears the mark before Text is rebuilt, so no asterisk is shown.
			markedText = false;
			Text = dropDownButton.SelectedText;

			// Copied to a local so the null check and the call see the same delegate even if a
			// handler is removed in between.
			EventHandler<MenuItemSelectedEventArgs> tmpItemSelectedEvent = MenuItemSelectedEvent;
			if (tmpItemSelectedEvent != null) {
				tmpItemSelectedEvent(this, new MenuItemSelectedEventArgs(e.SelectedIndex));
			}
		}

		protected override void OnForeColorChanged(EventArgs e) {
			base.OnForeColorChanged(e);

			textBox.ForeColor = ForeColor;
			label.ForeColor = ForeColor;
			// Disabled text uses the same color as enabled text.
			label.ForeColorDisabled = ForeColor;
		}

		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);
			// At run time the height becomes two font lines; in the designer the set height is
			// kept.
			if (!DesignMode) Height = Font.Height * 2;
		}

		protected override void OnLayout(LayoutEventArgs levent) {
			base.OnLayout(levent);
			SetControlBounds();
			// Re-applies Text so the shortened display is recomputed for the new width.
			Text = Text;
		}

		protected void SetControlBounds() {
			// Uses the text margin from the previous layout, before the lines below overwrite it;
			// with no set size or image this height also becomes the button width, making the
			// button square.
			int h = Math.Max(0, Height - TextBox.Margin.Size.Height);

			int dropWidth;
			if (dropDownButtonSize.Width > 0) {
				dropWidth = dropDownButtonSize.Width;
			} else {
				dropWidth = (dropDownButton.BackgroundImage == null) ? h : dropDownButton.BackgroundImage.Width;
			}

			TextBox.Margin = new Padding(dropWidth + 3, 3, 0, 0);
			dropDownButton.Margin = new Padding(0, 3, 3, 3);

			// Example: Width 200, Height 30, no image or set size, previous margin height 3: h =
			// 27, and the button lands at x = 200-27-3+2 = 172, y 3, 27 wide and 24 high, never
			// left of x 3.
			dropDownButton.Bounds = new Rectangle(Math.Max(dropDownButton.Margin.Left, Width - dropWidth - dropDownButton.Margin.Size.Width + 2),
												dropDownButton.Margin.Top,
												dropWidth,
												Math.Max(0, Height - dropDownButton.Margin.Size.Height)
											);

			// Continuing the example in label mode: the text area starts at x 30, is 172-0-30 =
			// 142 wide and 27 high, centered on its current height; the text box also leaves a
			// scaled gap before the button.
			TextBox.Bounds = new Rectangle(TextBox.Margin.Left,
										Math.Max( 0, Height - TextBox.Height - 1 ) / 2,
										Math.Max(TextBox.Margin.Left, dropDownButton.Left - dropDownButton.Margin.Left - TextBox.Margin.Size.Width - (useTextBox ? 1 + AppMode.FontScaledValue(3) : 0)),
										Math.Max(0, Height - TextBox.Margin.Size.Height)
									);
		}
	}
}
