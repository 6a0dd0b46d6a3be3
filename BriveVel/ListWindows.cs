using System;
using System.Runtime.InteropServices; // necessary for dllimport
using System.Collections;
using System.Diagnostics;

namespace BriveVel
{
    public class ListWindows
    {



        //declare win32 api

        public delegate bool CallBackPtr(IntPtr hwnd, int lParam);

        [DllImport("user32.dll")]
        private static extern int EnumWindows(CallBackPtr callPtr, int lPar);



        // declare list of HWND
        private ArrayList hwnds;


        IntPtr hwndFirst;
        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();
        IntPtr hwndForeground;




        bool canBeSet = true;

        public ArrayList listHWND()
        {
            hwnds = new ArrayList();
            CallBackPtr cbp = new CallBackPtr(_getwindow);
            EnumWindows(cbp, 0);

            foreach (IntPtr k in hwnds)
            {
                if (ActiveWindow.IsWindowVisible(k))
                {
                    Debug.WriteLine("Title => " + ActiveWindow.getWindowTitle(k));
                }
            }
            return (hwnds);

        }



        public IntPtr getCurrent()
        {

            canBeSet = false;



            hwndForeground = GetForegroundWindow();
            hwndFirst = hwndForeground;
            CallBackPtr cbp = new CallBackPtr(_getFirst);
            EnumWindows(cbp, 0);



            return (hwndFirst);
        }


        // this function enumerates the windows
        // and keeps the first visible titled window after the foreground one
        // function MUST be inside a class (doesn't work otherwise, because of CallBackPtr thingy)
        private bool _getFirst(IntPtr hwnd, int lParam)
        {
            if (hwndForeground == hwnd)
            {
                canBeSet = true;
                return (true);
            }
            else
            {
                if (ActiveWindow.IsWindowVisible(hwnd))
                {
                    Debug.WriteLine("Title => " + ActiveWindow.getWindowTitle(hwnd));

                    if (
                        ActiveWindow.getWindowTitle(hwnd).CompareTo("") != 0 &&
                    ActiveWindow.getWindowTitle(hwnd).CompareTo("Démarrer") != 0 &&
                    !ActiveWindow.getWindowTitle(hwnd).Contains("MA Keyboard") &&
                    ActiveWindow.getWindowTitle(hwnd).CompareTo("Start") != 0)
                    {
                        if (canBeSet)
                        {
                            hwndFirst = hwnd;
                            return false;
                        }
                        else
                            return true;


                    }
                }

            }
            return true;
        }



        // this function enumerates the windows
        // add each window to the list
        // function MUST be inside a class (doesn't work otherwise, because of CallBackPtr thingy)
        private bool _getwindow(IntPtr hwnd, int lParam)
        {
            this.hwnds.Add(hwnd);
            return true;
        }




    }


}
