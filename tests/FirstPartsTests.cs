/*
 * Checks the first small programs and helpers. The Help program and the client's -? option print
 * the usage, MultiLingualism fills placeholders in messages from the English file, and Logger
 * writes dated lines and exception blocks to a file. Programs run under Mono through
 * TestUtil.StartMono, with input and output redirected.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Evrebex.Components.Logging;
using com.quateza.offlineclient.MultiLingualism;
using Xunit;

namespace Tests
{
    public class FirstPartsTests
    {
        [Fact]
        public void HelpPrintsUsageAndWaitsForALine()
        {
            string exe = Path.Combine(TestUtil.BinDir, "Help.exe");
            Process p = TestUtil.StartMono(exe);
            // Still running after 1.5 seconds, because it waits for a line on standard input
            // before exiting.
            Assert.False(p.WaitForExit(1500));
            p.StandardInput.WriteLine();
            Assert.True(p.WaitForExit(10000));
            string output = p.StandardOutput.ReadToEnd();
            Assert.Contains("SignificantOfflineClient.exe: [-?] [PathToPDF] [-build]", output);
            Assert.Contains("-build: This parameter enables the parsing of sigstrings", output);
            // The output ends with "Press any key", with no line break after it.
            Assert.EndsWith("Press any key", output);
        }

        [Fact]
        public void ClientShowsTheUsageForMinusQuestionMark()
        {
            Process p = TestUtil.StartMono(Path.Combine(TestUtil.BinDir, "SignificantOfflineClient.exe"), "-?");
            p.StandardInput.WriteLine();
            // Input is closed after the line, so the client cannot wait for more.
            p.StandardInput.Close();
            Assert.True(p.WaitForExit(10000));
            Assert.Contains("SignificantOfflineClient.exe: [-?] [PathToPDF] [-build]", p.StandardOutput.ReadToEnd());
        }

        [Fact]
        public void MessagesComeFromTheEnglishFileWithGapsFilled()
        {
            MultiLingualism.Init();
            // Arguments fill the placeholders in order: first the field, then the signer.
            Assert.Equal("Delete the field \"F1\" of \"Alice\"?", MultiLingualism.GetString("MainForm", "QUESTION_RemoveField", "F1", "Alice"));
            // Without arguments, the placeholder text [$?$] stays in the message.
            Assert.Equal("Clear all signatures of \"[$?$]\"?", MultiLingualism.GetString("MainForm", "QUESTION_ClearSignaturesOfSigner"));
            Assert.Equal("Double-click to sign", MultiLingualism.GetString("PDFControl", "INFO_clickToSign"));
            // An unknown label gives a fallback naming the label and the section; the extra
            // argument is ignored.
            Assert.Equal("No message for NO_SUCH_LABEL in MainForm available.", MultiLingualism.GetString("MainForm", "NO_SUCH_LABEL", "x"));
        }

        [Fact]
        public void LoggerWritesTimestampedLinesAndExceptionBlocks()
        {
            string file = Path.GetTempFileName();
            Logger logger = new Logger(new FileInfo(file), false, true, true);
            logger.logText("hello");
            logger.logException(new InvalidOperationException("boom"), "while testing");
            logger.close();
            string[] lines = File.ReadAllLines(file);
            // A plain entry is the date as dd.MM.yyyy, the time, a tab and the text.
            Assert.Matches(new Regex(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d\thello$"), lines[0]);
            // A blank line separates the plain entry from the exception block, which is headed by
            // the given context and followed by the exception's text.
            Assert.Equal("", lines[1]);
            Assert.Matches(new Regex(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d\t>> Exception: while testing$"), lines[2]);
            Assert.StartsWith("System.InvalidOperationException: boom", lines[3]);
            // The file ends with an empty line after the exception block.
            Assert.Equal("", lines[lines.Length - 1]);
            File.Delete(file);

            // A log file that can't be opened fails the logger's creation, and nothing afterwards.
            Assert.ThrowsAny<IOException>(() => new Logger(new FileInfo("/no/such/folder/x.log"), false, true, true));
            // Forces the finalizers of the logger whose constructor threw, so any failure while it
            // is finalized shows up inside this test.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
