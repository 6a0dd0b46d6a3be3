/*
 * Prepares a setup run by moving the current directory to the executable's folder, then acts on
 * the command line. An optional leading --trace flag is stripped first, and only the next argument
 * chooses the command: --install, --uninstall, or --kill followed by a process name. Install and
 * uninstall record a registration state through UIControl and then start regsvr32 silently on
 * AutoItX3.dll. With --trace, the program waits for Enter before exiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BriveVel;
using System.Diagnostics;

namespace MAsetup
{
    class Program
    {
        static void changeCurrentDir()
        {
            //カレントディレクトリを実行ファイルのあるディレクトリに変更する。
            //これしないと、C:\WINDOWS\system32をカレントディレクトリとして起動した場合、
            //C:\WINDOWS\system32\d3d9.dllを探しにいってしまう。
            String[] real_args = System.Environment.GetCommandLineArgs();
            String programName = real_args[0];
            String currentDir = ".";
            // Without a backslash the directory stays ".", so launching as "MAsetup.exe" keeps the
            // inherited directory, while "C:\tools\MAsetup.exe" gives "C:\tools".
            if( real_args[0].Contains('\\') ) {
                currentDir = programName.Substring( 0, programName.LastIndexOf('\\') );
            }
            System.Console.WriteLine( "programName=" + programName );
            System.Console.WriteLine( "CurrentDirectory=" + currentDir );
            // regsvr32 inherits this directory, so the relative "AutoItX3.dll" argument resolves
            // against the executable's folder.
            System.Environment.CurrentDirectory = currentDir;
        }

        static void killProcess( String processName )
        {
            try {
                // Matches by name without the ".exe" extension; no matches give an empty array and
                // nothing is killed.
                Process[] ps = Process.GetProcessesByName( processName );
                // A failing Kill is reported and the loop goes on to the rest of the matching
                // processes.
                foreach (var p in ps)
                {
                    try { p.Kill(); }
                    catch (Exception e) { Console.WriteLine("Error Kill " + e.Message); }
                }
            }
            catch (Exception e) {
                Console.WriteLine("Error Kill " + e.Message);
            }
        }

        static void startProc(String s, String arguments )
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(s);
                Console.WriteLine("s=" + s);
                psi.RedirectStandardOutput = true;
                psi.Arguments = arguments;
                psi.UseShellExecute = false;
                // Start does not wait, so Main can finish before regsvr32 does.
                Process.Start(psi);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error DLL " + e.Message);
            }
        }

        static void Main(string[] args)
        {
            changeCurrentDir();
            bool bTrace = false;

            List<String> lstArgs = args.ToList();
            foreach (var v in lstArgs) { Console.WriteLine(v); }

            //コマンドラインオプション
            if (lstArgs.Count > 0 && lstArgs.ElementAt(0).CompareTo("--trace") == 0)
            {
                bTrace = true;
                // Removing the flag moves the command to index 0, so --trace is recognised only in
                // first position.
                lstArgs.RemoveAt(0);
            }
            {
                if( lstArgs.Count > 0 && lstArgs.ElementAt(0).CompareTo("--install") == 0)
                {
                    UIControl ui = new UIControl();
                    ui.setRegistration("installed");

                    startProc("\"" + Environment.SystemDirectory + "\\regsvr32.exe\"", "/s AutoItX3.dll");
                }
                else if (lstArgs.Count > 0 && lstArgs.ElementAt(0).CompareTo("--uninstall") == 0)
                {
                    UIControl ui = new UIControl();
                    ui.setRegistration("uninstalled");

                    startProc("\"" + Environment.SystemDirectory + "\\regsvr32.exe\"", "/s /u AutoItX3.dll");
                }
                else if (lstArgs.Count > 1 && lstArgs.ElementAt(0).CompareTo("--kill") == 0)
                {
                    killProcess(lstArgs.ElementAt(1));
                }
                if (bTrace)
                {
                    // Keeps the console window open so the printed output can be read.
                    Console.ReadLine();
                }
            }
        }
    }
}
