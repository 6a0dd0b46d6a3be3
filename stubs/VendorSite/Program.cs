// Stand-in for the vendor's web site, which can't be had here: its licence server refuses every
// code (<item>deny</item> to action=chklic), and every other request (the update check, the
// setup's installed and uninstalled notices) gets <version>V</version>, V being the published
// version it was started with. Usage: VendorSite.exe PORT VERSION, bound to 127.0.0.1.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace VendorSite
{
    public class Program
    {
        static void Main(string[] args)
        {
            Start(Convert.ToInt32(args[0]), args[1]);
            Console.WriteLine("Vendor site stand-in on http://127.0.0.1:" + args[0] + "/, version " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on 127.0.0.1:port and answers on a background thread until the listener stops.
        /// </summary>
        public static HttpListener Start(int port, string version)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(() => serve(listener, version));
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        private static void serve(HttpListener listener, string version)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string answer = "<version>" + version + "</version>";
                if (context.Request.QueryString["action"] == "chklic")
                {
                    answer = "<item>deny</item>";
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/xml";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
