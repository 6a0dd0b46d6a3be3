/*
 * License dialog: ManageLicense fills it and checks codes, and closing it notifies UIControl
 * through Edit_Closed.
 */
using System.Windows;
using System.Windows.Controls;

namespace BriveVel
{
  public partial class WindowLic : Window
  {
    private ManageLicense manageLicense;
    UIControl uicontrol;

    public WindowLic(UIControl uicontrol)
    {
      InitializeComponent();

      this.uicontrol=uicontrol;

      // Created after InitializeComponent because ManageLicense reads this window's controls
      // straight away.
      manageLicense = new ManageLicense(this);

      Title=Properties.Resources.license_title;
    }

    private void Check_License(object sender, RoutedEventArgs e)
    {
      manageLicense.checkLicense(codeLic.Text);
    }

    private void Window_Closed(object sender, System.EventArgs e)
    {
      uicontrol.Edit_Closed();
    }

  }
}
