/*
 * Appends timestamped exception text to a log file in the web application's Log folder and tests
 * whether a string parses as a decimal.
 */
using System;
using System.IO;
using System.Web;

namespace Common.Business.Components
{
    public class CommonLogger
    {
        public static void LogToFile(String fileName, Exception ex)
        {
            // The path ends in a backslash, so fileName is joined to it directly.
            LogErrorLine(fileName, HttpRuntime.AppDomainAppPath + "\\Log\\", DateTime.Now.ToString() + " " + ex);
        }

        public static void LogErrorLine(String fileName, String path, String line)
        {
            // CreateDirectory does nothing when the folder already exists, so it is safe to run
            // before every append.
            Directory.CreateDirectory(path);
            File.AppendAllText(path + fileName, line + Environment.NewLine);
        }
    }

    public class InputValidator
    {
        public Boolean IsNumeric(String value)
        {
            Decimal number;
            return Decimal.TryParse(value, out number);
        }
    }
}
