/*
 * Runs the license dialog for WindowLic. The constructor sets up a License with a 200-day demo and
 * 10 days before reinstall, then fills the dialog's rich text box according to the license status.
 * Statuses 1 to 3 show an explanation or end-of-life text with the remaining days and a clickable
 * link; status 4 shows the validated text and hides the code entry. checkLicense tries the typed
 * code and reports the result in a separate WindowBox.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Microsoft.Windows.Controls;
using System.Windows.Documents;

namespace BriveVel
{
  public class ManageLicense
  {
    License license;
    WindowLic w;

    public ManageLicense(WindowLic w)
    {
      this.w=w;

      license = new License("BriveVel","http://licensing.example/brivevel/chklicbrivevel.php?action=chklic");
      license.setNbDaysDemo(200);
      license.setNbDaysBeforeReinstall(10);

      setFields();
    }

    private void setFields()
    {
      w.RichTextBox1.TextFormatter = new HtmlFormatter();

      string message="";

      if(license.status()==1 || license.status()==2 || license.status()==3)
			{
        w.RichTextBox1.MouseLeftButtonDown+=
               new System.Windows.Input.MouseButtonEventHandler(HandleLinkClick);

				// Negative remaining days are shown as 0, so -5 becomes 0. Status 1 picks the
				// explanation text and statuses 2 or 3 the end-of-life text; %3 takes the days, %1
				// the application name and %2 the site address.
				int nbDaysLicense=license.getnbDaysAllowed();
				if(nbDaysLicense<0){
					nbDaysLicense=0;
        }
				if(license.status()==1){
					message=Properties.Resources.license_message_explain;
        }
				else{
					message=Properties.Resources.license_message_endoflive;
        }
				message=message.Replace("%3", nbDaysLicense.ToString());
        message=message.Replace("%1", Properties.Resources.app);
        message=message.Replace("%2", "http://licensing.example");
        
        w.Height=160;
        w.codeLic.Focus();
			}
			else if(license.status()==4)
			{
        message=Properties.Resources.license_validated;
				message=message.Replace("%1", Properties.Resources.app);

        w.wpEnterLic.Visibility=Visibility.Hidden;
        w.wpEnterLic.Height=0;
        w.Height=70;
        w.Width=200;
			}
      w.RichTextBox1.Text=message;
    }

    public void checkLicense(string code)
    {
      // The local w is a new message window, while this.w stays the license window, which is
      // closed only on result 4. Results 6, 5 and 7 show the network, bad-code and reserved
      // messages, anything else shows a generic error, and the message window is shown in every
      // case.
      WindowBox w = new WindowBox();
      int res=license.tryLicense(code);

      if(res==6)
      {
        w.messageBoxHtml(Properties.Resources.license_message_badnetwork,2);
      }
      else if(res==5)
      {
        w.messageBoxHtml(Properties.Resources.license_message_badcode,2);
      }
      else if(res==7)
      {
        w.messageBoxHtml(Properties.Resources.license_message_reserved,2);
      }
      else if(res==4)
      {
        string message=Properties.Resources.license_message_validation;
        message=message.Replace("%1", Properties.Resources.app);
        w.messageBoxHtml(message, 2);
				this.w.Close();
      }
      else{
        w.messageBoxHtml("Unexpected error",1);
      }
      w.Show();
    }

    void HandleLinkClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      Hyperlink hl = new Hyperlink();

      // The link target depends on whether the current culture is exactly fr-FR. The page opens
      // through the shell's default handler, and marking the event handled stops further handling
      // of the click.
      if(System.Globalization.CultureInfo.CurrentCulture.ToString().CompareTo("fr-FR")==0)
        hl.NavigateUri=new Uri("http://licensing.example/nbrivevel.php?license");
      else
        hl.NavigateUri=new Uri("http://licensing.example/nbrivevel_c.php?license");
      
      string navigateUri = hl.NavigateUri.ToString();
      Debug.WriteLine("Start " + navigateUri);
      Process.Start(new ProcessStartInfo(navigateUri));
      e.Handled = true;
    }
  }
}
