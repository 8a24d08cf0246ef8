using System;
using System.Drawing;
using System.Windows.Forms;
using MaskEditor;

namespace MaskEditorExample {
    static class Program {
        // Shows the picture file named on the command line with a mask editor over it.
        [STAThread]
        static void Main(string[] args) {
            Image picture = Image.FromFile(args[0]);
            Form form = new Form { Text = "MaskEditor", ClientSize = picture.Size };
            PictureBox pictureBox = new PictureBox { Dock = DockStyle.Fill };
            form.Controls.Add(pictureBox);
            PictureMaskEditor editor = new PictureMaskEditor(pictureBox);
            editor.CurrentImage = picture;
            Application.Run(form);
        }
    }
}
