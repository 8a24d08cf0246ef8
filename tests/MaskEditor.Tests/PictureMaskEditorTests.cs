/*
 * Drives a PictureMaskEditor attached to a test PictureBox through simulated mouse events and
 * checks what the box shows afterwards. Each check renders the control to a bitmap and reads one
 * pixel, comparing it with white to tell whether the mask covers that spot. The facts cover
 * painting with the left button, erasing with the right, clearing on double-click, swapping
 * pictures, and the pixel inversion in ApplyInvert.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace MaskEditor.Tests {
    public class PictureMaskEditorTests {
        /// <summary>
        /// Subclasses PictureBox only to reach its protected On* handlers, so the editor's
        /// subscribed handlers run without real input.
        /// </summary>
        class Box : PictureBox {
            /// <summary>
            /// Fires a down and then a move at the same point with the button held, so a drag
            /// handler sees the press point itself.
            /// </summary>
            public void Press(MouseButtons button, int x, int y) {
                OnMouseDown(new MouseEventArgs(button, 1, x, y, 0));
                OnMouseMove(new MouseEventArgs(button, 0, x, y, 0));
            }

            public void MoveTo(int x, int y) {
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
            }

            public void Release() {
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }

            public void DoubleClickBox() {
                OnDoubleClick(EventArgs.Empty);
            }

            // What a person sees at a point: the box's Image with the mask drawn over it.
            public int Seen(int x, int y) {
                // DrawToBitmap renders the whole control, so the pixel includes whatever the
                // editor paints over the image.
                using (Bitmap shot = new Bitmap(Width, Height)) {
                    DrawToBitmap(shot, new Rectangle(0, 0, Width, Height));
                    return shot.GetPixel(x, y).ToArgb();
                }
            }
        }

        static readonly int White = Color.White.ToArgb();
        readonly Box box = new Box { Size = new Size(200, 200) };
        readonly PictureMaskEditor editor;

        /// <summary>
        /// xUnit creates a new instance for each fact, so every test starts with its own 200x200
        /// box, editor and white picture.
        /// </summary>
        public PictureMaskEditorTests() {
            editor = new PictureMaskEditor(box);
            Show(WhitePicture(200, 200));
        }

        void Show(Image picture) {
            box.Image = picture;
            editor.CurrentImage = picture;
        }

        static Bitmap WhitePicture(int width, int height) {
            Bitmap picture = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(picture)) {
                g.Clear(Color.White);
            }
            return picture;
        }

        [Fact]
        public void LeftDragPaintsTheBrushCentredOnTheCursor() {
            // Moves with no button held before the press and after the release must leave no mark;
            // 75 lies 25 pixels left of the press, 140 lies 40 right.
            box.MoveTo(170, 170);
            box.Press(MouseButtons.Left, 100, 100);
            box.Release();
            box.MoveTo(170, 30);
            Assert.NotEqual(White, box.Seen(75, 100));
            Assert.Equal(White, box.Seen(140, 100));
            Assert.Equal(White, box.Seen(170, 170));
            Assert.Equal(White, box.Seen(170, 30));
        }

        [Fact]
        public void RightDragErasesACircleRoundTheCursor() {
            box.Press(MouseButtons.Left, 100, 100);
            box.Release();
            // Erasing at the same point must clear the centre and 6 pixels out, yet leave paint 12
            // pixels out.
            box.Press(MouseButtons.Right, 100, 100);
            Assert.Equal(White, box.Seen(100, 100));
            Assert.Equal(White, box.Seen(106, 100));
            Assert.NotEqual(White, box.Seen(112, 100));
        }

        [Fact]
        public void DoubleClickClearsTheMask() {
            box.Press(MouseButtons.Left, 100, 100);
            box.Release();
            box.DoubleClickBox();
            Assert.Equal(White, box.Seen(100, 100));
        }

        [Fact]
        public void NewPictureGetsAFreshMaskOfItsOwnSize() {
            box.Press(MouseButtons.Left, 60, 60);
            box.Release();
            Show(WhitePicture(80, 80));
            Assert.Equal(White, box.Seen(60, 60));
            // Records what the box shows outside the 80x80 picture, so later checks can tell that
            // nothing was drawn there.
            int pastEdge = box.Seen(90, 90);
            box.Press(MouseButtons.Left, 90, 90);
            box.Release();
            Assert.NotEqual(White, box.Seen(75, 75));
            Assert.Equal(pastEdge, box.Seen(90, 90));

            Show(null);
            box.Press(MouseButtons.Left, 60, 60);
            Assert.Equal(pastEdge, box.Seen(60, 60));

            Bitmap picture = WhitePicture(200, 200);
            // Only the editor receives this picture while box.Image stays null, yet the point at
            // 150,150 must still read white.
            editor.CurrentImage = picture;
            Assert.Same(picture, editor.CurrentImage);
            Assert.Equal(White, box.Seen(150, 150));
            box.Press(MouseButtons.Left, 60, 60);
            Assert.NotEqual(White, box.Seen(60, 60));
        }

        [Fact]
        public void ApplyInvertMirrorsEachChannelAndKeepsAlpha() {
            // For x=1 and y=1 the source is alpha 110, red 200, green 10, blue 255; the expected
            // result keeps alpha 110 and gives red 55, green 245, blue 0.
            Bitmap bitmap = new Bitmap(3, 2);
            for (int y = 0; y < 2; y++) {
                for (int x = 0; x < 3; x++) {
                    bitmap.SetPixel(x, y, Color.FromArgb(50 + 60 * x, 200, 10 * y, 255));
                }
            }
            editor.ApplyInvert(bitmap);
            for (int y = 0; y < 2; y++) {
                for (int x = 0; x < 3; x++) {
                    Assert.Equal(Color.FromArgb(50 + 60 * x, 55, 255 - 10 * y, 0), bitmap.GetPixel(x, y));
                }
            }
        }
    }
}
