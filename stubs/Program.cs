// Stand-ins for the Small Basic runtime's Program, Math, TextWindow and SmallBasicApplication.
namespace Microsoft.SmallBasic.Library
{
    public static class Program
    {
        public static Primitive Directory
        {
            get { return System.AppDomain.CurrentDomain.BaseDirectory; }
        }

        // Closing the window ends the event loop, so _Main returns.
        public static void End()
        {
            GraphicsWindow.Form.Close();
        }
    }

    public static class Math
    {
        private static readonly System.Random Random = new System.Random();

        public static Primitive GetRandomNumber(Primitive max)
        {
            return Random.Next(1, max + 1);
        }
    }

    public static class TextWindow
    {
        // This stand-in never shows the text window, so there is nothing to wait for.
        public static void PauseIfVisible()
        {
        }
    }
}

namespace Microsoft.SmallBasic.Library.Internal
{
    public static class SmallBasicApplication
    {
        public static void BeginProgram()
        {
            Microsoft.SmallBasic.Library.GraphicsWindow.Form = new System.Windows.Forms.Form();
        }

        // After set-up the program runs only through its events, until its window is closed.
        public static void EndProgram()
        {
            System.Windows.Forms.Application.Run(Microsoft.SmallBasic.Library.GraphicsWindow.Form);
        }
    }
}
