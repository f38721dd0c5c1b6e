/*
 * A splash panel that draws one frame of a wheel animation from eight resource images on each
 * paint, stretched over DisplayRectangle. Setting Progress stores the value and forces an
 * immediate repaint, so each update advances the wheel by one frame; the progress value itself is
 * not drawn. Exceptions raised while painting the frame or background are caught and discarded, so
 * a failed draw leaves the panel blank rather than throwing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using IxroRo.Properties;

namespace IxroRo.Progress
{
    public class SplashProgressPanel : Panel
    {
        private double progress;
        private Font statusFont = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        /// <summary>
        /// Next frame to draw, cycling from 1 to 8.
        /// </summary>
        private int imageNumber = 1;

        public SplashProgressPanel()
        {
            BorderStyle = BorderStyle.None;
            BackColor = Color.White;
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
        }

        public double Progress
        {
            get
            {
                return this.progress;
            }
            set
            {
                this.progress = value;
                // Refresh repaints synchronously, so each set of Progress shows the next frame at
                // once.
                Refresh();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                Image currentImage = null;
                if (imageNumber == 1)
                {
                    currentImage = Resources.SplashWheel1;
                }
                else if (imageNumber == 2)
                {
                    currentImage = Resources.SplashWheel2;
                }
                else if (imageNumber == 3)
                {
                    currentImage = Resources.SplashWheel3;
                }
                else if (imageNumber == 4)
                {
                    currentImage = Resources.SplashWheel4;
                }
                else if (imageNumber == 5)
                {
                    currentImage = Resources.SplashWheel5;
                }
                else if (imageNumber == 6)
                {
                    currentImage = Resources.SplashWheel6;
                }
                else if (imageNumber == 7)
                {
                    currentImage = Resources.SplashWheel7;
                }
                else if (imageNumber == 8)
                {
                    currentImage = Resources.SplashWheel8;
                }
                // The frame advances on every paint, whatever triggered it; after frame 8 the
                // counter goes to 9 and wraps back to 1.
                imageNumber += 1;
                if (imageNumber == 9)
                {
                    imageNumber = 1;
                }
                e.Graphics.DrawImage(currentImage, DisplayRectangle);
            }
            catch (Exception)
            { }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            try
            {
                // A zero-width clip region has nothing to fill, so it is skipped.
                if (e.ClipRectangle.Width == 0)
                {
                    return;
                }
                // The brush is disposed as soon as the fill completes.
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    e.Graphics.FillRectangle(brush, e.ClipRectangle);
                }
            }
            catch (Exception)
            { }
        }
    }
}
