// Stand-in for the Small Basic runtime's GraphicsWindow: the program's one window, on Windows Forms.
namespace Microsoft.SmallBasic.Library
{
    public static class GraphicsWindow
    {
        internal static System.Windows.Forms.Form Form;

        public static Primitive Title
        {
            set { Form.Text = value; }
        }

        public static Primitive Width
        {
            set { Form.ClientSize = new System.Drawing.Size(value, Form.ClientSize.Height); }
        }

        public static Primitive Height
        {
            set { Form.ClientSize = new System.Drawing.Size(Form.ClientSize.Width, value); }
        }

        public static Primitive BackgroundColor
        {
            set { Form.BackColor = System.Drawing.Color.FromName(value); }
        }

        // Text on the window takes the brush colour.
        public static Primitive BrushColor
        {
            set { Form.ForeColor = System.Drawing.Color.FromName(value); }
        }

        public static void Show()
        {
            Form.Show();
        }

        // The file is read through a stream, kept open as the image needs, so that MONO_IOMAP maps a
        // backslash in its path.
        public static void DrawResizedImage(Primitive path, Primitive x, Primitive y, Primitive width, Primitive height)
        {
            System.Windows.Forms.PictureBox picture = new System.Windows.Forms.PictureBox();
            picture.Bounds = new System.Drawing.Rectangle(x, y, width, height);
            picture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            picture.Image = System.Drawing.Image.FromStream(System.IO.File.OpenRead(path));
            Form.Controls.Add(picture);
        }
    }
}
