/*
 * Shows one image file inside an ImagePanel as a panel that can be selected, dragged, removed or
 * opened from a right-click menu. The file's metadata lives in an ItemProperties instance.
 * OnSizeChanged shortens its display strings to fit the current width, and OnPaint then draws
 * those strings. OnPaintBackground picks the area that holds the image for the current PanelMode
 * and hands it to DrawImage, which draws the hover or focus highlight and the aspect-fitted image.
 * The mouse handlers report back to parentPanel (ItemSelected, ArrangeAndLayout, ReLayout), so
 * parentPanel must be set before a selectable item gets mouse input, and they keep ActualLocation
 * equal to Location divided by the panel's ScaleFactor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.IO;

namespace IxroRo
{
    [DesignTimeVisible(false)]
    public class ImagePanelItem : Panel
    {
        #region Inner Classes

        /// <summary>
        /// Holds the file's raw metadata together with display copies of it; the Compressed*
        /// strings are rebuilt by OnSizeChanged for the current width and are the only fields
        /// OnPaint draws.
        /// </summary>
        public class ItemProperties
        {
            public string FileName;
            public DateTime CreationDate;
            public int Resolution;
            public System.Drawing.Size SizePixels;
            public long TotalBytes;

            public string CompressedFileName;
            public string CompressedCreationDate;
            public string CompressedResolution;
            public string CompressedSizePixels;
            public string CompressedTotalBytes;

            /// <summary>
            /// Every field is a value type or an immutable string, so this shallow copy shares no
            /// mutable state with the original.
            /// </summary>
            public ItemProperties Clone()
            {
                return (ItemProperties)MemberwiseClone();
            }
        }

        #endregion //Inner Classes

        #region Data members

        /// <summary>
        /// None hands painting back to the base Panel; Thumbnail and Nesting draw no text; Nesting
        /// also draws the image without the shadow border.
        /// </summary>
        public enum ImagePanelMode
        {
            None,
            TextOnly,
            Thumbnail,
            ThumbnailWithText,
            Tile,
            Nesting,
        }

        protected ImagePanel parentPanel;
        protected ItemProperties properties = new ItemProperties();
        protected object propertyObject;
        protected ImagePanelMode panelMode;

        /// <summary>
        /// Position and size in unscaled document units; the mouse handlers derive it from Location
        /// by dividing by parentPanel.ScaleFactor, so it survives zoom changes that move the pixel
        /// Location.
        /// </summary>
        protected PointF actualLocation = new PointF(0, 0);
        protected SizeF actualSize = new SizeF(20, 30);
        protected bool snapToGrid = true;
        protected bool selectable = true;

        /// <summary>
        /// Filled in InitializeImagePanelItem with "Remove" and "View file" entries, and shown by
        /// OnMouseDown on a right-click.
        /// </summary>
        protected ContextMenuStrip rightClickMenu = new ContextMenuStrip();
        protected bool mouseOver = false;
        /// <summary>
        /// Client-coordinate point where the button went down; OnMouseMove uses it as the drag
        /// anchor, and OnMouseDown uses it as the popup position.
        /// </summary>
        private Point mouseDown;

        #endregion //Data members

        #region Construction & Initialization

        public ImagePanelItem()
        {
            InitializeImagePanelItem();
        }

        public ImagePanelItem(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeImagePanelItem();
        }

        private void InitializeImagePanelItem()
        {
            InitializeComponent();

            // turn off flicker
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Layout depends on size (text widths, image fit), so a resize must trigger a full
            // repaint.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            ToolStripMenuItem item = new ToolStripMenuItem("Remove");
            item.Click += new EventHandler(deleteItem_Click);
            rightClickMenu.Items.Add(item);

            item = new ToolStripMenuItem("View file");
            item.Click += new EventHandler(viewItem_Click);
            rightClickMenu.Items.Add(item);

            BorderStyle = BorderStyle.None;
            BackgroundImageLayout = ImageLayout.Stretch;
            BackColor = Color.White;

            MouseEnter += new EventHandler(ImagePanelItem_MouseEnter);
            MouseLeave += new EventHandler(ImagePanelItem_MouseLeave);
        }

        #endregion //Construction & Initialization

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
        }

        #region Public Properties

        public ImagePanel ParentPanel
        {
            get
            {
                return parentPanel;
            }
            set
            {
                parentPanel = value;
            }
        }

        public object PropertyObject
        {
            get
            {
                return propertyObject;
            }
            set
            {
                propertyObject = value;
            }
        }

        public ImagePanelMode PanelMode
        {
            get
            {
                return panelMode;
            }
            set
            {
                panelMode = value;
            }
        }

        /// <summary>
        /// Same as the Location property, but expressed as a floating-point value
        /// </summary>
        public PointF ActualLocation
        {
            get
            {
                return actualLocation;
            }
            set
            {
                actualLocation = value;
            }
        }

        /// <summary>
        /// Same as the Size property, but expressed as a floating-point value
        /// </summary>
        public SizeF ActualSize
        {
            get
            {
                return actualSize;
            }
            set
            {
                actualSize = value;
            }
        }

        public ItemProperties Properties
        {
            get
            {
                return properties;
            }
            set
            {
                // Calling OnSizeChanged recomputes the Compressed* strings from the new metadata,
                // since nothing else refreshes them until the next resize.
                properties = value;

                // redo any layout because the size/text may have changed
                OnSizeChanged(null);
            }
        }

        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                if (value == null)
                {
                    base.BackgroundImage = null;
                    return;
                }

                // The longer side becomes 250 and the other keeps the aspect ratio: a 1000x500
                // image gives 250x125, 300x600 gives 125x250, and a square image falls to the else
                // branch and stays 250x250. The stored image is this thumbnail, not the original.
                int width = 250;
                int height = 250;
                if (value.Width > value.Height)
                    height = Convert.ToInt32(((float)value.Height / (float)value.Width) * 250.0f);
                else
                    width = Convert.ToInt32(((float)value.Width / (float)value.Height) * 250.0f);

                // GetThumbnailImage takes a callback and a data pointer; here they are null and a
                // zero IntPtr.
                base.BackgroundImage = value.GetThumbnailImage(width, height, null, new IntPtr());
            }
        }

        public bool SnapToGrid
        {
            get
            {
                return snapToGrid;
            }
            set
            {
                snapToGrid = value;
            }
        }

        public bool Selectable
        {
            get
            {
                return selectable;
            }
            set
            {
                selectable = value;
            }
        }

        #endregion //Public Properties

        #region GDI+

        /// <summary>
        /// Runs after OnPaintBackground has drawn the image, so the text is laid over the regions
        /// that method left free: the bottom 20 pixels in ThumbnailWithText and the right half in
        /// Tile.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (PanelMode == ImagePanelMode.None)
            {
                base.OnPaint(e);
                return;
            }

            // draw any meta-data
            Rectangle client = DisplayRectangle;
            Brush brush = new SolidBrush(Color.Black);
            switch (PanelMode)
            {
                case ImagePanelMode.TextOnly:
                    // x = 25 clears the 16x16 icon that OnPaintBackground draws at (2,2), and the
                    // y value centres one line of text vertically.
                    e.Graphics.DrawString(Properties.CompressedFileName, Font, brush, 25, (client.Height - Font.Height) / 2);
                    break;

                case ImagePanelMode.ThumbnailWithText:
                    e.Graphics.DrawString(Properties.CompressedFileName, Font, brush, new Point(client.Left + 4, client.Bottom - 20));
                    break;

                case ImagePanelMode.Tile:
                    e.Graphics.DrawString(Properties.CompressedFileName, Font, brush, new Point(client.Width / 2, client.Top + 5));
                    e.Graphics.DrawString(Properties.CompressedCreationDate, Font, brush, new Point(client.Width / 2, client.Top + 25));
                    e.Graphics.DrawString(Properties.CompressedTotalBytes, Font, brush, new Point(client.Width / 2, client.Top + 45));
                    e.Graphics.DrawString(Properties.CompressedSizePixels, Font, brush, new Point(client.Width / 2, client.Top + 65));
                    e.Graphics.DrawString(Properties.CompressedResolution, Font, brush, new Point(client.Width / 2, client.Top + 85));
                    break;

                case ImagePanelMode.Nesting:
                    break;
            }
            brush.Dispose();

            // The focus rectangle is drawn last so it sits on top of the text and the image.
            if (Focused && selectable)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (PanelMode == ImagePanelMode.None)
            {
                base.OnPaintBackground(e);
                return;
            }

            Rectangle client = DisplayRectangle;

            // paint background color
            e.Graphics.FillRectangle(new SolidBrush(BackColor), DisplayRectangle);

            // draw the image
            switch (PanelMode)
            {
                case ImagePanelMode.TextOnly:
                    // In text-only mode the image is shrunk to a 16x16 icon in the top-left
                    // corner.
                    client = new Rectangle(2, 2, 16, 16);
                    DrawImage(e.Graphics, client, false);
                    break;

                case ImagePanelMode.Thumbnail:
                    DrawImage(e.Graphics, client, true);
                    break;

                case ImagePanelMode.ThumbnailWithText:
                    // Keeps the bottom 20 pixels free for the file name that OnPaint draws at
                    // client.Bottom - 20.
                    client.Height -= 20;
                    DrawImage(e.Graphics, client, true);
                    break;

                case ImagePanelMode.Tile:
                    // The image takes the left half; OnPaint writes the five metadata lines
                    // starting at client.Width / 2.
                    client.Width /= 2;
                    DrawImage(e.Graphics, client, true);
                    break;

                case ImagePanelMode.Nesting:
                    DrawImage(e.Graphics, client, false);
                    break;
            }
        }

        /// <summary>
        /// The highlight always covers the whole DisplayRectangle, not just rect. The image is
        /// fitted to rect by comparing aspect ratios: a 200x100 image in a 100x100 rect has ratio 2
        /// &gt; 1, so width = 100, height = 50 and y moves down by 25 to centre it.
        /// </summary>
        private void DrawImage(Graphics graphics, Rectangle rect, bool drawShadowBorder)
        {
            // draw the highlight first
            if (selectable)
            {
                if (Focused)
                    GraphicsHelper.FillRoundShadedRect(graphics, DisplayRectangle, 3, Color.AliceBlue);
                else if (mouseOver)
                    GraphicsHelper.FillRoundShadedRect(graphics, DisplayRectangle, 3, ColorHelper.Lighten(Color.AliceBlue, 50));
            }

            // draw any image
            if (BackgroundImage != null)
            {
                // Draw centered
                int x = rect.X;
                int y = rect.Y;
                int width;
                int height;
                if ((float)BackgroundImage.Width / (float)BackgroundImage.Height > (float)rect.Width / (float)rect.Height)
                {
                    width = rect.Width;
                    height = Convert.ToInt32(((float)BackgroundImage.Height / (float)BackgroundImage.Width) * rect.Width);
                    y += (rect.Height - height) / 2;
                }
                else
                {
                    width = Convert.ToInt32(((float)BackgroundImage.Width / (float)BackgroundImage.Height) * rect.Height);
                    height = rect.Height;
                    x += (rect.Width - width) / 2;
                }

                // do we draw the shadow border
                if (drawShadowBorder)
                {
                    // The border is inset by 4 pixels and shrunk by 9 in each dimension; the
                    // rectangle that DrawRoundShadedRect returns then becomes the image's
                    // destination.
                    rect = new Rectangle(x + 4, y + 4, width - 9, height - 9);
                    rect = GraphicsHelper.DrawRoundShadedRect(graphics, rect, 3);
                }

                graphics.DrawImage(BackgroundImage, rect);
            }
        }

        protected void ImagePanelItem_MouseEnter(object sender, EventArgs e)
        {
            mouseOver = true;
            Refresh();
        }

        protected void ImagePanelItem_MouseLeave(object sender, EventArgs e)
        {
            mouseOver = false;
            Refresh();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Skips string compression while AppMode.InitalizingUI is set.
            if (AppMode.InitalizingUI)
                return;

            if (Properties == null)
                 return;

            // The text width matches where OnPaint draws. TextOnly loses 30 pixels for the icon
            // and the x = 25 offset, and Tile uses half the width minus 6, so a Tile item 300
            // pixels wide gives 144.
            int width = 0;
            switch (PanelMode)
            {
                case ImagePanelMode.TextOnly:
                    Rectangle client = DisplayRectangle;
                    width = client.Width - 30;
                    break;

                case ImagePanelMode.Tile:
                    client = DisplayRectangle;
                    width = (client.Width / 2) - 6;
                    break;

                default:
                    width = DisplayRectangle.Width - 6;
                    break;
            }

            // compress strings to fit our width
            properties.CompressedFileName = ControlHelper.GetCompressedString(Path.GetFileName(Properties.FileName), Font, width);
            properties.CompressedCreationDate = ControlHelper.GetCompressedString(Properties.CreationDate.ToString(), Font, width);
            properties.CompressedTotalBytes = ControlHelper.GetCompressedString(ControlHelper.GetFileSizeString(Properties.TotalBytes), Font, width);
            properties.CompressedSizePixels = ControlHelper.GetCompressedString(String.Format("{0} x {1}", Properties.SizePixels.Width, Properties.SizePixels.Height), Font, width);
            properties.CompressedResolution = ControlHelper.GetCompressedString(String.Format("{0} dpi", Properties.Resolution), Font, width);
        }

        #endregion //GDI+

        #region Mouse Handling

        /// <summary>
        /// Selection goes through the parent before the context menu opens, so "Remove" and "View
        /// file" act on the item that was just selected.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (!selectable)
                return;

            mouseDown = new Point(e.X, e.Y);
            parentPanel.ItemSelected(this);

            // right-click?
            if (e.Button == MouseButtons.Right)
                rightClickMenu.Show(this, mouseDown);
        }

        /// <summary>
        /// Ends a drag. It puts back the cursor that OnMouseMove changed, turns the pixel Location
        /// into document units (ScaleFactor 2 and Location.X 100 give 50), and asks the parent to
        /// lay everything out again. The ScaleFactor &gt; 0 check avoids a division by zero.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!selectable)
                return;

            if (Form.ActiveForm != null)
            {
                // restore the form's cursor
                Form.ActiveForm.Cursor = Cursors.Default;

                // update the position in our doco
                if (parentPanel.ScaleFactor > 0)
                    ActualLocation = new PointF(Location.X / parentPanel.ScaleFactor,
                                                Location.Y / parentPanel.ScaleFactor);

                // re-arrange the items
                parentPanel.ReLayout(null);
            }

            // bring to the front (visually)
            BringToFront();

            Focus();
            Refresh();
        }

        /// <summary>
        /// While the left button is held, the item moves by the pointer's offset from mouseDown,
        /// which keeps the grab point under the cursor: Location.X 50, mouseDown.X 10 and pointer.X
        /// 15 give 55. ArrangeAndLayout(this) lets the parent move the other items around the
        /// dragged one.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!selectable)
                return;

            // dragging with left mouse only
            if (e.Button == MouseButtons.Left)
            {
                if (Form.ActiveForm != null && (e.X != mouseDown.X || e.Y != mouseDown.Y))
                {
                    // change cursor
                    Form.ActiveForm.Cursor = Cursors.NoMove2D;
                }

                // move the object under the pointer: once ArrangeAndLayout has moved the other
                // items, Mono may give e in another window's coordinates
                Point pointer = PointToClient(Cursor.Position);
                int x = Location.X + pointer.X - mouseDown.X;
                int y = Location.Y + pointer.Y - mouseDown.Y;
                this.Location = new Point(x, y);

                // update our docco origin
                if (parentPanel.ScaleFactor > 0)
                    ActualLocation = new PointF(x / parentPanel.ScaleFactor, y / parentPanel.ScaleFactor);

                parentPanel.ArrangeAndLayout(this);

                // bring to the front (visually)
                BringToFront();
            }
        }

        /// <summary>
        /// Removes this item from the parent's list, lays out the rest again, and passing null to
        /// ItemSelected clears the selection.
        /// </summary>
        private void deleteItem_Click(object sender, EventArgs e)
        {
            parentPanel.ImageItems.Remove(this);
            parentPanel.ReLayout(null);
            parentPanel.ItemSelected(null);
        }

        private void viewItem_Click(object sender, EventArgs e)
        {
            // Opening the file is left to the parent panel, which receives this item.
            parentPanel.ViewFile(this);
        }

        #endregion //Mouse Handling

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
    }
}
