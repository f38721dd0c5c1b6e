/*
 * Shows a set of image items on one master item inside a scrolling panel, placing each item at its
 * stored actual position and size times a scale factor. DoLayout records an item size, margin and
 * mode and forces scroll fitting. ReLayout then flows the items into rows, or into one column for
 * text-only items, sizes the master and calls RefreshItems, which rescales and re-adds every item.
 * ItemSelected tracks the current item, shows a preview thumbnail for text-only items and raises
 * ItemActionEvent, which ViewFile also raises. ArrangeAndLayout reorders the list when a moved
 * item's center lands on another item.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace IxroRo
{
    [DesignTimeVisible(true)]
    public class ImagePanel : UserControl, ISupportInitialize
    {
        public event PanelItemActionDelgate ItemActionEvent
        {
            add
            {
                itemActionHandler += value;
            }
            remove
            {
                itemActionHandler -= value;
            }
        }
        private IContainer components;
        private FlowScrollPanel ScrollPanel;
        /// <summary>
        /// Canvas that holds the thumbnail and every item; its ActualSize drives the scale factor
        /// computed in SetScaling.
        /// </summary>
        private ImagePanelItemMaster masterItem = new ImagePanelItemMaster();
        private ImagePanelItemList imageItems = new ImagePanelItemList();
        /// <summary>
        /// Multiplier from actual to on-screen coordinates; it becomes 0 when SetScaling finds the
        /// master has no positive size, which gives every item zero-sized bounds.
        /// </summary>
        private float scaleFactor = 1.0f;
        /// <summary>
        /// Backing delegate for ItemActionEvent; it is null while no handler is attached, and both
        /// raising methods check for that.
        /// </summary>
        private PanelItemActionDelgate itemActionHandler;
        private PanelFitting fitting;
        private ImagePanelItem currentItem;
        /// <summary>
        /// Set by DoLayout and reused by every later ReLayout, including the one run on each
        /// resize; before DoLayout they hold default values.
        /// </summary>
        private SizeF layoutItemSize;
        private int layoutMargin;
        private ImagePanelItem.ImagePanelMode layoutPanelMode;

        public ImagePanel()
        {
            InitailizeImagePanel();
        }

        public ImagePanel(IContainer container)
        {
            // Registers with the container before the child controls are built, so the container
            // disposes this control along with its other components.
            container.Add(this);
            InitailizeImagePanel();
        }

        void InitailizeImagePanel()
        {
            InitializeComponent();

            // Paints through an off-screen buffer and redraws on every resize, which reduces
            // flicker while items are moved and re-laid out.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Keeps the preview thumbnail pinned to the visible area while the panel scrolls.
            this.ScrollPanel.ScrollEvent += new System.Windows.Forms.ScrollEventHandler(this.ScrollPanel_ScrollEvent);

            // Starts with a zero margin; SetScaling later replaces it with equal left and right
            // margins that center the master.
            masterItem.Margin = new Padding(0);
            this.ScrollPanel.PanelMain.Controls.Add(masterItem);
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
            this.ScrollPanel = new IxroRo.FlowScrollPanel();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollPanel.PanelMain)).BeginInit();
            this.ScrollPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ScrollPanel
            // 
            this.ScrollPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ScrollPanel.Location = new System.Drawing.Point(0, 0);
            this.ScrollPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ScrollPanel.Name = "ScrollPanel";
            this.ScrollPanel.Padding = new System.Windows.Forms.Padding(0, 0, 17, 0);
            // 
            // ScrollPanel.PanelMain
            // 
            this.ScrollPanel.PanelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ScrollPanel.PanelMain.BorderColor = System.Drawing.Color.Black;
            this.ScrollPanel.PanelMain.BorderThickness = 0;
            this.ScrollPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.ScrollPanel.PanelMain.Location = new System.Drawing.Point(0, 0);
            this.ScrollPanel.PanelMain.Name = "MainPanel";
            this.ScrollPanel.PanelMain.Padding = new System.Windows.Forms.Padding(1);
            this.ScrollPanel.PanelMain.RoundedRectRadiusLower = 0;
            this.ScrollPanel.PanelMain.RoundedRectRadiusUpper = 0;
            this.ScrollPanel.PanelMain.Size = new System.Drawing.Size(233, 80);
            this.ScrollPanel.PanelMain.TabIndex = 0;
            this.ScrollPanel.Size = new System.Drawing.Size(250, 200);
            this.ScrollPanel.TabIndex = 0;
            // 
            // ImagePanel
            // 
            this.Controls.Add(this.ScrollPanel);
            this.Name = "ImagePanel";
            this.Size = new System.Drawing.Size(250, 200);
            ((System.ComponentModel.ISupportInitialize)(this.ScrollPanel.PanelMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollPanel)).EndInit();
            this.ScrollPanel.ResumeLayout(false);
            this.ScrollPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region ISupportInitialize Members

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            // Scaling runs only after the designer has set every property, so ActualSize and
            // Fitting are both in place before the scale is computed.
            SetScaling();
        }

        #endregion

        /// <summary>
        /// Setting this does not rescale by itself; the new size takes effect on the next
        /// SetScaling call, made through EndInit, RefreshItems or ReLayout.
        /// </summary>
        public SizeF ActualSize
        {
            get
            {
                return this.masterItem.ActualSize;
            }
            set
            {
                this.masterItem.ActualSize = value;
            }
        }

        public PanelFitting Fitting
        {
            get
            {
                return this.fitting;
            }
            set
            {
                this.fitting = value;
            }
        }

        public Color MasterItemBackColor
        {
            get
            {
                return this.masterItem.BackColor;
            }
            set
            {
                this.masterItem.BackColor = value;
            }
        }

        public BorderStyle MasterItemBorderStyle
        {
            get
            {
                return this.masterItem.BorderStyle;
            }
            set
            {
                this.masterItem.BorderStyle = value;
            }
        }

        /// <summary>
        /// This is the live list, so additions, removals and reordering show only after ReLayout or
        /// RefreshItems runs.
        /// </summary>
        public ImagePanelItemList ImageItems
        {
            get
            {
                return imageItems;
            }
        }

        public float ScaleFactor
        {
            get
            {
                return scaleFactor;
            }
        }

        /// <summary>
        /// In Scroll mode the master is scaled to the inner panel's width and may become taller
        /// than the view. Otherwise it is scaled to fit the scroll panel in both width and height.
        /// </summary>
        void SetScaling()
        {
            int freeSpace;
            if (this.masterItem.ActualSize.Width > 0 && this.masterItem.ActualSize.Height > 0)
            {
                if (fitting == PanelFitting.Scroll)
                {
                    // After ReLayout the master's actual width equals the inner panel's width, so
                    // the scale comes out as 1; a width of 233 over an actual width of 466 would
                    // give 0.5.
                    scaleFactor = (float)this.ScrollPanel.PanelMain.Width / this.masterItem.ActualSize.Width;
                    // Half of the unused width, plus the control's left padding, becomes each side
                    // margin; at scale 1 the unused width is 0.
                    freeSpace = this.Padding.Left + (this.ScrollPanel.PanelMain.Width - Convert.ToInt32(this.masterItem.ActualSize.Width * scaleFactor)) / 2;
                }
                else
                {
                    // The smaller ratio keeps the whole master visible; a 250x200 panel with a
                    // 500x200 master gives min(0.5, 1.0) = 0.5, and the scaled width of 250 leaves
                    // no free space.
                    scaleFactor = Math.Min((float)this.ScrollPanel.Width / this.masterItem.ActualSize.Width, (float)this.ScrollPanel.Height / this.masterItem.ActualSize.Height);
                    freeSpace = this.Padding.Left + (this.ScrollPanel.Width - Convert.ToInt32(this.masterItem.ActualSize.Width * scaleFactor)) / 2;
                }

                this.masterItem.Margin = new Padding(freeSpace, 0, freeSpace, 0);
                // The height is at least the scroll panel's height minus 2, so a short layout
                // still fills the view, while a tall one grows to its scaled height and the panel
                // can scroll.
                this.masterItem.Height = Math.Max(this.ScrollPanel.Height - 2, Convert.ToInt32(this.masterItem.ActualSize.Height * scaleFactor - this.Padding.Size.Height) - 2);
            }
            else
            {
                // A zero or negative dimension would give an infinite or negative scale, so
                // scaling is turned off and the size is reset to empty.
                this.scaleFactor = 0;
                this.masterItem.ActualSize = new Size();
            }
        }

        /// <summary>
        /// Rebuilds the master's children from scratch, so items removed from the list disappear
        /// and the stacking order follows the list.
        /// </summary>
        public void RefreshItems()
        {
            SetScaling();
            this.masterItem.Controls.Clear();
            // The thumbnail is added first, and each item's BringToFront then stacks that item
            // above the thumbnail and the earlier items; only ItemSelected raises the thumbnail
            // again.
            this.masterItem.Controls.Add(this.masterItem.Thumbnail);

            foreach (ImagePanelItem imageItem in ImageItems)
            {
                AddItemToMaster(imageItem);
            }
        }

        void AddItemToMaster(ImagePanelItem item)
        {
            // Convert.ToInt32 rounds to the nearest integer with ties going to even, so an actual
            // X of 10.5 at scale 1 lands at 10, while 11.5 lands at 12.
            item.Bounds = new Rectangle(
                Convert.ToInt32(item.ActualLocation.X * scaleFactor),
                Convert.ToInt32(item.ActualLocation.Y * scaleFactor),
                Convert.ToInt32(item.ActualSize.Width * scaleFactor),
                Convert.ToInt32(item.ActualSize.Height * scaleFactor));

            this.masterItem.Controls.Add(item);
            // Where items overlap, the one later in the list ends up on top.
            item.BringToFront();
        }

        /// <summary>
        /// Returns true only for an existing file whose extension, compared exactly as
        /// Path.GetExtension returns it, is not one of the four listed.
        /// </summary>
        public static bool IsLegalFileName(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            return File.Exists(fileName) && extension != ".dwf" && extension != ".pdf" && extension != ".jpx" && extension != ".cal";
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Re-flows the items to the new width; ReLayout returns at once during UI
            // initialization and only rescales in AutoFit mode.
            ReLayout(null);
        }

        /// <summary>
        /// Stores the size, margin and mode that ReLayout reuses later, so it has to run before
        /// grid placement makes sense.
        /// </summary>
        public void DoLayout(SizeF itemSize, int margin, ImagePanelItem.ImagePanelMode panelMode)
        {
            if (AppMode.InitalizingUI)
            {
                return;
            }

            // Grid layout always uses Scroll fitting, so any earlier AutoFit setting is overridden
            // here.
            fitting = ImagePanel.PanelFitting.Scroll;
            masterItem.BorderStyle = BorderStyle.None;
            this.BackColor = Color.White;

            this.layoutItemSize = itemSize;
            this.layoutMargin = margin;
            this.layoutPanelMode = panelMode;
            // Gives the master a positive size for now; ReLayout replaces it with the width and
            // height of the flowed content.
            this.ActualSize = this.Size;

            foreach (ImagePanelItem imageItem in ImageItems)
            {
                imageItem.ParentPanel = this;
                if (panelMode == ImagePanelItem.ImagePanelMode.TextOnly)
                {
                    // Text-only items are at most 350 wide and leave 260 pixels on the right for
                    // the 250-wide thumbnail; a 700-wide master gives min(350, 440) = 350, and a
                    // 500-wide one gives 240.
                    imageItem.ActualSize = new SizeF(Math.Min(350, this.masterItem.Width - 260), itemSize.Height);
                }
                else
                {
                    imageItem.ActualSize = itemSize;
                }
                imageItem.PanelMode = panelMode;
                // Marks every item as part of the grid flow that ReLayout walks through.
                imageItem.SnapToGrid = true;
            }

            ReLayout(null);
            // Passing null selects the first item, if there is one, which also updates the
            // thumbnail and notifies listeners.
            ItemSelected(null);
        }
       
        public void ReLayout(ImagePanelItem curItem)
        {
            if (AppMode.InitalizingUI)
            {
                return;
            }

            // AutoFit keeps each item at its stored position and only rescales.
            if (fitting == PanelFitting.AutoFit)
            {
                RefreshItems();
                return;
            }

            int x = this.layoutMargin;
            int y = this.layoutMargin;
            int bottom = 0;

            // Hidden items and items not snapped to the grid take no slot; every other item moves
            // the x and y cursor forward in list order.
            foreach (ImagePanelItem imageItem in ImageItems)
            {
                if (imageItem.SnapToGrid && imageItem.Visible)
                {
                    if (layoutPanelMode == ImagePanelItem.ImagePanelMode.TextOnly)
                    {
                        imageItem.ActualSize = new SizeF(Math.Min(350, this.masterItem.Width - 260), layoutItemSize.Height);
                    }
                    else
                    {
                        imageItem.ActualSize = layoutItemSize;
                    }

                    // The item being dragged keeps its current position, but its slot still moves
                    // the cursor forward, so the other items leave a gap for it.
                    if ((object)curItem != imageItem)
                    {
                        imageItem.ActualLocation = new PointF(x, y);
                        // Records the y of the last placed item, which becomes the content bottom
                        // after the loop.
                        bottom = y;
                    }

                    // The flow direction comes from each item's own mode, while its size comes
                    // from the stored layout mode.
                    if (imageItem.PanelMode == ImagePanelItem.ImagePanelMode.TextOnly)
                    {
                        y += Convert.ToInt32(layoutItemSize.Height) + this.layoutMargin;
                    }
                    else
                    {
                        x += Convert.ToInt32(layoutItemSize.Width) + this.layoutMargin;
                        // Wraps when the next item plus margin would pass the inner panel's width.
                        // With margin 10, width 100 and panel width 233, the second item goes at x
                        // 120; then 230 + 110 > 233, so the third item starts a new row at x 10.
                        if (x + Convert.ToInt32(layoutItemSize.Width) + this.layoutMargin > this.ScrollPanel.PanelMain.Width)
                        {
                            x = this.layoutMargin;
                            y += Convert.ToInt32(layoutItemSize.Height) + this.layoutMargin;
                        }
                    }
                }
            }

            // Adds one item height plus margin below the last placed item to get the content
            // height; with no placed items, the height is just that one row.
            bottom += Convert.ToInt32(layoutItemSize.Height) + this.layoutMargin;
            // Setting the actual width to the inner panel's width is what makes SetScaling's
            // Scroll branch give a scale of 1.
            masterItem.ActualSize = new SizeF(this.ScrollPanel.PanelMain.Width, bottom);
            // Places the thumbnail 260 pixels in from the master's right edge and 5 pixels below
            // the current scroll offset.
            masterItem.Thumbnail.Location = new Point(this.masterItem.Width - 260, this.ScrollPanel.ScrollValue + 5);
            
            RefreshItems();
        }

        /// <summary>
        /// Works in on-screen coordinates, because Location, Left and Top are the scaled bounds
        /// that AddItemToMaster set.
        /// </summary>
        public void ArrangeAndLayout(ImagePanelItem curItem)
        {
            // Determine the center point of the item being moved.
            Point front = new Point(curItem.Location.X + curItem.Width / 2, curItem.Location.Y + curItem.Height / 2);

            for (int index = 0; index < ImageItems.Count; index++)
            {
                // The comparisons are strict, so a center lying exactly on an edge matches
                // nothing; the first match in list order wins, and with no match nothing changes.
                if ((object)ImageItems[index] != curItem &&
                    front.X > ImageItems[index].Left &&
                    front.X < ImageItems[index].Right &&
                    front.Y > ImageItems[index].Top &&
                    front.Y < ImageItems[index].Bottom)
                {
                    ImageItems[index].Refresh();
                    // Removes the item, then inserts it at the target's index: with [A, B, C],
                    // dropping A on C gives [B, C, A], and dropping C on A gives [C, A, B].
                    ImageItems.Remove(curItem);
                    ImageItems.Insert(index, curItem);
                    // Passing the dragged item keeps it under the pointer while the other items
                    // flow around it.
                    ReLayout(curItem);
                    curItem.Focus();
                    return;
                }
            }
        }

        /// <summary>
        /// A null argument means the first item is picked; with an empty list there is no current
        /// item and the thumbnail is hidden.
        /// </summary>
        public void ItemSelected(ImagePanelItem item)
        {
            if (item == null && ImageItems.Count > 0)
            {
                item = this.ImageItems[0];
            }
            else if (ImageItems.Count == 0)
            {
                item = null;
            }

            this.currentItem = item;

            if (item != null)
            {
                if (item.PanelMode == ImagePanelItem.ImagePanelMode.TextOnly)
                {
                    masterItem.Thumbnail.BackgroundImage = item.BackgroundImage;
                    masterItem.Thumbnail.Properties = item.Properties.Clone();
                    masterItem.Thumbnail.Location = new Point(this.masterItem.Width - 260, this.ScrollPanel.ScrollValue + 5);
                    // A 250x125 thumbnail placed 260 in from the right leaves a 10-pixel gap to
                    // the master's right edge.
                    masterItem.Thumbnail.Size = new Size(250, 125);
                    masterItem.Thumbnail.PropertyObject = item.PropertyObject;
                    masterItem.Thumbnail.ParentPanel = item.ParentPanel;
                    this.masterItem.Thumbnail.BringToFront();
                }
                item.Focus();

                // Copying the delegate to a local keeps the null check and the call on the same
                // handler list, even if a handler is removed in between.
                PanelItemActionDelgate t = itemActionHandler;
                if (t != null)
                {
                    t(this, new PanelActionEventArgs(item.PropertyObject, PanelItemAction.Selected));
                }
            }

            // The thumbnail is shown only when the current item is in text-only mode.
            masterItem.Thumbnail.Visible = (item != null && this.ImageItems.Count > 0 && item.PanelMode == ImagePanelItem.ImagePanelMode.TextOnly);
            this.Refresh();
        }

        void ScrollPanel_ScrollEvent(object sender, ScrollEventArgs e)
        {
            masterItem.Thumbnail.Location = new Point(this.masterItem.Width - 260, this.ScrollPanel.ScrollValue + 5);
        }

        /// <summary>
        /// Raises the same event as selection but with the ViewFile action; the item must not be
        /// null, because its PropertyObject is read.
        /// </summary>
        public void ViewFile(ImagePanelItem item)
        {
            PanelItemActionDelgate t = itemActionHandler;
            if (t != null)
            {
                t(this, new PanelActionEventArgs(item.PropertyObject, PanelItemAction.ViewFile));
            }
        }

        public enum PanelItemAction
        {
            Selected,
            ViewFile,
        }

        /// <summary>
        /// Scroll scales the master to the inner panel's width and lays the items out in a grid;
        /// AutoFit scales to fit both dimensions and skips grid layout.
        /// </summary>
        public enum PanelFitting
        {
            Scroll,
            AutoFit,
        }

        public delegate void PanelItemActionDelgate(object sender, PanelActionEventArgs e);

        /// <summary>
        /// Carries the item's PropertyObject, not the item itself, together with the action that
        /// took place.
        /// </summary>
        public class PanelActionEventArgs : EventArgs
        {
            public object PropertyObject;
            public PanelItemAction Action;
            public PanelActionEventArgs(object propertyObject, PanelItemAction action)
            {
                this.PropertyObject = propertyObject;
                this.Action = action;
            }
        }
    }
}
