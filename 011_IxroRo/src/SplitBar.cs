/*
 * A vertical bar that the user drags sideways inside its parent to resize neighboring areas, with
 * a button that collapses it to the parent's right edge and restores it. Pressing on either the
 * bar or its stripes image starts a drag, each move shifts the bar and raises SplitterMoving, and
 * release raises SplitterMoved. Collapsing remembers the width to the bar's right and raises
 * SplitterCollapsed or SplitterExpanded with that width. Drag input is ignored while the bar is
 * collapsed or has no parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    public class SplitBar : UserControl
    {
        // Private Fields
        bool splitterMoving = false;
        /// <summary>
        /// Pointer X captured at mouse down, in the form that later moves are compared against.
        /// </summary>
        int splitterMovingOffset;
        bool collapsed = false;
        /// <summary>
        /// Width from the bar's left edge to the parent's right edge when collapsing; it stays 0
        /// until the first collapse, and expanding only moves the bar when it is positive.
        /// </summary>
        int collpasedPanel2Width = 0;

        private System.ComponentModel.IContainer components;
        private ButtonSimple CollapseButton;
        private System.Windows.Forms.PictureBox SplitterStripesPictureBox;

        // Public Event Declarations
        public delegate void SplitterMoveDelegate(SplitterEventArgs e);
        public SplitterMoveDelegate SplitterMoving;
        public SplitterMoveDelegate SplitterMoved;
        public SplitterMoveDelegate SplitterCollapsed;
        public SplitterMoveDelegate SplitterExpanded;

        // Ctor
        public SplitBar()
        {
            InitializeComponent();

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            CollapseButton.Click += new EventHandler(CollapseButton_Click);
            SplitterStripesPictureBox.MouseDown += new MouseEventHandler(Splitter_MouseDown);
            SplitterStripesPictureBox.MouseUp += new MouseEventHandler(Splitter_MouseUp);
            SplitterStripesPictureBox.MouseMove += new MouseEventHandler(Splitter_MouseMove);
        }

        /// <summary>
        /// The setter goes through Collapse, so the button image, position and events change
        /// exactly as they do on a click.
        /// </summary>
        public bool Collapsed
        {
            get
            {
                return collapsed;
            }
            set
            {
                Collapse(value);
            }
        }

        /// <summary>
        /// These overrides let a press on the bar's own background start a drag, as well as a press
        /// on the stripes image.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Splitter_MouseDown(this, e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Splitter_MouseUp(this, e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Splitter_MouseMove(this, e);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (this.DesignMode)
            {
                return;
            }
            
            // Subtracting 13, half of the stripes box's 26-pixel height, centers it vertically; a
            // 400-high bar puts it at Y 187.
            SplitterStripesPictureBox.Location = new Point(2, this.Height / 2 - 13);
        }
        
        // Private Methods
        void Splitter_MouseDown(object sender, MouseEventArgs e)
        {
            if (collapsed || this.Parent == null)
            {
                return;
            }

            splitterMoving = true;
            // The parent's screen offset cancels out in the subtraction during a move, so only e.X
            // matters.
            splitterMovingOffset = this.Parent.PointToScreen(e.Location).X;
        }

        void Splitter_MouseUp(object sender, MouseEventArgs e)
        {
            if (collapsed || this.Parent == null)
            {
                return;
            }

            // The flag is cleared before SplitterMoved is raised, and the event fires only if a
            // drag actually started.
            bool wasMoving = splitterMoving;
            splitterMoving = false;
            if (wasMoving)
            {
                if (SplitterMoved != null)
                {
                    SplitterMoved(new SplitterEventArgs(e.X, e.Y, this.Location.X, this.Location.Y));
                }
            }
        }

        void Splitter_MouseMove(object sender, MouseEventArgs e)
        {
            if (!splitterMoving || collapsed || this.Parent == null)
            {
                return;
            }

            // e.Location is relative to the bar, which has moved with the pointer, so the
            // difference is the drift from the grab point. Grabbed at X 5 and moved to X 15, Left
            // grows by 10 and the grab point is back at X 5.
            this.Left = this.Left + (this.Parent.PointToScreen(e.Location).X - splitterMovingOffset);

            if (SplitterMoving != null)
            {
                SplitterMoving(new SplitterEventArgs(e.X, e.Y, this.Location.X, this.Location.Y));
            }
        }

        void CollapseButton_Click(object sender, EventArgs e)
        {
            Collapse(!collapsed);
        }

        void Collapse(bool collapse)
        {
            // Asking for the current state does nothing, so no repeated collapse or expand events
            // are raised.
            if (collapse == collapsed)
            {
                return;
            }
            collapsed = collapse;
            if (collapsed)
            {
                CollapseButton.BackgroundImage = global::IxroRo.Properties.Resources.SplitterLeft;
                if (this.Parent != null)
                {
                    // With a parent 800 wide and Left at 500, 300 is stored, and a 28-wide bar
                    // moves to Left 772; Math.Max keeps it from going negative.
                    collpasedPanel2Width = this.Parent.Width - this.Left;
                    this.Left = Math.Max(0, this.Parent.Width - this.Width);
                }
                if (this.SplitterCollapsed != null)
                {
                    SplitterCollapsed(new SplitterEventArgs(0, 0, collpasedPanel2Width, 0));
                }
            }
            else
            {
                CollapseButton.BackgroundImage = global::IxroRo.Properties.Resources.SplitterRight;
                if (this.Parent != null && collpasedPanel2Width > 0)
                {
                    // Restores the stored right-side width against the parent's current width: 300
                    // in an 800-wide parent gives 500, and in a 1000-wide parent gives 700.
                    this.Left = Math.Max(0, this.Parent.Width - collpasedPanel2Width);
                }
                if (this.SplitterExpanded != null)
                {
                    // The stored width is passed as the third argument, which is the split X of
                    // SplitterEventArgs.
                    SplitterExpanded(new SplitterEventArgs(0, 0, collpasedPanel2Width, 0));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplitBar));
            this.CollapseButton = new IxroRo.ButtonSimple();
            this.SplitterStripesPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.SplitterStripesPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // CollapseButton
            // 
            this.CollapseButton.BackColor = System.Drawing.Color.Transparent;
            this.CollapseButton.BackgroundImage = global::IxroRo.Properties.Resources.SplitterRight;
            this.CollapseButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.CollapseButton.FlatAppearance.BorderSize = 0;
            this.CollapseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CollapseButton.Location = new System.Drawing.Point(1, 2);
            this.CollapseButton.Margin = new System.Windows.Forms.Padding(0);
            this.CollapseButton.Name = "CollapseButton";
            this.CollapseButton.Size = new System.Drawing.Size(24, 24);
            this.CollapseButton.TabIndex = 1;
            this.CollapseButton.UseVisualStyleBackColor = true;
            // 
            // SplitterStripesPictureBox
            // 
            this.SplitterStripesPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.SplitterStripesPictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SplitterStripesPictureBox.BackgroundImage")));
            this.SplitterStripesPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.SplitterStripesPictureBox.Location = new System.Drawing.Point(1, 180);
            this.SplitterStripesPictureBox.Name = "SplitterStripesPictureBox";
            this.SplitterStripesPictureBox.Size = new System.Drawing.Size(26, 26);
            this.SplitterStripesPictureBox.TabIndex = 2;
            this.SplitterStripesPictureBox.TabStop = false;
            // 
            // SplitBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.SplitterStripesPictureBox);
            this.Controls.Add(this.CollapseButton);
            this.Name = "SplitBar";
            this.Size = new System.Drawing.Size(28, 400);
            ((System.ComponentModel.ISupportInitialize)(this.SplitterStripesPictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
