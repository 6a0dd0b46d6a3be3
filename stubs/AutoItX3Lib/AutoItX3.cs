// Stand-in for the AutoItX3 COM automation library (AutoItX3Lib), which sends keystrokes to
// Windows windows and which no package serves. Each call writes itself to the console; WinWait
// answers 0, since no window appears here.
using System;

namespace AutoItX3Lib
{
    public interface IAutoItX3
    {
        void Send(string keys, int flag);
        void WinActivate(string title, string text);
        int WinWait(string title, string text, int timeout);
    }

    public class AutoItX3 : IAutoItX3
    {
        public void Send(string keys, int flag)
        {
            Console.WriteLine("AutoItX3 Send(" + keys + ", " + flag + ")");
        }

        public void WinActivate(string title, string text)
        {
            Console.WriteLine("AutoItX3 WinActivate(" + title + ", " + text + ")");
        }

        public int WinWait(string title, string text, int timeout)
        {
            Console.WriteLine("AutoItX3 WinWait(" + title + ", " + text + ", " + timeout + ")");
            return 0;
        }
    }
}
