/*
 * A control that paints either an error image, centred at its own size, or a picture scaled to fit
 * the display area with its aspect ratio kept. Each property setter invalidates the control, so
 * any change is repainted through OnPaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
	/// <summary>
	/// Shows an image scaled to fit, or an error image when loading failed.
	/// </summary>
	public class ThumbnailImage : UserControl
	{
		public ThumbnailImage()
		{
			// Adds rendering styles for smoothness
			this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
		}

		#region Public Properties

		public Image Image
		{
			get { return m_thumbnailImage; }
			set
			{
				m_thumbnailImage = value;
				this.Invalidate();
			}
		}

		public Image ErrorImage
		{
			get { return m_errorImage; }
			set
			{
				m_errorImage = value;
				this.Invalidate();
			}
		}

		public bool LoadError
		{
			get { return m_loadError; }
			set
			{
				m_loadError = value;
				this.Invalidate();
			}
		}

		public bool Shadows
		{
			get { return m_shadows; }
			set
			{
				m_shadows = value;
				this.Invalidate();
			}
		}

		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle drawRect = this.DisplayRectangle;
			using (Brush backBrush = new SolidBrush(this.BackColor))
			{
				e.Graphics.FillRectangle(backBrush, this.DisplayRectangle);
			}

			if (LoadError)
			{
				// Center the error image without scaling it
				if (ErrorImage != null)
				{
					// An error image larger than the area gets a negative offset, so it stays
					// centred and its edges are cut off.
					int offsetX = (drawRect.Width - ErrorImage.Width) / 2;
					int offsetY = (drawRect.Height - ErrorImage.Height) / 2;
					drawRect = new Rectangle(drawRect.X + offsetX, drawRect.Y + offsetY, ErrorImage.Width, ErrorImage.Height);
					e.Graphics.DrawImage(ErrorImage, drawRect);
				}
			}
			else if (Image != null)
			{
				// Scale the image to fit while keeping its aspect ratio
				int left = drawRect.X;
				int top = drawRect.Y;
				int width;
				int height;
				// A picture wider than the area fills the width and is centred vertically: 400x100
				// in 200x100 becomes 200x50 at top offset 25. Otherwise it fills the height:
				// 100x100 in 200x100 becomes 100x100 at left offset 50.
				if ((float)Image.Width / (float)Image.Height > (float)drawRect.Width / (float)drawRect.Height)
				{
					width = drawRect.Width;
					height = Convert.ToInt32((float)Image.Height / (float)Image.Width * drawRect.Width);
					top += (drawRect.Height - height) / 2;
				}
				else
				{
					width = Convert.ToInt32((float)Image.Width / (float)Image.Height * drawRect.Height);
					height = drawRect.Height;
					left += (drawRect.Width - width) / 2;
				}
				drawRect = new Rectangle(left, top, width, height);
				if (Shadows)
				{
					// Leaves room for the shadow by moving the image 4 pixels right and down and
					// shrinking it by 9 in each direction. The rectangle returned by
					// DrawRoundShadedRect is then used to draw the image.
					drawRect = new Rectangle(left + 4, top + 4, width - 9, height - 9);
					drawRect = GraphicsHelper.DrawRoundShadedRect(e.Graphics, drawRect, 3);
				}
				e.Graphics.DrawImage(Image, drawRect);
			}
		}

		#region Private Data Members

		private Image m_thumbnailImage;
		private Image m_errorImage;
		private bool m_loadError;
		private bool m_shadows;

		#endregion
	}
}
