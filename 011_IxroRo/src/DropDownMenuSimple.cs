/*
 * A borderless, topmost pop-up form that hosts caller-supplied controls inside a FlowScrollPanel
 * and stays open until CloseDropDown is called. OnLoad sizes the form, lays out the panel, sets
 * droppedDown and starts a BackgroundWorker whose DoWork only polls that flag. CloseDropDown
 * reports progress. The progress handler clears the panel and drops the flag, which ends the
 * polling loop. The completion handler then closes the form and releases the worker. The worker
 * field is static, so a newly loading drop-down waits in OnLoad until the previous one has
 * released it.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace IxroRo
{
	/// <summary>
	/// Summary description for DropDownMenuSimple.
	/// </summary>
	public class DropDownMenuSimple : Form
	{
		/// <summary>
		/// Guards the shared worker reference while CloseDropDown signals it and while
		/// CleanUpPostCloseDropDown detaches and clears it.
		/// </summary>
		private object thisLock = new object();
		public DropDownMenuSimple()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Adds rendering styles for smoothness
			this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.White;
			// Set some attributes for the scrollPanel
			scrollPanel.BackColor = Color.Transparent;
			scrollPanel.BorderStyle = BorderStyle.None;
			// Only the top and bottom inner padding of the scroll panel is font-scaled; the form's
			// own side padding set next stays a fixed 3 pixels.
			scrollPanel.ScrollPanelPadding = new Padding(0, AppMode.FontScaledValue(3), 0, AppMode.FontScaledValue(3));
			this.Padding = new Padding(3, 0, 3, 0);
		}

		#region Overridden Properties and Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		protected override CreateParams CreateParams
		{
			get
			{
				const int WS_EX_TOPMOST = 0x00000008;
				const int WS_EX_NOACTIVATE = 0x08000000;
				CreateParams createParams = base.CreateParams;
				// WS_EX_TOPMOST keeps the pop-up above ordinary windows, and WS_EX_NOACTIVATE
				// stops a click on it from activating it, so the currently active window keeps
				// focus.
				createParams.ExStyle |= WS_EX_TOPMOST | WS_EX_NOACTIVATE;
				return createParams;
			}
		}

		#endregion

		#region Public Properties

		// Added the Browsable flags here so that those properties don't show up in the designer.
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Size FormSize
		{
			// Read in OnLoad, where it becomes the form size and the target size for the nine-grid
			// background transform, so it has to be set before the form is shown.
			get { return formSize; }
			set { formSize = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DroppedDown
		{
			get { return droppedDown; }
		}

		#endregion

		[DefaultValue(false)]
		public bool ScrollButtonsOverlap
		{
			get { return scrollButtonsOverlap; }
			set { scrollButtonsOverlap = value; }
		}

		/// <summary>
		/// Hides the inherited Controls, so that once the scroll panel sits on this form, callers
		/// adding controls reach the panel's PanelMain instead. During InitializeComponent the
		/// panel has no parent yet, so this.Controls.Add(scrollPanel) still reaches the form's own
		/// collection.
		/// </summary>
		public Control.ControlCollection Controls
		{
			get
			{
				// We want to pretend that our scrollpanel doesn't exist so that
				// programmers can just put stuff onto the form.
				if (scrollPanel != null && scrollPanel.Parent != null &&
					scrollPanel.Parent.Equals(this))
					return scrollPanel.PanelMain.Controls;
				else
					return base.Controls;
			}
		}

		// Sizes the form and starts watching for the drop down to close
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);
				Size = formSize;
				// Transform the background image as the form size changes
				if (this.BackgroundImage != null)
					this.BackgroundImage = NineGridHelper.TransformNineGridImage(this.BackgroundImage, formSize);
				this.scrollPanel.ScrollButtonsOverlap = scrollButtonsOverlap;
				// The overlap flag is copied before LayoutControls so the layout uses the current
				// setting.
				scrollPanel.LayoutControls();
				droppedDown = true;
				// Blocks, polling every 50 ms, until an earlier drop-down has run its cleanup and
				// set the shared static worker back to null.
				while (backgroundWorker != null)
				{
					Thread.Sleep(50);
				}
				backgroundWorker = new BackgroundWorker();
				backgroundWorker.WorkerReportsProgress = true;
				backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
				backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
				backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
				// Called before RunWorkerAsync, which captures the current synchronization context
				// for delivering the progress and completion callbacks.
				ThreadSynchronizationContext.InstallOnMono();
				backgroundWorker.RunWorkerAsync(new object[0]);
			}
			catch (System.Exception Ex)
			{
				// If loading fails, both cleanup steps run at once, so the form closes and the
				// shared worker slot is released.
				Helper.LogError(Ex);
				CleanUpPreCloseDropDown();
				CleanUpPostCloseDropDown();
			}
		}

		protected void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// The worker only waits for droppedDown to turn false; the closing work itself
				// happens in the progress and completion handlers.
				while (droppedDown)
				{
					System.Threading.Thread.Sleep(50);
				}
			}
			catch (System.Exception Ex)
			{
				Helper.LogError(Ex);
				CloseDropDown();
			}
		}

		protected void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				// ProgressPercentage carries a DropDownAsyncEnum code, not a percentage, and only
				// CloseDropDown is acted on.
				DropDownAsyncEnum eventNum = (DropDownAsyncEnum)e.ProgressPercentage;
				switch (eventNum)
				{
					case DropDownAsyncEnum.CloseDropDown:
						CleanUpPreCloseDropDown();
						break;
				}
			}
			catch (System.Exception Ex)
			{
				Helper.LogError(Ex);
			}
		}

		protected void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Runs once DoWork returns, which is after CleanUpPreCloseDropDown has cleared
			// droppedDown.
			CleanUpPostCloseDropDown();
		}

		#region Protected Methods

		public void CloseDropDown()
		{
			try
			{
				lock (thisLock)
				{
					if (backgroundWorker != null)
					{
						// This only signals the worker, so if no worker exists nothing happens and
						// the form stays open.
						backgroundWorker.ReportProgress((int)DropDownAsyncEnum.CloseDropDown);
					}
				}
			}
			catch (Exception ex)
			{
				Helper.LogError(ex);
				CleanUpPreCloseDropDown();
				CleanUpPostCloseDropDown();
			}
		}

		private void CleanUpPreCloseDropDown()
		{
			// Removes the hosted controls from the panel before the flag drops and ends the DoWork
			// loop.
			scrollPanel.PanelMain.Controls.Clear();
			droppedDown = false;
		}

		private void CleanUpPostCloseDropDown()
		{
			// The handlers are detached with fresh delegates, which compare equal to the added
			// ones because they share the same target and method. Nulling the static field is what
			// lets a waiting OnLoad continue.
			Close();
			lock (thisLock)
			{
				if (backgroundWorker != null)
				{
					backgroundWorker.DoWork -= new DoWorkEventHandler(backgroundWorker_DoWork);
					backgroundWorker.ProgressChanged -= new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
					backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
				}
				backgroundWorker = null;
			}
		}
		#endregion

		#region Private Data Members

		/// <summary>
		/// Static, so it is shared by every instance of this form.
		/// </summary>
		protected static BackgroundWorker backgroundWorker = null;
		// backing variables for properties
		protected Size formSize;
		protected bool droppedDown = false;
		protected bool scrollButtonsOverlap = false;
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private FlowScrollPanel scrollPanel;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.scrollPanel = new IxroRo.FlowScrollPanel();
			((System.ComponentModel.ISupportInitialize)(this.scrollPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.scrollPanel.PanelMain)).BeginInit();
			this.scrollPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// scrollPanel
			// 
			this.scrollPanel.BackColor = System.Drawing.Color.White;
			this.scrollPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.scrollPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scrollPanel.Location = new System.Drawing.Point(10, 10);
			this.scrollPanel.Margin = new System.Windows.Forms.Padding(0);
			this.scrollPanel.Name = "scrollPanel";
			this.scrollPanel.Padding = new System.Windows.Forms.Padding(0, 0, 17, 0);
			// 
			// scrollPanel.MainPanel
			// 
			this.scrollPanel.PanelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.scrollPanel.PanelMain.BorderColor = System.Drawing.Color.Black;
			this.scrollPanel.PanelMain.BorderThickness = 0;
			this.scrollPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
			this.scrollPanel.PanelMain.Location = new System.Drawing.Point(0, 0);
			this.scrollPanel.PanelMain.Name = "MainPanel";
			this.scrollPanel.PanelMain.Padding = new System.Windows.Forms.Padding(1);
			this.scrollPanel.PanelMain.RoundedRectRadiusLower = 0;
			this.scrollPanel.PanelMain.RoundedRectRadiusUpper = 0;
			this.scrollPanel.PanelMain.Size = new System.Drawing.Size(247, 80);
			this.scrollPanel.PanelMain.TabIndex = 0;
			this.scrollPanel.ScrollButtonDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(104)))), ((int)(((byte)(130)))));
			this.scrollPanel.ScrollButtonUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(104)))), ((int)(((byte)(130)))));
			this.scrollPanel.Size = new System.Drawing.Size(264, 244);
			this.scrollPanel.TabIndex = 0;
			// 
			// DropDownMenuSimple
			// 
			this.ClientSize = new System.Drawing.Size(284, 264);
			this.Controls.Add(this.scrollPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "DropDownMenuSimple";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			((System.ComponentModel.ISupportInitialize)(this.scrollPanel.PanelMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.scrollPanel)).EndInit();
			this.scrollPanel.ResumeLayout(false);
			this.scrollPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
