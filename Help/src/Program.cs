/*
 * Prints a fixed usage text for a command-line application to standard output, ignores its own
 * arguments, then waits for input before exiting.
 */
using System;
using System.Text;

namespace Help
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            // Each option line ends with Environment.NewLine, and WriteLine adds another, so a
            // blank line follows the text.
            StringBuilder sb = new StringBuilder();
            sb.Append("SignificantOfflineClient.exe: [-?] [PathToPDF] [-build]");
            sb.Append(Environment.NewLine);
            sb.Append("-?: Show Help, the application won't be started");
            sb.Append(Environment.NewLine);
            sb.Append("PathToPDF: The PDF - file specified in this path will be opened on startup");
            sb.Append(Environment.NewLine);
            sb.Append("-build: This parameter enables the parsing of sigstrings (otherwise they will not be parsed)");
            sb.Append(Environment.NewLine);

            Console.Out.WriteLine(sb.ToString());
            Console.Out.Write("Press any key");
            // Blocks until Enter is pressed or input ends, which keeps a console window open after
            // the text is shown.
            Console.In.ReadLine();
        }
    }
}
