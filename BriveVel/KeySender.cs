/*
 * Defines a key-sending contract and a Win32 implementation that targets the window tracked by
 * ListWindows. Each send call first runs activeLastWindow, which stores that window's handle in
 * hwnd, and then passes the keys to ActiveWindow.sendKeys. sendagain skips that step and reuses
 * the stored handle.
 */
using System;
using System.Runtime.InteropServices;

namespace BriveVel
{
    public abstract class AKeySender
    {
        public abstract void send(String keys);
        public abstract void send(String keys, Boolean iscommand);
        public abstract void sendagain(String keys, Boolean iscommand);
        public abstract Boolean activeLastWindow();
    }


    public class CKeySender : AKeySender
    {

        public const uint WM_SETTEXT = 0x000C;
        public const uint WM_SETHOTKEY = 0x0032;
        public const uint WM_KEYUP = 0x0101;

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        private static extern long SendMessageString(IntPtr hwnd, uint msg, int wParam, String lParam);

        ListWindows lw;
        ActiveWindow aw;

        /// <summary>
        /// Holds IntPtr.Zero until activeLastWindow first runs; sendagain reads it without
        /// refreshing it.
        /// </summary>
        IntPtr hwnd;

        public CKeySender()
        {
            // Creating this AutoIt also sets AutoIt's shared static instance, which ActiveWindow
            // receives.
            AutoIt ai = new AutoIt();
            aw = new ActiveWindow(ai);
            lw = new ListWindows();
        }


        public override void send(string keys, Boolean iscommand)
        {
            activeLastWindow();
            System.Diagnostics.Debug.WriteLine("1 - CKeySender send =>" + keys + " Boolean=" + iscommand);
            sendkey(keys, iscommand);

        }

        public override void sendagain(string keys, Boolean iscommand)
        {
            aw.sendKeys(hwnd, 1, keys, iscommand);
        }

        public override void send(string keys)
        {

            activeLastWindow();
            sendkey(keys, false);
        }


        public override bool activeLastWindow()
        {
            // The result only reports whether the foreground window differs from the tracked one.
            // hwnd is set to the tracked window in both cases, and the send methods in this class
            // ignore the result.
            IntPtr w = ActiveWindow.GetForegroundWindow();
            IntPtr wprevious = lw.getCurrent();
            hwnd = wprevious;
            System.Diagnostics.Debug.WriteLine("   window =>" +
                                                ActiveWindow.getWindowTitle(wprevious));
            // GetForegroundWindow
            if (w == wprevious)
            {
                System.Diagnostics.Debug.WriteLine("       NO CHANGE with previous window   FALSE");
                return false;
            }
            else
            {
                System.Diagnostics.Debug.WriteLine("   TRUE previous window =>" + ActiveWindow.getWindowTitle(w));
                return true;
            }
        }

        private void sendkey(string keys, Boolean iscommand)
        {
            System.Diagnostics.Debug.WriteLine("send =>" + keys);
            aw.sendKeys(hwnd, 1, keys, iscommand);
        }
    }
}
