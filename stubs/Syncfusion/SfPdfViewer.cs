// Stand-in for Syncfusion's SfPdfViewer, which no package registry serves: shows the text a PDF's
// pages draw (the strings of their text operators), so the text screen can show a document.
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : Label
    {
        public static readonly BindableProperty InputFileStreamProperty = BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer),
            propertyChanged: (b, o, n) => ((SfPdfViewer)b).Text = TextOf((Stream)n));

        public Stream InputFileStream { get => (Stream)GetValue(InputFileStreamProperty); set => SetValue(InputFileStreamProperty, value); }

        static string TextOf(Stream pdf)
        {
            if (pdf == null)
                return null;
            pdf.Position = 0;
            var content = new StreamReader(pdf, Encoding.Latin1).ReadToEnd();
            var text = new StringBuilder();
            foreach (Match m in Regex.Matches(content, @"\(((?:\\.|[^\\)])*)\)\s*(Tj|')"))
                text.AppendLine(Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1"));
            return text.ToString().TrimEnd();
        }
    }
}
