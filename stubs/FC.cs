// Stand-in for the FC extension: Windows Forms controls on the stand-in GraphicsWindow, each known
// by the name that its Add call returns, and a Yes/No dialog.
namespace FC
{
    public static class FCControls
    {
        private static readonly System.Collections.Generic.Dictionary<string, System.Windows.Forms.Control> Controls =
            new System.Collections.Generic.Dictionary<string, System.Windows.Forms.Control>();

        public static string AddLabel(int width, int height, string text)
        {
            return Add(new System.Windows.Forms.Label(), width, height, text);
        }

        public static string AddButton(int width, int height, string caption)
        {
            return Add(new System.Windows.Forms.Button(), width, height, caption);
        }

        public static string AddCheckBox(string text)
        {
            System.Windows.Forms.CheckBox box = new System.Windows.Forms.CheckBox();
            string name = Add(box, 0, 0, text);
            box.AutoSize = true;
            return name;
        }

        public static void Move(string control, int x, int y)
        {
            Controls[control].Location = new System.Drawing.Point(x, y);
        }

        // Binds the subroutine of that name in the calling class, ignoring case as the language does.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void RegisterMouseDownEvent(string control, string name)
        {
            System.Reflection.MethodInfo subroutine = new System.Diagnostics.StackFrame(1).GetMethod().DeclaringType.GetMethod(name,
                System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.IgnoreCase);
            Controls[control].MouseDown += (sender, e) => subroutine.Invoke(null, null);
        }

        public static void SetChecked(string control, string value)
        {
            ((System.Windows.Forms.CheckBox)Controls[control]).Checked = Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(value);
        }

        public static Microsoft.SmallBasic.Library.Primitive GetChecked(string control)
        {
            return ((System.Windows.Forms.CheckBox)Controls[control]).Checked.ToString();
        }

        public static void SetText(string control, string text)
        {
            Controls[control].Text = text;
        }

        private static string Add(System.Windows.Forms.Control control, int width, int height, string text)
        {
            string name = control.GetType().Name + (Controls.Count + 1);
            control.Size = new System.Drawing.Size(width, height);
            control.Text = text;
            Controls[name] = control;
            Microsoft.SmallBasic.Library.GraphicsWindow.Form.Controls.Add(control);
            return name;
        }
    }

    public static class FCDialogs
    {
        // Gives "Yes" or "No"; closing the dialog without choosing gives neither.
        public static Microsoft.SmallBasic.Library.Primitive AskForYesNo(string question)
        {
            System.Windows.Forms.Form window = Microsoft.SmallBasic.Library.GraphicsWindow.Form;
            return System.Windows.Forms.MessageBox.Show(window, question, window.Text, System.Windows.Forms.MessageBoxButtons.YesNo).ToString();
        }
    }
}
