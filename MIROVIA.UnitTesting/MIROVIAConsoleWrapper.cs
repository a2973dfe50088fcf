using System;
using System.IO;

namespace MIROVIA.UnitTesting
{
    /// <summary>
    /// Wrapper class for the Red Gate MIROVIA console application.
    /// </summary>
    public class MIROVIAConsoleWrapper
    {
        #region -Private Members-
        /// <summary>
        /// File name of the project that will be executed.
        /// </summary>
        private string _fileName;
        /// <summary>
        /// MIROVIA console exe name.
        /// </summary>
        private string _conApplication;
        #endregion
        #region -Properties-
        /// <summary>
        /// File name of the project that will be executed.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            // Not validated here. A null or empty value makes Execute throw FileNotFoundException,
            // because File.Exists returns false for such paths.
            set { _fileName = value; }
        }
        /// <summary>
        /// MIROVIA console application full path.
        /// </summary>
        public string ConsoleApplication
        {
            get { return _conApplication; }
            set { _conApplication = value; }
        } 
        #endregion

       
        #region Ctor(s)
        /// <summary>
        /// Default C'tor. Initializes a new instance of this class using the default exe for opening the file
        /// </summary>
        /// <param name="fileName">File name of the project that will be executed.</param>
        /// <seealso cref="P:MIROVIA.UnitTesting.Properties.Settings.DefaultConsoleExe"/>
        /// <remarks>This C'tor initializes a new instance of this class using the value set into the project settings
        /// file "DefaultConsoleExe"</remarks>
        public MIROVIAConsoleWrapper(string fileName)
            : this(Properties.Settings.Default.DefaultConsoleExe, fileName)
        {
        }
        /// <summary>
        /// Initializes a new instance of this class using an alternative console application exe
        /// </summary>
        /// <param name="fileName">File name of the project that will be executed.</param>
        /// <param name="exe">Full path to the MIROVIA application executable</param>
        public MIROVIAConsoleWrapper(string exe, string fileName)
        {
            // Empty strings are rejected as well as null, both as ArgumentNullException. The exe
            // is checked first.
            if (string.IsNullOrEmpty(exe))
                throw new ArgumentNullException("exe");
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");

            // Existence is checked only in Execute, so the paths may be changed after
            // construction.
            // Project paths may be written Windows-style; on Mono a backslash is no separator.
            FileName = fileName.Replace('\\', Path.DirectorySeparatorChar);
            ConsoleApplication = exe;
        }
        #endregion
        /// <summary>
        /// Executes a MIROVIA console wizard plugging in the properities set into the instance
        /// </summary>
        /// <seealso cref="ConsoleApplication"/>
        /// <seealso cref="FileName"/>
        /// <exception cref="System.IO.FileNotFoundException">If either an invalid exe or file name is provided</exception>
        public void Execute()
        {
            //throw an exception if the console utility is not found where we think it is.
            if (!File.Exists(ConsoleApplication))
                throw new FileNotFoundException("Console application could not be found.", ConsoleApplication);

            //check for the file now
            if (!File.Exists(FileName))
                throw new FileNotFoundException("Could not find the project file", FileName);

            //default parameters to start the execution
            string parameters = string.Format(" /project:\"{0}\"", FileName);
            Console.WriteLine("Executing: {0} {1}", ConsoleApplication, parameters);

            //setup process to launch from here
            //a relative exe path is taken from the current directory, as on Windows; Mono's Process.Start needs it full
            System.Diagnostics.ProcessStartInfo pst = new System.Diagnostics.ProcessStartInfo(Path.GetFullPath(ConsoleApplication), parameters);
            pst.RedirectStandardOutput = true;
            // Must be false for RedirectStandardOutput to be allowed and for CreateNoWindow to
            // take effect.
            pst.UseShellExecute = false;
            pst.CreateNoWindow = true;
            pst.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

            //kick off the process and wait for exit; disposing it releases its handle and output stream
            using (System.Diagnostics.Process p = new System.Diagnostics.Process())
            {
                p.StartInfo = pst;
                p.Start();

                // Read all output before waiting, because a full redirected output buffer would block
                // the tool and WaitForExit would never return. The text is discarded.
                p.StandardOutput.ReadToEnd();
                // Returns only after the tool has exited. The exit code is not read.
                p.WaitForExit();
            }
        }
    }
}
