/*
 * Starts the configuration application with its main form and sends any unhandled exception to the
 * Windows event log, with the message, one line per stack frame and each entry of the exception's
 * Data collection.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace SMSRTUConfig
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Registered before Application.Run, so the handler is in place before the main form
            // is created.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }

        private static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;

			var stackBuilder = new StringBuilder();

			//Append stack
			var trace = new System.Diagnostics.StackTrace(e, true);
			var frames = trace.GetFrames();

			// Each frame is written as file: method: line; without debug symbols the file name is
			// empty and the line number is 0.
			foreach (var frame in frames)
				stackBuilder.AppendLine(frame.GetFileName() + ": " + frame.GetMethod() + ": " + frame.GetFileLineNumber());

			//Append data
			var dataBuilder = new StringBuilder();
			if (e.Data != null)
				foreach (DictionaryEntry pair in e.Data)
				{
					var strVal = String.Format("    The key is '{0}' and the value is: {1}",
											   pair.Key,
											   pair.Value);
					dataBuilder.AppendLine(strVal);
				}

			var logEntry = String.Format("Message ---\n{0}\nStackTrace ---\n{1}\nData ---\n{2}",
									     e.Message,
									     stackBuilder,
									     dataBuilder);
			// Written under the source name "UnhandledExceptionHandler" as an Error entry.
			EventLog.WriteEntry("UnhandledExceptionHandler", logEntry, EventLogEntryType.Error);
        }
    }
}
