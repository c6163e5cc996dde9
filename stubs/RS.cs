// Stand-in for the web-service client of the reporting server (a renderer that can't be had here):
// it keeps the loaded report path and parameters and renders them as a plain one-page PDF.
using System.Net;
using System.Text;

namespace MIDENO.API.RS
{
    public class ExecutionHeader
    {
    }

    public class Warning
    {
    }

    public class ParameterValue
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class ReportExecutionService
    {
        private string reportPath;
        private ParameterValue[] parameters = new ParameterValue[0];

        public ICredentials Credentials { get; set; }
        public string Url { get; set; }
        public ExecutionHeader ExecutionHeaderValue { get; set; }

        /// <summary>
        /// Unlike the reporting server's client, which asks the server to load the report, this
        /// stub only keeps the path and ignores historyID.
        /// </summary>
        public void LoadReport(string report, string historyID)
        {
            reportPath = report;
        }

        public void SetExecutionParameters(ParameterValue[] values, string language)
        {
            parameters = values;
        }

        /// <summary>
        /// format and deviceInfo are ignored here, so any requested format still gets PDF bytes,
        /// with no warnings.
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string extension, out string encoding, out string mimeType, out Warning[] warnings, out string[] streamIDs)
        {
            extension = "pdf";
            encoding = null;
            mimeType = "application/pdf";
            warnings = new Warning[0];
            streamIDs = new string[0];

            StringBuilder text = new StringBuilder("BT /F1 12 Tf 16 TL 50 800 Td (" + Escape(reportPath) + ") Tj");
            foreach (ParameterValue parameter in parameters)
            {
                text.Append(" T* (" + Escape(parameter.Name + ": " + parameter.Value) + ") Tj");
            }
            text.Append(" ET");
            string[] objects = {
                "<</Type/Catalog/Pages 2 0 R>>",
                "<</Type/Pages/Kids[3 0 R]/Count 1>>",
                "<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Resources<</Font<</F1 5 0 R>>>>/Contents 4 0 R>>",
                "<</Length " + text.Length + ">>stream\n" + text + "\nendstream",
                "<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>" };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            StringBuilder xref = new StringBuilder("xref\n0 6\n0000000000 65535 f \n");
            for (int i = 0; i < objects.Length; i++)
            {
                xref.Append(pdf.Length.ToString("D10") + " 00000 n \n");
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            pdf.Append(xref + "trailer\n<</Size 6/Root 1 0 R>>\nstartxref\n" + pdf.Length + "\n%%EOF\n");
            return Encoding.GetEncoding(28591).GetBytes(pdf.ToString());
        }

        private static string Escape(string value)
        {
            return value.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }
    }
}
