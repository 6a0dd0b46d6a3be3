using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BriveVel
{
    /// <summary>
    /// Activates a window by its title, then sends keys to it through a Sender.
    /// </summary>
    public class ActiveWindow
    {
        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(IntPtr hwnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        public static extern bool OpenIcon(IntPtr hwnd);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hwnd, int cmdShow);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hwnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll")]
        private static extern int GetWindowTextLength(IntPtr hwnd);

        private Sender sender;

        public ActiveWindow(Sender sender)
        {
            this.sender = sender;
        }

        /// <summary>
        /// The window title, or "" when it has none.
        /// </summary>
        public static string getWindowTitle(IntPtr hwnd)
        {
            StringBuilder title = new StringBuilder(GetWindowTextLength(hwnd) + 1);
            GetWindowText(hwnd, title, title.Capacity);
            return title.ToString();
        }

        /// <summary>
        /// A command carries AutoIt's {...} notation, so it is sent with the raw flag off.
        /// </summary>
        public void sendKeys(IntPtr hwnd, int timeoutSeconds, string keys, bool iscommand)
        {
            string title = getWindowTitle(hwnd);
            AutoIt.WinActivate(title, "");
            AutoIt.WinWait(title, "", timeoutSeconds);
            sender.send(keys, !iscommand);
        }
    }
}
