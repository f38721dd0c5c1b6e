/*
 * An ImagePanelItem that serves as a white, non-selectable master surface and holds a separate
 * hidden, tile-mode ImagePanelItem exposed as Thumbnail. Both constructors go through one
 * initializer. It creates the component container before applying these settings, and Dispose
 * releases that container before base disposal.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace IxroRo
{
    public class ImagePanelItemMaster : ImagePanelItem
    {
        private ImagePanelItem thumbnail = new ImagePanelItem();
        private System.ComponentModel.IContainer components;

        public ImagePanelItemMaster()
        {
            InitializeImagePanelItemMaster();
        }

        public ImagePanelItemMaster(System.ComponentModel.IContainer container)
        {
            // Adding this control to the container lets the container dispose it.
            container.Add(this);
            InitializeImagePanelItemMaster();
        }

        private void InitializeImagePanelItemMaster()
        {
            InitializeComponent();

            this.BackColor = System.Drawing.Color.White;
            this.Selectable = false;

            thumbnail.Name = "ThumbnailPanel";
            thumbnail.PanelMode = ImagePanelItem.ImagePanelMode.Tile;
            thumbnail.SnapToGrid = false;
            thumbnail.Visible = false;
            thumbnail.Selectable = false;
        }

        public ImagePanelItem Thumbnail
        {
            get
            {
                return thumbnail;
            }
            set
            {
                thumbnail = value;
            }
        }

        /// <summary>
        /// Because base is not called, the base focus handling and the GotFocus event do not run.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            // Nothing is done on GotFocus.
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
