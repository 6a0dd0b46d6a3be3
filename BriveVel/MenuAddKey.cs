/*
 * A context-menu item that holds a key-type number and a callback. Clicking it passes that number
 * to the callback, and its look comes from the application resource myMenuItemEdit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace BriveVel
{
    public class MenuAddKey:MenuItem
    {
        private int keytype;
        private Action<int> action;
        public MenuAddKey(int keytype,Action<int> action):base()
        {
            this.keytype=keytype;
            this.action=action;
            this.Click += new RoutedEventHandler(Replace);
            this.Style=(Style)Application.Current.FindResource("myMenuItemEdit");
        }
        public void Replace(Object sender,RoutedEventArgs e)
        {
            action(keytype);
        }
    }
}
