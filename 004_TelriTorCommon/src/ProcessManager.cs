/*
 * Starts and stops one process found by name. StartProcess launches the configured command only
 * when no process of that name is running, and StopProcess kills the first match. After launching,
 * it either waits for the new process to exit or sleeps a fixed time, depending on the wait
 * setting.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace TelriTor.Common
{
    public class ProcessManager
    {
        /// <summary>
        /// Built once in the constructor and used only when the app is not a command-line app.
        /// </summary>
        private readonly ProcessStartInfo _info;
        string _cmdpath = "taskkill.exe";
        string _processname = "notepad";
        string _args = "";
        string _workingdir = "";
        bool _iscmdlineapp = true;
        int _waittimems = 3000;



        /// <summary>
        /// A waitMs of 0 or less makes StartProcess wait for exit instead of sleeping; dir applies
        /// only to the command-line path.
        /// </summary>
        public ProcessManager(string processName, string cmdPath, string args, bool iscmdline = true, int waitMs = 3000, string dir = "")
        {
            _workingdir = dir;//e.g: c:\\app
            _processname = processName;
            _args = args;
            _cmdpath = cmdPath;
            _iscmdlineapp = iscmdline;
            _waittimems = waitMs;
            _info = new ProcessStartInfo();
            _info.FileName = _cmdpath;

            _info.Arguments = _args;


        }

        public Process GetProcess()
        {
            return Process.GetProcessesByName(_processname).FirstOrDefault();
        }

        public bool IsProcessStarted() { return GetProcess() != null; }

        public void StartIfNotRunning()
        {
            if (IsProcessStarted()) return;
            StartProcess();
        }

        /// <summary>
        /// The command-line path trims path and arguments and sets the working directory; the other
        /// path uses _info, which has no working directory. With a positive wait time it sleeps
        /// that long whether or not the process has finished.
        /// </summary>
        public void StartProcess()
        {
            if (!IsProcessStarted())
            {
                if (_iscmdlineapp)
                {
                    var proc = Process.Start(new ProcessStartInfo { FileName = _cmdpath.Trim(), Arguments = _args.Trim(), UseShellExecute = true, WorkingDirectory = _workingdir });

                    if (_waittimems <= 0)
                    {
                        // Process.Start with shell execute can return null when no new process is
                        // created, hence the check before waiting.
                        if (proc != null) proc.WaitForExit();
                    }
                    else
                        Thread.Sleep(_waittimems);
                }
                else
                {
                    using (var proc = Process.Start(_info))
                    {
                        if (_waittimems <= 0)
                        {
                            proc.WaitForExit();
                        }
                        else
                            Thread.Sleep(_waittimems);
                    }
                }
            }
        }

        public void StopProcess()
        {
            var proc = GetProcess();

            // Only the first process with the name is killed; other instances keep running.
            if (proc != null) proc.Kill();

        }

    }
}
