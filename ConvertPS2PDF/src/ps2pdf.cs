/*
 * Converts one PostScript file to PDF in-process through the Ghostscript DLL. LocalConvert finds
 * the DLL path in the registry, loads the DLL, and stores a pdfwrite argument list in the gsargv
 * field. It then calls LocalConvert2PDF, which runs one Ghostscript instance over that list. The
 * order matters, because LocalConvert2PDF only reads what LocalConvert stored. The PDF is written
 * beside the input under the same base name.
 */
namespace ConvertPS2PDF
{
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Collections;
    using Microsoft.Win32;

	public class ps2pdf
	{
		/// <summary>
		/// Built afresh by each LocalConvert call and read by LocalConvert2PDF.
		/// </summary>
		private string[] gsargv;
		private ArrayList paramslist;

		/// <summary>
		/// These imports bind to gsdll32.dll by name; LocalConvert loads the registry-named DLL
		/// before any of them is called.
		/// </summary>
		[DllImport("gsdll32.dll", CharSet=CharSet.Ansi)]
		public static extern int gsapi_new_instance(ref IntPtr pInstance);

		[DllImport("gsdll32.dll", CharSet=CharSet.Ansi)]
		public static extern int gsapi_delete_instance(IntPtr pInstance);

		[DllImport("gsdll32.dll", CharSet=CharSet.Ansi)]
		public static extern int gsapi_exit(IntPtr pInstance);

	     [DllImport("gsdll32.dll", CharSet=CharSet.Ansi)]
		public static extern int gsapi_init_with_args(IntPtr pInstance, int argc, [In,Out] string[] argv);

		[DllImport("kernel32.dll")]
		private static extern IntPtr LoadLibrary(string lpFilename);

	    private string m_psFile = string.Empty;
	    private string m_pdfFile = string.Empty;

		public ps2pdf()
		{
		}

	    /// <summary>
	    /// Returns false if the input file, the Ghostscript registry entry or its DLL is missing, or
	    /// if the conversion fails. The input .ps file is deleted only once it is converted.
	    /// </summary>
	    public bool LocalConvert(string psFile)
	    {
            Trace.WriteLine("ps2pdf LocalConvert");

	        FileInfo fileInfo = new FileInfo(psFile);
	        if (!fileInfo.Exists) {
                string strMsg = string.Format("Can't find file: {0}", psFile);
                Trace.WriteLine(strMsg);
                return false;
	        }

	       string subKeyName = @"SOFTWARE\GPL Ghostscript\";

	       clsRegistry registry = new clsRegistry();
            
            // Each subkey under SOFTWARE\GPL Ghostscript is expected to be a version name; having
            // none makes the conversion fail.
            string[] subVersion = registry.GetSubKeyNames(Registry.LocalMachine, subKeyName);
            
            string msg;
            if (subVersion.Length == 0)
            {
                msg = string.Format("strValue.Length == 0");
                Trace.WriteLine(msg);
                return false;
            }
	        
            // The last name in the returned list is taken as the version to use.
            string lastversion = subVersion[subVersion.Length-1];

            subKeyName += lastversion;
            // GS_DLL holds the full path of that version's DLL.
            string strValue = registry.GetStringValue(Registry.LocalMachine, subKeyName, "GS_DLL");
	        

	        fileInfo = new FileInfo(strValue);
	        if (!fileInfo.Exists) {
                string strMsg = string.Format("Can't find file: {0}", strValue);
                Trace.WriteLine(strMsg);
                return false;
	        }

            // Loading by full path first lets the later gsdll32.dll imports find the module
            // already in the process.
            IntPtr hLib = LoadLibrary(strValue);

            if (hLib == IntPtr.Zero)
            {
                msg = string.Format("LoadLibrary {0} Failed !!!",strValue);
                Trace.WriteLine(msg);
                return false;
            }

	        // Both names are made absolute; the PDF name swaps the last character for "df", e.g.
	        // C:\out\48213.ps becomes C:\out\48213.pdf, so the input must end in .ps.
	        m_pdfFile = m_psFile = Path.GetFullPath(psFile);
            
            m_pdfFile = m_pdfFile.Remove(m_pdfFile.Length - 1, 1);
            m_pdfFile += "df";

	        paramslist = new ArrayList();
	        // The first entry fills the argv[0] program-name slot, which Ghostscript does not read
	        // as an option.
	        paramslist.Add("ps2pdf");
	        paramslist.Add("-dCompatibilityLevel=1.4");
	        paramslist.Add("-dNOPAUSE");
	        paramslist.Add("-dBATCH");
	        // -dSAFER restricts file access from within the PostScript, -dNOPAUSE and -dBATCH run
	        // every page and exit without prompting, and -f marks the next entry as the input
	        // file.
	        paramslist.Add("-dSAFER");
	        paramslist.Add("-dASCII85EncodePages=true");
	        paramslist.Add("-sDEVICE=pdfwrite");
	        paramslist.Add("-sOutputFile=" + m_pdfFile);
	        paramslist.Add("-f");
	        paramslist.Add(m_psFile);

	        gsargv = new string[paramslist.Count];

	        for (int i = 0; i < paramslist.Count; i++ )
	        {
	            gsargv[i] = (string)paramslist[i];
	        }

	        bool success = LocalConvert2PDF();
            fileInfo = new FileInfo(psFile);
	        if (success)
	            fileInfo.Delete();
	        return success;
	    }

	    /// <summary>
	    /// Returns false if an exception is thrown or gsapi_init_with_args reports an error.
	    /// </summary>
	    private bool LocalConvert2PDF()
	    {
            Trace.WriteLine("GhostScript Convert");

	        int exitcode;
	        IntPtr pInstance = IntPtr.Zero;

	        try
	        {
	            // A negative code means no instance was created; the throw is turned into false by
	            // the catch.
	            exitcode = gsapi_new_instance(ref pInstance);
	            if (exitcode < 0){
	                throw new Exception("gsapi_new_instance");
	            }

	            // Runs the whole conversion and returns once Ghostscript finishes the file,
	            // because -dBATCH is set.
	            exitcode = gsapi_init_with_args(pInstance, gsargv.Length, gsargv);
	            // gs_error_Quit (-101) is a job that ends with quit, not an error.
	            if (exitcode == -101)
	                exitcode = 0;
	            if (exitcode < 0)
	                Trace.WriteLine("gsapi_init_with_args - ERROR");

	            // The instance is exited and deleted both on success and on a reported error; only
	            // a thrown exception skips this.
	            gsapi_exit(pInstance);
	            gsapi_delete_instance(pInstance);
	        }
	        catch (Exception ex)
	        {
	            Trace.WriteLine("Convert2PDF " + ex.Message);
	            return false;
	        }
	        // Exit code 0, including a -101 mapped above, counts as success; any other negative
	        // code counts as failure.
	        return exitcode >= 0;
	    }
	}
}
