/*
 * A header panel that shows one of several FlowContainedPanel pages at a time, chosen from a
 * drop-down menu in its header. The menu lists only pages whose AllowPanel is true, so a menu
 * index and a page index in MainPanel.Controls can differ. MenuIndexOfPanel and PanelIndexOfMenu
 * convert between the two. Picking a menu item sets SelectedPanel, which hides every page, shows
 * the chosen one, syncs the menu and raises SelectedPanelChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;

namespace IxroRo
{
	/// <summary>
	/// FlowHeaderPanelDesigner is the designer that exposes PanelHeader and PanelMain for editing
	/// at design time.
	/// </summary>
	[Designer(typeof(FlowHeaderPanelDesigner))]
	public class FlowHeaderMultiPanel : FlowHeaderPanel, ISupportInitialize
	{
		#region Constructors
		public FlowHeaderMultiPanel()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
			// Add any constructor code after InitializeComponent call
		}
		#endregion

		#region Event Handling
		public event EventHandler<SelectedPanelChangedEventArgs> SelectedPanelChanged;
		#endregion

		#region Overriden Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// Lets check and make sure that our child controls are okay
			for (int i = this.MainPanel.Controls.Count - 1; i >= 0; i--)
			{
				Control myControl = this.MainPanel.Controls[i];
				// If it is not a FlowContained Panel, we should not add it to the
				// MainPanel to avoid nasty parent child problems
				if (myControl is FlowContainedPanel)
					myControl.Visible = false;
				else
					this.MainPanel.Controls.Remove(myControl);
			}
			// The menu is filled before the first selection. selectedPanel is still -1 at this
			// point, so the setter below does not return early and page 0 is shown.
			UpdateDropDown();
			this.SelectedPanel = 0;
			DropDownPanelSelector.Click += new System.EventHandler(DropDownPanelSelector_Click);
			this.DropDownPanelSelector.MenuItemSelectedEvent += new EventHandler<MenuItemSelectedEventArgs>(dropDownMenu_MenuItemSelectedEvent);
		}
		#endregion

		#region Methods
		public void UpdateDropDown()
		{
			this.DropDownPanelSelector.MenuItemsClear();
			FlowContainedPanel thePanel;
			foreach (Control myControl in this.MainPanel.Controls)
			{
				thePanel = myControl as FlowContainedPanel;
				if (thePanel != null && thePanel.AllowPanel)
					this.DropDownPanelSelector.MenuItemsAdd(thePanel.Text);

			}
			// If the selected page is not in the menu (because it is disallowed, or -1 before the
			// first selection), the index becomes -1.
			this.DropDownPanelSelector.SelectedIndex = MenuIndexOfPanel(this.SelectedPanel);
		}

		/// <summary>
		/// Counts the allowed pages that come before panelIndex. For example, with pages A
		/// (allowed), B (not allowed) and C (allowed), page 2 maps to menu 1 and page 1 maps to -1.
		/// </summary>
		private int MenuIndexOfPanel(int panelIndex)
		{
			int menuIndex = 0;
			for (int i = 0; i < this.MainPanel.Controls.Count; i++)
			{
				FlowContainedPanel thePanel = this.MainPanel.Controls[i] as FlowContainedPanel;
				if (thePanel != null && thePanel.AllowPanel)
				{
					if (i == panelIndex)
						return menuIndex;
					menuIndex++;
				}
			}
			return -1;
		}

		/// <summary>
		/// The inverse of MenuIndexOfPanel. In the same example, menu 1 counts down past A and
		/// returns page 2; a negative or too-large index returns -1.
		/// </summary>
		private int PanelIndexOfMenu(int menuIndex)
		{
			for (int i = 0; i < this.MainPanel.Controls.Count; i++)
			{
				FlowContainedPanel thePanel = this.MainPanel.Controls[i] as FlowContainedPanel;
				if (thePanel != null && thePanel.AllowPanel)
				{
					if (menuIndex == 0)
						return i;
					menuIndex--;
				}
			}
			return -1;
		}
		#endregion

		#region Properties
		public int SelectedPanel
		{
			get { return selectedPanel; }
			set
			{
				// A repeated value or an out-of-range value, including -1, is ignored and no event
				// is raised.
				if (value == selectedPanel)
					return;
				if ((value >= 0) && (value < MainPanel.Controls.Count))
				{
					foreach (Control myPanel in MainPanel.Controls)
					{
						// Every child is hidden, not only contained panels, before the chosen one
						// is made visible.
						myPanel.Visible = false;
					}
					this.selectedPanel = value;
					this.MainPanel.Controls[this.selectedPanel].Visible = true;
					this.DropDownPanelSelector.SelectedIndex = MenuIndexOfPanel(selectedPanel);
					if (SelectedPanelChanged != null)
						SelectedPanelChanged(this, new SelectedPanelChangedEventArgs(selectedPanel, this.DropDownPanelSelector.SelectedString));
				}
			}
		}
		#endregion

		#region Layout Code
		/// <summary>
		/// Hides the base method; the header colour from appearance is applied to the selector
		/// before the base layout runs.
		/// </summary>
		private void LayoutControls()
		{
			if (appearance != null)
			{
				DropDownPanelSelector.BackColor = appearance.HeaderColor;
			}
			base.LayoutControls();
		}
		#endregion

		#region Event Handlers

		// Methods for Event Handling
		private void dropDownMenu_MenuItemSelectedEvent(object sender, MenuItemSelectedEventArgs e)
		{

			// Translates the menu position back to a page index, because disallowed pages are
			// missing from the menu.
			int panelIndex = PanelIndexOfMenu(DropDownPanelSelector.SelectedIndex);
			if (panelIndex != this.SelectedPanel)
				this.SelectedPanel = panelIndex;
		}
		private void DropDownPanelSelector_Click(object sender, EventArgs e)
		{
			PanelStateSwap();
		}
		#endregion

		#region Private Data Members

		// backing variables for properties
		private int selectedPanel = -1;

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#region Custom Sub child controls
		protected internal DropDownTextBoxMenu DropDownPanelSelector;
		#endregion

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.DropDownPanelSelector = new IxroRo.DropDownTextBoxMenu();
			((System.ComponentModel.ISupportInitialize)(this.HeaderPanel)).BeginInit();
			this.HeaderPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MainPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// HeaderPanel
			// 
			this.HeaderPanel.BackColor = System.Drawing.SystemColors.ControlLight;
			this.HeaderPanel.Controls.Add(this.DropDownPanelSelector);
			this.HeaderPanel.RoundedRectRadiusUpper = 1;
			this.HeaderPanel.Controls.SetChildIndex(this.DropDownPanelSelector, 0);
			this.HeaderPanel.Controls.SetChildIndex(this.HeaderLabel, 0);
			this.HeaderPanel.Controls.SetChildIndex(this.ButtonExpand, 0);
			// 
			// MainPanel
			// 
			this.MainPanel.BackColor = System.Drawing.SystemColors.ControlLight;
			this.MainPanel.RoundedRectRadiusLower = 1;
			this.MainPanel.Size = new System.Drawing.Size(250, 80);
			// 
			// ButtonExpand
			// 
			this.ButtonExpand.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ButtonExpand.ButtonSize = IxroRo.ExpandButtonSize.Small;
			this.ButtonExpand.ForeColor = System.Drawing.Color.DarkBlue;
			this.ButtonExpand.Location = new System.Drawing.Point(233, 5);
			this.ButtonExpand.Size = new System.Drawing.Size(11, 11);
			this.ButtonExpand.UseVisualStyleBackColor = false;
			// 
			// DropDownPanelSelector
			// 
			this.DropDownPanelSelector.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.DropDownPanelSelector.Location = new System.Drawing.Point(69, 1);
			this.DropDownPanelSelector.Margin = new System.Windows.Forms.Padding(0);
			this.DropDownPanelSelector.Name = "DropDownPanelSelector";
			this.DropDownPanelSelector.ShowTextField = true;
			this.DropDownPanelSelector.Size = new System.Drawing.Size(164, 16);
			this.DropDownPanelSelector.TabIndex = 2;
			// 
			// FlowHeaderMultiPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "FlowHeaderMultiPanel";
			this.Size = new System.Drawing.Size(250, 20);
			((System.ComponentModel.ISupportInitialize)(this.HeaderPanel)).EndInit();
			this.HeaderPanel.ResumeLayout(false);
			this.HeaderPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.MainPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
