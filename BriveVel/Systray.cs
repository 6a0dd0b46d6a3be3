/*
 * Shows the logo in the notification area, with "MA Keyboard" as its tooltip, as soon as it is
 * constructed. Each click on the icon is handed to UIControl.showHideMain, which decides whether
 * the keyboard is shown or hidden.
 */
using System;

namespace BriveVel
{
    /// <summary>
    /// The notification area icon: a click shows or hides the keyboard.
    /// </summary>
    public class Systray
    {
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private UIControl uicontrol;

        public Systray(UIControl uicontrol)
        {
            this.uicontrol = uicontrol;
            notifyIcon = new System.Windows.Forms.NotifyIcon();
            notifyIcon.Icon = Properties.Resources.logo;
            notifyIcon.Text = "MA Keyboard";
            notifyIcon.Visible = true;
            notifyIcon.Click += new EventHandler(notifyIcon_Click);
        }

        private void notifyIcon_Click(object sender, EventArgs e)
        {
            uicontrol.showHideMain();
        }
    }
}
