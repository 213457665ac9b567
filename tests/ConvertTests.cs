/*
 * Runs ConvertPS2PDF.exe under Mono the way a printer port would, feeding a PostScript job on
 * standard input. It then checks the PDF left in the bin folder and the marker ParseStream reads
 * from it. Ghostscript is found through a Mono registry folder made for each test, and
 * MONO_REGISTRY_PATH points the child process at that folder; an empty folder means no
 * Ghostscript. The last test checks marker blanking on raw bytes, and reading a marker drawn in a
 * font's own character codes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using ConvertPS2PDF;
using Xunit;

namespace Tests
{
    public class ConvertTests
    {
        /// <summary>
        /// The job shows text holding the marker `ord:4711`, which ParseStream is expected to
        /// return as 4711.
        /// </summary>
        private const string JOB = "%!PS\n/Helvetica findfont 14 scalefont setfont\n72 700 moveto (Order `ord:4711`) show\nshowpage\n";

        /// <summary>Runs the printer port's command on the job, with Mono's registry at the given folder.</summary>
        private static int Convert(string registry, string title, string job = JOB)
        {
            string exe = Path.Combine(TestUtil.BinDir, "ConvertPS2PDF.exe");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" -PS \"" + title + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            // The child reads its registry from this folder. MONO_IOMAP=all makes Mono accept
            // backslashes and any letter case in paths.
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process p = Process.Start(psi);
            // Closing standard input gives the converter the end of the job. Standard output is
            // drained before waiting, so a full pipe cannot hold up the child.
            p.StandardInput.Write(job);
            p.StandardInput.Close();
            p.StandardOutput.ReadToEnd();
            // Waits up to 60 seconds; a hang fails the test instead of blocking it.
            Assert.True(p.WaitForExit(60000));
            return p.ExitCode;
        }

        /// <summary>Registers Debian's libgs as Ghostscript in a registry of Mono's made for the test.</summary>
        private static string RegisterGhostscript()
        {
            string registry = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            // The first of these library paths that exists; First throws when none does, which
            // fails the test.
            string libgs = new[] { "/usr/lib/x86_64-linux-gnu/libgs.so.10", "/usr/lib/aarch64-linux-gnu/libgs.so.10", "/usr/lib/libgs.so.10" }.First(File.Exists);
            // The key path names a version folder; its values.xml holds a GS_DLL string value
            // naming the library.
            string key = Directory.CreateDirectory(Path.Combine(registry, "LocalMachine/software/gpl ghostscript/10.00")).FullName;
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"GS_DLL\" type=\"string\">" + libgs + "</value></values>");
            return registry;
        }

        [Fact]
        public void APrintJobBecomesAPdfWithItsMarker()
        {
            // The PDF is named from the title's part after " - ", with its extension changed to
            // .pdf, and written to the bin folder.
            string pdf = Path.Combine(TestUtil.BinDir, "report.pdf");
            File.Delete(pdf);
            Assert.Equal(0, Convert(RegisterGhostscript(), "App - report.txt"));
            Assert.True(File.Exists(pdf));
            string ord = null;
            Assert.True(new ParseStream(pdf).Parse(ref ord));
            Assert.Equal("4711", ord);
            File.Delete(pdf);

            // Only the extension leaves the title; a job Ghostscript can't read gives no PDF and is kept.
            string registry = RegisterGhostscript();
            Assert.Equal(0, Convert(registry, "App - report.v2.txt"));
            Assert.True(File.Exists(Path.Combine(TestUtil.BinDir, "report.v2.pdf")));
            // An unclosed string Ghostscript cannot read; the converter still exits with 0.
            Assert.Equal(0, Convert(registry, "App - broken.txt", "%!PS\n72 700 moveto (broken show\n"));
            Assert.False(File.Exists(Path.Combine(TestUtil.BinDir, "broken.pdf")));
            // Exactly one .ps file must remain, and it holds the failed job's text.
            string kept = Assert.Single(Directory.GetFiles(TestUtil.BinDir, "*.ps"));
            Assert.Contains("(broken show", File.ReadAllText(kept));
            File.Delete(kept);
            File.Delete(Path.ChangeExtension(kept, ".pdf"));
            File.Delete(Path.Combine(TestUtil.BinDir, "report.v2.pdf"));
        }

        [Fact]
        public void WithoutGhostscriptNoPdfIsWritten()
        {
            string pdf = Path.Combine(TestUtil.BinDir, "unregistered.pdf");
            // A fresh, empty registry folder with no Ghostscript key in it.
            string empty = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            Assert.Equal(0, Convert(empty, "App - unregistered.txt"));
            Assert.False(File.Exists(pdf));
            // The job stays behind as PostScript under a random name.
            foreach (string ps in Directory.GetFiles(TestUtil.BinDir, "*.ps")) File.Delete(ps);
        }

        [Fact]
        public void RemoveSigDicBlanksTheMarker()
        {
            byte[] content = Encoding.ASCII.GetBytes("BT /F1 12 Tf 72 700 Td (Order `ord:4711` done) Tj ET");
            // The search key is "`ord". The marker up to its closing backquote is returned, and in
            // content the same 10 bytes become spaces, so every later offset in the stream stays
            // where it was.
            byte[] marker = new PDFRemoveSigDic(Encoding.ASCII.GetBytes("`ord")).ParseStream(ref content);
            Assert.Equal("`ord:4711`", Encoding.ASCII.GetString(marker));
            Assert.Equal("BT /F1 12 Tf 72 700 Td (Order            done) Tj ET", Encoding.ASCII.GetString(content));

            // A font whose Differences start at code 88 shows the marker in its own codes; ':' is 92, written \\.
            string pdf = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            iTextSharp.text.Document doc = new iTextSharp.text.Document();
            using (FileStream fs = new FileStream(pdf, FileMode.Create))
            {
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, fs);
                doc.Open();
                iTextSharp.text.pdf.PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetFontAndSize(iTextSharp.text.pdf.BaseFont.CreateFont("Helvetica", "# simple 88 0060 006f 0072 0064 003a 0034 0037 0031", false), 12);
                cb.ShowText("`ord:4711`");
                cb.EndText();
                doc.Close();
            }
            string ord = null;
            // ParseStream must map the font's own codes back to the marker's characters to find
            // 4711.
            Assert.True(new ParseStream(pdf).Parse(ref ord));
            Assert.Equal("4711", ord);
        }
    }
}
