// Stand-in for the Extended WPF Toolkit 1.x HtmlFormatter (assembly WPFToolkit.Extended), which no
// package serves: it turns the <br> line breaks of the markup into one paragraph of the document.
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace Microsoft.Windows.Controls
{
    public class HtmlFormatter
    {
        public void SetText(FlowDocument document, string text)
        {
            Paragraph paragraph = new Paragraph();
            string[] lines = Regex.Split(text, @"<br\s*/?>", RegexOptions.IgnoreCase);
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                {
                    paragraph.Inlines.Add(new LineBreak());
                }
                paragraph.Inlines.Add(new Run(lines[i]));
            }
            document.Blocks.Clear();
            document.Blocks.Add(paragraph);
        }
    }
}
