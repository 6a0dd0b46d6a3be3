// Stand-in for the Extended WPF Toolkit 1.x RichTextBox (assembly WPFToolkit.Extended), which no
// package serves: a WPF RichTextBox whose Text is rendered into its document by its TextFormatter.
namespace Microsoft.Windows.Controls
{
    public class RichTextBox : System.Windows.Controls.RichTextBox
    {
        private string text;

        public HtmlFormatter TextFormatter { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                TextFormatter.SetText(Document, value);
            }
        }
    }
}
