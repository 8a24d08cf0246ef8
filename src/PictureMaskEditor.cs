/*
 * Lets the user paint a mask over an image shown in a PictureBox. Dragging with the left button
 * stamps a brush image into a transparent bitmap the size of the image, dragging with the right
 * button erases circles from it, and a double-click clears it. The constructor hooks the mouse,
 * paint and double-click events, and flags set on MouseDown and cleared on MouseUp decide what
 * each MouseMove does. The mask exists only after SetImage runs, which the CurrentImage setter
 * calls. Paint draws the mask over the picture, and every mouse move ends with a repaint.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace MaskEditor {
    public class PictureMaskEditor {
        private bool mouseLeftDown = false;
        private Image currentImage = null;
        private Image currentMask = null;
        private PictureBox pictureBox = null;
        private Graphics boxCanvas = null;
        int selectedBrushIndex = 0;
        Graphics maskCanvas = null;
        bool mouseRightDown = false;

        public Image CurrentImage {
            get { return currentImage; }
            set {
                pictureBox.Image = value;
                SetImage();
            }
        }

        /// <summary>
        /// Inverts red, green and blue in place and keeps alpha, one pixel at a time; for example
        /// (A 255, R 10, G 200, B 0) becomes (255, 245, 55, 255).
        /// </summary>
        public void ApplyInvert(Bitmap bitmapImage) {
            byte alpha, red, green, blue;
            Color pixelColor;
            for (int y = 0; y < bitmapImage.Height; y++) {
                for (int x = 0; x < bitmapImage.Width; x++) {
                    pixelColor = bitmapImage.GetPixel(x, y);
                    alpha = pixelColor.A;
                    red = (byte)(255 - pixelColor.R);
                    green = (byte)(255 - pixelColor.G);
                    blue = (byte)(255 - pixelColor.B);
                    bitmapImage.SetPixel(x, y, Color.FromArgb(alpha, red, green, blue));
                }
            }
        }

        List<Image> brushes = new List<Image>();
        List<Image> clearBrushes = new List<Image>();
        /// <summary>
        /// Each list gets one entry, so index 0 is the only valid brush index, and the clear list
        /// is indexed in step with the paint list.
        /// </summary>
        public PictureMaskEditor(PictureBox pictureBox) {
            brushes.Add(global::MaskEditor.Properties.Resources.brush64);
            clearBrushes.Add(global::MaskEditor.Properties.Resources.cbrush64);
            selectedBrushIndex = 0;
            this.pictureBox = pictureBox;
            // This Graphics draws straight onto the control surface, so anything drawn with it is
            // not kept and is overwritten by the next repaint.
            boxCanvas = pictureBox.CreateGraphics();
            boxCanvas.SmoothingMode = SmoothingMode.HighQuality;

            pictureBox.MouseDown += pictureBox_MouseDown;
            pictureBox.MouseMove += pictureBox_MouseMove;
            pictureBox.MouseUp += pictureBox_MouseUp;
            pictureBox.Paint += pictureBox_Paint;
            pictureBox.DoubleClick += pictureBox_DoubleClick;

        }

        void pictureBox_DoubleClick(object sender, EventArgs e) {
            if (maskCanvas != null)
            {
                // Clearing to zero alpha makes the whole mask transparent, so only the image
                // shows.
                maskCanvas.Clear(Color.FromArgb(0, 0, 0, 0));
            }
        }

        /// <summary>
        /// Reads the image from the picture box, where CurrentImage puts it, and every call
        /// replaces the mask with a new, fully transparent one, discarding earlier painting.
        /// </summary>
        public void SetImage() {
            currentImage = pictureBox.Image;
            // The Graphics is disposed before the bitmap it draws on.
            maskCanvas?.Dispose();
            currentMask?.Dispose();
            if (currentImage != null) {
                // The new bitmap has an alpha channel and starts fully transparent.
                currentMask = new Bitmap(currentImage.Width, currentImage.Height, PixelFormat.Format32bppPArgb);
                maskCanvas = Graphics.FromImage(currentMask);
            } else {
                currentMask = null;
                maskCanvas = null;
            }
        }

        void pictureBox_Paint(object sender, PaintEventArgs e) {
            if (currentMask != null) {
                // The mask is drawn at the control origin, the same coordinates the mouse handlers
                // use for painting.
                e.Graphics.DrawImage(currentMask, 0, 0);
            }
        }

        void pictureBox_MouseUp(object sender, MouseEventArgs e) {
            // Releasing either button stops both painting and erasing.
            mouseLeftDown = false;
            mouseRightDown = false;
        }

        void pictureBox_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                mouseLeftDown = true;
            } else if (e.Button == MouseButtons.Right) {
                mouseRightDown = true;
            }
        }

        void pictureBox_MouseMove(object sender, MouseEventArgs e) {
            Image brush;
            if (mouseLeftDown) {
                brush = brushes[selectedBrushIndex];
                // Subtracting half the brush size centres the stamp on the cursor; a brush 64 wide
                // at x 100 is drawn from x 68.
                boxCanvas.DrawImage(brush, e.X - brush.Width / 2, e.Y - brush.Height / 2);
                if (maskCanvas != null) {
                    // SourceOver blends the brush onto the mask, so strokes build up.
                    maskCanvas.CompositingMode = CompositingMode.SourceOver;
                    maskCanvas.DrawImage(brush, e.X - brush.Width / 2, e.Y - brush.Height / 2);
                }
            } else if (mouseRightDown) {
                Image clearBrush = clearBrushes[selectedBrushIndex];
                if (maskCanvas != null) {
                    // SourceCopy replaces pixels instead of blending them, so filling with a
                    // transparent colour erases, where a blended transparent fill would change
                    // nothing.
                    maskCanvas.CompositingMode = CompositingMode.SourceCopy;
                    using (Brush transBrush = new SolidBrush(Color.Transparent)) {
                        // Erases an 18-pixel circle around the cursor; at (50, 50) it covers 41 to
                        // 59 on each axis.
                        maskCanvas.FillEllipse(transBrush, new Rectangle(e.X-9, e.Y-9, 18, 18));
                    }
                }
            }

            // Repaints on every move, even with no button held, so Paint redraws the mask.
            pictureBox.Refresh();
        }
    }
}
