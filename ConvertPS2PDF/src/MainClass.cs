/*
 * Acts as a print-to-file filter. It joins the command-line words into a print-job title and
 * copies PostScript from standard input into a .ps file named from that title. The file goes in a
 * configured folder or the program's own folder, and ps2pdf turns it into a PDF of the same name.
 * For the conversion the .ps is first moved to a random numeric name, and the resulting PDF is
 * then moved back to the title name. Settings come from the app config (LogFilePath,
 * TargetDirectoryPath, OpenViewer); unless OpenViewer says otherwise, the PDF path is finally
 * handed to a viewer two folders above the program, started in the user's session through
 * ProcessAsUser.
 */
namespace ConvertPS2PDF
{
  using System;
  using System.IO;
  using System.Diagnostics;
  using System.Globalization;
  using System.Reflection;
  using System.Configuration;
  using System.Text;
  using System.Runtime.InteropServices;
  using System.Security.Principal;

  class MainClass
  {

    /// <summary>
    /// Win32 call that writes the short (8.3) form of path into shortPath and returns the length
    /// written, 0 on failure.
    /// </summary>
    [DllImport("kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    public static extern int GetShortPathName(
            [MarshalAs(UnmanagedType.LPTStr)]
            string path,
            [MarshalAs(UnmanagedType.LPTStr)]
            StringBuilder shortPath,
            int shortPathLength
            );

        [STAThread]
        static void Main(string[] args)
        {

            #region Trace

            string strLogFilePath = string.Empty;
            try {
                // A missing key reads as null and becomes empty, which leaves tracing without a
                // log file.
                strLogFilePath = ConfigurationManager.AppSettings["LogFilePath"] ?? string.Empty;
            }
            catch (Exception lex) {
                Trace.WriteLine("LogFilePath Exception: " + lex.Message);
                strLogFilePath = string.Empty;
            }
            

            if (!strLogFilePath.Equals(string.Empty))
            {
                // The folder is everything before the last backslash, e.g. C:\logs\convert.log
                // gives C:\logs; only the folder is checked, since FileMode.Append creates the
                // file if it is absent.
                string strLogFileDir = strLogFilePath.Substring(0, strLogFilePath.LastIndexOf("\\"));
                if (Directory.Exists(strLogFileDir))
                {
                    // The stream stays open for the life of the process, and AutoFlush writes each
                    // Trace line straight through instead of holding it in a buffer.
                    FileStream TraceFs = new FileStream(strLogFilePath, FileMode.Append);
                    TextWriterTraceListener TextListener = new TextWriterTraceListener(TraceFs);
                    Trace.AutoFlush = true;
                    Trace.Listeners.Add(TextListener);
                }
                else{
                    Trace.WriteLine("LogFilePath is not exist");
                }
            }
            #endregion

            #region PostScript

            string exeFileDir = string.Empty;
            string curDir = string.Empty;
            string sTargetDirPathName = string.Empty;
            string DocumentName=string.Empty;

            // With no arguments nothing else runs beyond the log setup.
            if (args.Length > 0) {

            int i = 0;

            // -PS marks a print job whose PostScript arrives on standard input, and that flag is
            // kept out of the title; the remaining words are rejoined with single spaces, e.g. -PS
            // App - a.txt gives "App - a.txt".
            if (args[0] == "-PS") i = 1;
            while (i < args.Length)
            {
                if (DocumentName != "") DocumentName += " ";
                DocumentName += args[i];
                i++;
            }
            Trace.WriteLine(string.Format("PostScript File Name = {0}", DocumentName));
            
            FileStream stream = null;
            try {
            curDir = Assembly.GetExecutingAssembly().Location;
            // Removing the program name from its full path leaves the folder with a trailing
            // backslash, e.g. C:\App\bin\ConvertPS2PDF.exe gives C:\App\bin\.
            curDir = curDir.Replace("ConvertPS2PDF.exe", string.Empty);
            Trace.WriteLine(string.Format("curDir = {0}", curDir));
            
            string strTargetDirectory = string.Empty;

            try
            {
              strTargetDirectory = ConfigurationManager.AppSettings["TargetDirectoryPath"] ?? string.Empty;
            }
            catch (Exception lex)
            {
              Trace.WriteLine("TargetDirectoryPath Exception: " + lex.Message);
              strTargetDirectory = string.Empty;
            }

            // A configured TargetDirectoryPath is used only if it exists; otherwise the program's
            // folder receives the files.
            if (!strTargetDirectory.Equals(string.Empty))
            {
              if (Directory.Exists(strTargetDirectory))
              {
                  sTargetDirPathName = strTargetDirectory;
              }
              else
              {
                  Trace.WriteLine(string.Format("TargetDirectoryPath: {0} Not Exist", strTargetDirectory));
                  strTargetDirectory = string.Empty;
              }
            }

            if (strTargetDirectory.Equals(string.Empty))
            { 
              sTargetDirPathName = curDir;
            }

            // A trailing backslash lets file names be appended directly below.
            if (!sTargetDirPathName.EndsWith(@"\"))
            {
              sTargetDirPathName += @"\";
            }
            // Without -PS nothing is converted, and the joined arguments themselves are later
            // handed to the viewer as the file to open.
            if (args[0] == "-PS")
            {
                #region PS
                int index;
                // Such titles end with the application name, e.g. "notes.txt - Notepad" is cut at
                // the last dot to "notes", and "Untitled - Notepad" is cut at the last dash and
                // trimmed to "Untitled".
                if (DocumentName.IndexOf("Notepad") != -1)
                {
                    index = DocumentName.LastIndexOf(".");
                    if (index != -1)
                    {
                        DocumentName = DocumentName.Substring(0, index);
                    }
                    else
                    {
                        DocumentName = DocumentName.Substring(0, DocumentName.LastIndexOf("-"));
                        DocumentName = DocumentName.TrimEnd();
                    }
                }
                else
                {
                    // The text after the first dash is kept and its extension dropped, e.g. "App -
                    // report.docx" gives " report", trimmed below; with no dash IndexOf gives -1,
                    // so index is 0 and the whole title is kept.
                    index = DocumentName.IndexOf("-") + 1;
                    DocumentName = DocumentName.Substring(index, DocumentName.Length - index);
                    index = DocumentName.LastIndexOf(".");
                    if (index != -1)
                    {
                        DocumentName = DocumentName.Substring(0, index);
                    }
                }

                DocumentName = DocumentName.Trim();
                Stream consoleStreamIn = Console.OpenStandardInput();
                
                DocumentName = sTargetDirPathName + DocumentName + ".ps";

                // Comparing absolute paths rejects a title with ".." parts that resolves outside
                // the target folder; the throw is traced by the outer catch, which ends the
                // program.
                string targetRoot = Path.GetFullPath(sTargetDirPathName);
                string fullDocumentName = Path.GetFullPath(DocumentName);
                if (!fullDocumentName.StartsWith(targetRoot, StringComparison.OrdinalIgnoreCase))
                {
                    throw new Exception(string.Format("ps file outside target directory: {0}", DocumentName));
                }
                

                try
                {
                    stream = new FileStream(DocumentName, FileMode.Create);
                }
                catch (Exception)
                {
                    Trace.WriteLine(String.Format("can't create file: {0}", DocumentName));
                }

                Byte[] data = new Byte[4096];
                int bytesRead = 1;

                // Standard input is copied in 4096-byte blocks until Read returns 0, the end of
                // the job data.
                while (bytesRead > 0)
                {
                    bytesRead = consoleStreamIn.Read(data, 0, data.Length);

                    if (bytesRead > 0)
                    {
                        stream.Write(data, 0, bytesRead);
                    }
                }
                stream.Close();

                ps2pdf converter = new ps2pdf();
                string strFileName = string.Empty;
                string strFileDir = string.Empty;

                FileInfo fileInfo = new FileInfo(DocumentName);

                string randomFileName = string.Empty;
                
                if (fileInfo.Exists)
                {
                    strFileName = fileInfo.Name;
                    strFileDir = fileInfo.DirectoryName;
                    if (!strFileDir.EndsWith(@"\"))
                        strFileDir += @"\";

                    // The working copy gets a number from 0 to 999999 as its name, e.g. 48213.ps,
                    // so the path given to Ghostscript has only digits as its file name.
                    Random random = new Random();
                    int rnd = random.Next(1000000);
                    randomFileName = Convert.ToString(rnd, CultureInfo.InvariantCulture);
                    
                    DocumentName = strFileDir + randomFileName + ".ps";
                    
                    Trace.WriteLine(string.Format("psFileName={0}", DocumentName));


                    // Copying with overwrite and then deleting acts as a move that replaces any
                    // leftover file with the same random name.
                    fileInfo.CopyTo(DocumentName, true);
                    
                    fileInfo.Delete();
                    // On success LocalConvert has already deleted the random .ps, leaving only the
                    // .pdf.
                    bool success = converter.LocalConvert(DocumentName);
                    
                    if (!success) {
                        throw new Exception("PostScript Convert to PDF failed !!!");
                    }
                    // Ghostscript wrote the PDF beside the job, under the same random name.
                    DocumentName = strFileDir + randomFileName + ".pdf";


                    // Only the ".ps" extension is cut, so a title like "a.b" yields "a.b.pdf". An
                    // existing PDF with that name is overwritten.
                    strFileName = strFileName.Substring(0, strFileName.LastIndexOf("."));
                    string tempFileName = strFileDir + strFileName + ".pdf";

                     Trace.WriteLine(DocumentName);

                    fileInfo = new FileInfo(DocumentName);
                    // Moves the PDF to the title name in the same folder, e.g. 48213.pdf becomes
                    // report.pdf.
                    fileInfo.CopyTo(tempFileName, true);
                    fileInfo.Delete();
                    DocumentName = tempFileName;
                    
                }
                else
                {
                    throw new Exception("ps file not exist !!!");
                }
                #endregion
            }
            #endregion
            
            }
            catch(Exception e){
                // Any failure above ends the program here, so the viewer is never started for a
                // missing or failed PDF.
                Trace.WriteLine("#region PostScript Exception: " + e.Message);
            return;
            }
            string openViewer = System.Boolean.TrueString;
            try {
                // A missing key makes the indexer return null, so ToString throws and the catch
                // falls back to True.
                openViewer = ConfigurationManager.AppSettings["OpenViewer"].ToString();
            }
            catch {
                openViewer = System.Boolean.TrueString;
            }
            // The comparison is ordinal and case-sensitive: only the exact text True opens the
            // viewer, while "true" does not.
            if (openViewer.Equals(System.Boolean.TrueString))
            {
                #region Start Flex-eSign
                ProcessStartInfo p = new ProcessStartInfo();
                p.FileName = "flex-eSign.exe";
                
                FileInfo viewerFile = new FileInfo(DocumentName);
                
                if (curDir.EndsWith(@"\"))
                    curDir =curDir.Remove(curDir.Length-1,1);
                // Together with the Substring below this moves two folders up from the program's
                // folder: C:\App\Prog\bin becomes C:\App\Pro here, then C:\App\ after the next
                // cut.
                curDir = curDir.Substring(0, curDir.LastIndexOf(@"\") - 1);
                Trace.WriteLine(string.Format("curDir = {0}", curDir));

                curDir = curDir.Substring(0, curDir.LastIndexOf(@"\")+1);
                Trace.WriteLine(string.Format("curDir = {0}", curDir));

                viewerFile = new FileInfo(curDir + @"SignificantOfflineClient.exe");
                if (viewerFile.Exists)
                {
                    // Both paths are quoted so spaces survive, because CreateProcessAsUser
                    // receives no application name and splits the executable off this command
                    // line.
                    string cmdline = string.Format("\"{0}\" \"{1}\" \"-build\"", viewerFile.FullName, DocumentName);
                    ProcessAsUser.Launch(cmdline);
                }
                else
                    Trace.WriteLine(string.Format("Can't find SignificantOfflineClient.exe - {0}", viewerFile.FullName));

                #endregion
            }
            }
        }

        ~MainClass()
        {
            // Flushes and closes the trace listeners, including the one wrapping the log file
            // stream.
            Trace.Close();
        }
    }
}
