/*
 * Wraps the AutoItX3 COM object to send keys and to activate or wait for windows. Each constructor
 * call replaces the one static instance that the static window methods use, so an AutoIt must be
 * created before those methods are called.
 */
using System;

namespace BriveVel
{
    public class AutoIt : Sender
    {

        static AutoItX3Lib.AutoItX3 au3;

        public AutoIt()
        {
            au3 = new AutoItX3Lib.AutoItX3();
        }

        public void send(String keys, Boolean flag)
        {
            // Convert.ToInt32 turns the flag into 1 or 0 for AutoIt's flag argument.
            au3.Send(keys, Convert.ToInt32(flag));
        }

        public static void WinActivate(String title, String text)
        {
            au3.WinActivate(title, text);

        }
        public static int WinWait(String title, String text, int timeoutSecondes)
        {
            return au3.WinWait(title, text, timeoutSecondes);

        }

        [System.Runtime.InteropServices.DllImport("AutoItX3.dll", EntryPoint = "AU3_Send")]
        static extern void AU3_Send(string keys, bool flag);

    }
}
