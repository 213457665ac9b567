using System;
using System.IO;
using System.Text;

namespace Evrebex.Components.Logging
{
    /// <summary>
    /// Writes log lines to a text file.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Day first, 24-hour clock, e.g. 05.03.2024 14:07:09; separated from the text by a tab.
        /// </summary>
        private const string DATEFORMAT_STRING	= "dd.MM.yyyy HH:mm:ss";
        private bool _appendToLogFile			= true;
        private bool _logging;
        private bool _logDateTime				= true;
        private FileInfo logfile;
        private StreamWriter logFileWriter;

        public bool Logging
        {
            get
            {
                return _logging;
            }
        }
        
        /// <summary>
        /// true to append the logging information to the end of the log file
        /// </summary>
        public bool AppendToExistingLogFile
        {
            get
            {
                return _appendToLogFile;
            }
        }

        /// <summary>
        /// true to add an timestamp to every logged line
        /// </summary>
        public bool LogDateAndTime
        {
            get
            {
                return _logDateTime;
            }
        }

        /// <summary>
        /// the full name of the file that is being logged in
        /// </summary>
        public string PathToLogFile
        {
            get
            {
                if(logfile == null)
                {
                    return String.Empty;
                }
                else
                {
                    return logfile.FullName;
                }
            }
        }

        /// <summary>
        /// Creates a new Logger instance with the parameters specified.
        /// </summary>
        /// <param name="logfile">FileInfo that represents the file to log the information in or a FileInfo of a new file to log in.</param>
        /// <param name="appendToExistingLogFile">true to keep the logging information that is already in the file and add the new logging information at the end of the file.<br>false to delete all contents of the specified file before logging.</br></param>
        /// <param name="logDateAndTime">true to add a date and time timestamp at the beginning of every log line</param>
        /// <param name="enableLogging">enableLogging = true -&gt; logging Enabled</param>
        public Logger(FileInfo logfile, bool appendToExistingLogFile, bool logDateAndTime, bool enableLogging)
        {			
            // When logging is disabled no file is opened and logfile stays null, so PathToLogFile
            // returns an empty string.
            _logging = enableLogging;
            if(enableLogging)
            {
                this.logfile = logfile;
                // The writer stays open for the logger's lifetime, so the file is held open until
                // close or finalization; false truncates existing contents here.
                this.logFileWriter = new StreamWriter(this.logfile.FullName, appendToExistingLogFile, Encoding.UTF8);
                // Each line reaches disk as soon as it is written, so entries survive a crash
                // between calls.
                logFileWriter.AutoFlush = true; 
                // Only set when logging is enabled; otherwise the getters report the field
                // defaults, true for both flags.
                _logDateTime = logDateAndTime;
                this._appendToLogFile = appendToExistingLogFile;	
            }
        }

        /// <summary>
        /// Closes the writer if close was not called; the writer only exists when logging was
        /// enabled and the log file could be opened.
        /// </summary>
        ~Logger()
        {
            if(Logging && logFileWriter != null)
            {
                logFileWriter.Close();
            }
        }


        /// <summary>
        /// Closes the logger
        /// </summary>
        public virtual void close()
        {
            // Logging stays true after closing, so later log calls write to a closed writer.
            if(Logging)
            {
                logFileWriter.Close();
            }			
        }

        /// <summary>
        /// Logs the specified text.
        /// </summary>
        public virtual void logText(String textToLog)
        {
            if(Logging)
            {
                if(LogDateAndTime)
                {
                    logFileWriter.WriteLine(DateTime.Now.ToString(DATEFORMAT_STRING) + "\t" + textToLog);
                }
                else
                {
                    logFileWriter.WriteLine(textToLog);
                }
            }
        }

        /// <summary>
        /// Logs the exception between empty lines, adds a timestamp if the user chose to
        /// </summary>
        public virtual void logException(Exception ex)
        {
            if(Logging)
            {
                // The blank lines before and after set each exception apart from surrounding log
                // lines.
                logFileWriter.WriteLine();
                if(LogDateAndTime){
                    logFileWriter.WriteLine(DateTime.Now.ToString(DATEFORMAT_STRING) + "\t>> Exception: " + ex.ToString());
                }else{
                    logFileWriter.WriteLine(">> Exception: " + ex.ToString());
                }
                logFileWriter.WriteLine();
            }
        }

        /// <summary>
        /// Logs the additional text and the exception between empty lines, adds a timestamp if the user chose to
        /// </summary>
        public virtual void logException(Exception ex, string additionalText)
        {
            if(Logging)
            {
                logFileWriter.WriteLine();
                if(LogDateAndTime){
                    logFileWriter.WriteLine(DateTime.Now.ToString(DATEFORMAT_STRING) + "\t>> Exception: " + additionalText);
                    // The exception goes on its own lines, so only the first line carries the
                    // timestamp.
                    logFileWriter.WriteLine(ex.ToString());
                }else{
                    logFileWriter.WriteLine(">> Exception: " + additionalText);
                    logFileWriter.WriteLine(ex.ToString());
                }
                logFileWriter.WriteLine();
            }
        }

    }
}
