using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BriveVel
{
    /// <summary>
    /// Interaction logic for WindowBox.xaml
    /// </summary>
    public partial class WindowBox : Window
    {

        public const int WINDOW_BOX_ERROR = 1;
        public const int WINDOW_BOX_WARNING = 2;
        /// <summary>
        /// INFO shares the value 2 with WARNING, so setImage gives both the same icon.
        /// </summary>
        public const int WINDOW_BOX_INFO = 2;
        public const int WINDOW_BOX_COPYRIGHT = 3;

        public WindowBox()
        {
            InitializeComponent();
        }

        internal void messageBox(string title, string message, int typeImage)
        {
            Title = title;
            messageBox(message, typeImage);
        }

        private void HandleLinkClick(object sender, RoutedEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;

            String navigateUri = link.NavigateUri.ToString();
            Debug.WriteLine("Start " + navigateUri);

            // Starting the URI string opens it with the default handler. Marking the event handled
            // stops the click from routing further.
            ProcessStartInfo ps = new ProcessStartInfo(navigateUri);
            Process.Start(ps);
            e.Handled = true;
        }

        internal void messageBoxHtml(string message, int typeImage)
        {
            richTextBox.Visibility = System.Windows.Visibility.Hidden;
            wpCopyright.Visibility = System.Windows.Visibility.Hidden;

            // Hidden controls still reserve layout space, so their heights are also zeroed.
            richTextBox.Height = 0;
            wpCopyright.Height = 0;

            Microsoft.Windows.Controls.RichTextBox rtb = new Microsoft.Windows.Controls.RichTextBox();
            rtb.TextFormatter = new Microsoft.Windows.Controls.HtmlFormatter();
            rtb.Style = (Style)this.FindResource("HtmlTextBlockStyle");
            rtb.Background = System.Windows.Media.Brushes.Transparent;


            rtb.MinHeight = 50;
            rtb.Width = 370;
            this.Width = 460;

            rtb.Text = message;
            setImage(typeImage);
            stackPanelBox.Children.Add(rtb);

            this.Height = 150;

        }


        private void setImage(int typeImage)
        {
            Image image;
            // Error gets cancel.png, the value 2 (warning and info) gets help.png, and any other
            // value gets warning.png.
            if (typeImage == WINDOW_BOX_ERROR)
            {
                image = addImage("cancel.png", 24);

            }
            else if (typeImage == WINDOW_BOX_WARNING)
            {
                image = addImage("help.png", 24);

            }
            else
            {
                image = addImage("warning.png", 24);

            }
            stackPanelBox.Children.Add(image);

        }

        internal void messageBox(string message, int typeImage)
        {
            if (typeImage == WINDOW_BOX_COPYRIGHT)
            {
                Title = message;

                richTextBox.Visibility = System.Windows.Visibility.Visible;
                wpCopyright.Visibility = System.Windows.Visibility.Visible;
                this.Height = 180;
                return;
            }

            // The icon is added before the text, so it comes first in the panel.
            richTextBox.Height = 0;
            wpCopyright.Height = 0;

            TextBlock textBlock = new TextBlock();
            textBlock.Text = message;

            textBlock.TextAlignment = System.Windows.TextAlignment.Left;
            textBlock.Margin = new Thickness(5, 0, 0, 0);

            setImage(typeImage);

            stackPanelBox.Children.Add(textBlock);

        }

        private Image addImage(string imagename, int width)
        {
            Image imgNew = new Image();

            imgNew.Width = width;
            // The embedded resource is the fallback. A same-named file under images, relative to
            // the working directory, takes precedence.
            Uri resourceUri = new Uri("/BriveVel;component/images/" + imagename, UriKind.Relative);
            imgNew.Source = new BitmapImage(resourceUri);

            if (File.Exists("images/" + imagename))
            {
                Image img = new Image();
                // Create source.
                BitmapImage bi = new BitmapImage();
                // BitmapImage.UriSource must be in a BeginInit/EndInit block.
                bi.BeginInit();
                bi.UriSource = new Uri("images/" + imagename, UriKind.Relative);
                bi.EndInit();
                // Set the image source.
                img.Source = bi;
                // The file image only caps its width at the requested size, while the embedded one
                // is given that width exactly.
                img.MaxWidth = width;
                return img;
            }
            else
            {
                return imgNew;
            }
        }
    }
}
