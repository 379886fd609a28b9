/*
 * Holds one program's path, arguments and close flag, and raises PropertyChanged on each property
 * set so bindings follow edits. StartProgram launches the program only when no tracked process is
 * still running, then swaps in the new process handle. CloseProgram asks the tracked process to
 * close its main window, and stops tracking it if that request is refused.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace iAppStarter
{
    [Serializable]
    public class ProgramInfo : INotifyPropertyChanged
    {
        private string fileName;
        private string args;
        private bool doClose;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Last launched process; null before the first start and after a refused close.
        /// </summary>
        private Process proc;


        public ProgramInfo()
        {
        }

        public ProgramInfo(string fileName)
        {
            this.FileName = fileName;
        }

        public ProgramInfo(string fileName, string args)
        {
            this.FileName = fileName;
            this.Arguments = args;
        }

        public ProgramInfo(string fileName, string args, bool doClose)
        {
            this.FileName = fileName;
            this.Arguments = args;
            this.DoClose = doClose;
        }

        public string FileName { get { return fileName; } set { fileName = value; this.NotifyPropertyChanged("FileName"); } }
        public string Arguments { get { return args; } set { args = value; this.NotifyPropertyChanged("Arguments"); } }
        public bool DoClose { get { return doClose; } set { doClose = value; this.NotifyPropertyChanged("DoClose"); } }
        
        private void NotifyPropertyChanged(String name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public void StartProgram()
        {
            // A blank path makes the call do nothing.
            if (!String.IsNullOrWhiteSpace(this.FileName))
            {
                // Blocks a second launch while the tracked process is still running.
                if (proc == null || proc.HasExited)
                {
                    Process process = new Process();
                    process.StartInfo.FileName = this.FileName.Trim();
                    if (!String.IsNullOrWhiteSpace(this.Arguments))
                    {
                        process.StartInfo.Arguments = this.Arguments.Trim();
                    }
                    // If Start throws, the earlier handle stays tracked and undisposed.
                    process.Start();
                    // The old handle is disposed only after the new process has started.
                    if (proc != null)
                    {
                        proc.Dispose();
                    }
                    proc = process;
                }
            }
        }

        public void CloseProgram()
        {
            if (this.proc != null && !this.proc.HasExited)
            {
                // A true result only means the close message was sent; it does not wait for the
                // process to exit.
                bool gracefully = this.proc.CloseMainWindow();
                if (!gracefully)
                {
                    // Close releases this handle only; it does not end the process, which is then no longer tracked.
                    proc.Close();
                    // Clearing the field lets the next StartProgram launch a fresh copy.
                    proc = null;
                }
            }
        }
    }
}
