using System;
using System.Drawing;

namespace IxroRo
{
    public class NineGridHelper
    {
        /// <summary>
        /// Stretches a 3x3 cell image to newSize. Corners keep their source size, edges stretch
        /// along their length, and the centre stretches both ways. Returns null for null input or
        /// on any failure.
        /// </summary>
        public static Image TransformNineGridImage(Image nineGridImage, Size newSize)
        {
            Image resultImage;
            if (nineGridImage ==null )
            {
                resultImage = null;
                return resultImage;
            }

            try
            {
                resultImage = new Bitmap(newSize.Width, newSize.Height);
                Graphics g = Graphics.FromImage(resultImage);

                // Initialize the work variables.
                SizeF newSizeF = new SizeF(newSize.Width, newSize.Height);
                // Cells are equal thirds of the source. Example: a 30x30 source has 10x10 cells.
                // For a 100x50 target, the top edge fills x 10..90 at 10 px high and the centre is
                // 80x30.
                SizeF sourceCellSize = new SizeF(nineGridImage.PhysicalDimension.Width / 3, nineGridImage.PhysicalDimension.Height / 3);

                // Draw the image in the rectangle specified by source X and Y value and width and height
                g.DrawImage(nineGridImage,
                        new RectangleF(new PointF(0, 0), new SizeF(sourceCellSize.Width, sourceCellSize.Height)),
                        new RectangleF(new PointF(0, 0), new SizeF(sourceCellSize.Width, sourceCellSize.Height)),
                        GraphicsUnit.Pixel);
                // Draw the image in the rectangle specified by source X and Y value and width and height
                g.DrawImage(nineGridImage,
                        new RectangleF(new PointF(sourceCellSize.Width, 0), new SizeF(newSizeF.Width - sourceCellSize.Width * 2, sourceCellSize.Height)),
                        new RectangleF(new PointF(sourceCellSize.Width, 0), new SizeF(sourceCellSize.Width, sourceCellSize.Height)),
                        GraphicsUnit.Pixel);
                // Draw the image in the rectangle specified by source X and Y value and width and height
                g.DrawImage(nineGridImage,
                        new RectangleF(new PointF(newSizeF.Width - sourceCellSize.Width, 0), new SizeF(sourceCellSize.Width, sourceCellSize.Height)),
                        new RectangleF(new PointF(sourceCellSize.Width * 2, 0), new SizeF(sourceCellSize.Width, sourceCellSize.Height)),
                        GraphicsUnit.Pixel);
                // Draw the image in the rectangle specified by source X and Y value and width and height
                g.DrawImage(nineGridImage,
                        new RectangleF(new PointF(0, sourceCellSize.Height), new SizeF(sourceCellSize.Width, newSizeF.Height - sourceCellSize.Height * 2)),
                        new RectangleF(new PointF(0, sourceCellSize.Height), new SizeF(sourceCellSize.Width, sourceCellSize.Height)),
                        GraphicsUnit.Pixel);
                // Draw the image in the rectangle specified by source X and Y value and width and height
                g.DrawImage(nineGridImage,
                        new RectangleF(new PointF(sourceCellSize.Width, sourceCellSize.Height), new SizeF(newSizeF.Width - sourceCellSize.Width * 2, newSizeF.Height - sourceCellSize.Height * 2)),
                        new RectangleF(new PointF(sourceCellSize.Width, sourceCellSize.Height), new SizeF(sourceCellSize.Width, sourceCellSize.Height)),
                        GraphicsUnit.Pixel);
                // Draw the image in the rectangle specified by source X and Y value and width and height
                g.DrawImage(nineGridImage,
                        new RectangleF(new PointF(newSizeF.Width - sourceCellSize.Width, sourceCellSize.Height), new SizeF(sourceCellSize.Width, newSizeF.Height - sourceCellSize.Height * 2)),
                        new RectangleF(new PointF(sourceCellSize.Width * 2, sourceCellSize.Height), new SizeF(sourceCellSize.Width, sourceCellSize.Height)),
                        GraphicsUnit.Pixel);
                // Draw the image in the rectangle specified by source X and Y value and width and height
                g.DrawImage(nineGridImage,
                        new RectangleF(new PointF(0, newSizeF.Height - sourceCellSize.Height), new SizeF(sourceCellSize.Width, sourceCellSize.Height)),
                        new RectangleF(new PointF(0, sourceCellSize.Height * 2), new SizeF(sourceCellSize.Width, sourceCellSize.Height)),
                        GraphicsUnit.Pixel);
                // Draw the image in the rectangle specified by source X and Y value and width and height
                g.DrawImage(nineGridImage,
                        new RectangleF(new PointF(sourceCellSize.Width, newSizeF.Height - sourceCellSize.Height), new SizeF(newSizeF.Width - sourceCellSize.Width * 2, sourceCellSize.Height)),
                        new RectangleF(new PointF(sourceCellSize.Width, sourceCellSize.Height * 2), new SizeF(sourceCellSize.Width, sourceCellSize.Height)),
                        GraphicsUnit.Pixel);
                // Draw the image in the rectangle specified by source X and Y value and width and height
                g.DrawImage(nineGridImage,
                        new RectangleF(new PointF(newSizeF.Width - sourceCellSize.Width, newSizeF.Height - sourceCellSize.Height), new SizeF(sourceCellSize.Width, sourceCellSize.Height)),
                        new RectangleF(new PointF(sourceCellSize.Width * 2, sourceCellSize.Height * 2), new SizeF(sourceCellSize.Width, sourceCellSize.Height)),
                        GraphicsUnit.Pixel);

                return resultImage;
              }
            catch (Exception e)
            {
                // A zero or negative size makes the Bitmap constructor throw. That failure, like
                // any other, is logged and ends in null.
                Helper.LogError(e);
                return null;
            }
        }
    }
}
