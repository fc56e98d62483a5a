/*
 * Collects events from an SSIS package run through the IDTSEvents callbacks and sends them to up
 * to three places: in-memory message lists, the OnPackageEvent handler and an optional LoggerBase.
 * Error, warning and information callbacks store an SSISLogEntry in the matching list when their
 * Log flag is set, then forward the description whatever the flag says; validation, execution and
 * progress callbacks only forward. The lists are filled and read under one lock, and ToString
 * merges them in time order. UtilPublic is a separate static wrapper over LicenseChecker calls.
 */
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common;
using TelriTor.Common.Cloud;

namespace TelriTor.PowerPack.Common
{
    public class PackageLogger : IDTSEvents
    {
        /// <summary>
        /// LogError, LogWarning and LogInformation decide whether OnError, OnWarning and
        /// OnInformation store an entry; they do not stop the forwarding to OnPackageEvent or
        /// Logger.
        /// </summary>
        public bool LogError;
        public bool LogWarning;
        public bool LogInformation;
        public bool LogExecutionStatusChanged;
        public bool LogPreValidate;
        public bool LogPostValidate;
        public bool LogTaskFailed;
        public bool LogVariableValueChanged;
        public bool LogPreExecute;
        public bool LogPostExecute;
        public bool LogProgress;
        public bool LogQueryCancel;

        public object Engine;
        /// <summary>
        /// Logger is optional; every callback that uses it checks for null first, so leaving it
        /// unset only drops that output.
        /// </summary>
        public LoggerBase Logger;

        /// <summary>
        /// No method here clears these lists, so entries pile up for the life of the logger.
        /// </summary>
        public List<SSISLogEntry> InfoMessages = new List<SSISLogEntry>();
        public List<SSISLogEntry> ErrorMessages = new List<SSISLogEntry>();
        public List<SSISLogEntry> WarningMessages = new List<SSISLogEntry>();

        public delegate void OnPackageEventEventHandler(object sender, string msg, string eventname);
        public event OnPackageEventEventHandler OnPackageEvent;

        /// <summary>
        /// syncLock guards each add and read of the three lists below, so a callback adding an
        /// entry never runs into ToString or AllErrors walking the same list.
        /// </summary>
        private readonly object syncLock = new object();
        /// <summary>
        /// Only the three message flags start true; the other bool fields keep the default false.
        /// </summary>
        public PackageLogger()
        {
            LogError = true;
            LogWarning = true;
            LogInformation = true;
        }


        public override string ToString()
        {

            lock (syncLock)
            {
                List<SSISLogEntry> allMsg =
                    new List<SSISLogEntry>(
                        InfoMessages.Count + WarningMessages.Count + ErrorMessages.Count);
                allMsg.AddRange(InfoMessages);
                allMsg.AddRange(WarningMessages);
                allMsg.AddRange(ErrorMessages);


                // Entries from all three lists are ordered by LogTime; List.Sort is not stable, so
                // entries with the same LogTime can come out in any order among themselves.
                allMsg.Sort((e, s) => e.LogTime.CompareTo(s.LogTime));

                List<string> szAllMsg = new List<string>(allMsg.Count);
                foreach (SSISLogEntry entry in allMsg)
                {
                    szAllMsg.Add(entry.ToString());
                }
                // With no entries this returns an empty string.
                return string.Join(Environment.NewLine, szAllMsg);
            }
        }

        /// <summary>
        /// AllInfos, AllWarnings and AllErrors return only each entry's Message, in the order
        /// added, rather than the entry.ToString() text that ToString uses.
        /// </summary>
        public string AllInfos()
        {
            lock (syncLock)
            {
                List<string> szAllMsg = new List<string>(this.InfoMessages.Count);
                foreach (SSISLogEntry entry in InfoMessages)
                {
                    szAllMsg.Add(entry.Message);
                }
                return string.Join(Environment.NewLine, szAllMsg);
            }
        }

        public string AllWarnings()
        {
            lock (syncLock)
            {
                List<string> szAllMsg = new List<string>(WarningMessages.Count);
                foreach (SSISLogEntry entry in WarningMessages)
                {
                    szAllMsg.Add(entry.Message);
                }
                return string.Join(Environment.NewLine, szAllMsg);
            }
        }

        public string AllErrors()
        {
            lock (syncLock)
            {
                List<string> szAllMsg = new List<string>(ErrorMessages.Count);
                foreach (SSISLogEntry entry in ErrorMessages)
                {
                    szAllMsg.Add(entry.Message);
                }
                return string.Join(Environment.NewLine, szAllMsg);
            }
        }

        public bool OnError(DtsObject source, int errorCode, string subComponent, string description, string helpFile, int helpContext, string idofInterfaceWithError)
        {
            string sSource = getShort(source);
            if (LogError)
            {
                // The stored text looks like [code:subComponent] description - source ); for
                // example code 5, subcomponent Dest, description Write failed and source Pkg (
                // Package) give [5:Dest] Write failed - Pkg ( Package) ).
                SSISLogEntry msg = new SSISLogEntry(MessageType.Error, sSource, "[" + errorCode + ":" + subComponent + "] " + description + " - " + sSource + " )");
                lock (syncLock)
                {
                    ErrorMessages.Add(msg);
                }
            }
            // OnPackageEvent and Logger receive only the raw description, not the bracketed text
            // kept in the list.
            if (OnPackageEvent != null)
                OnPackageEvent(this, description, "OnError");

            if (Logger != null)
                Logger.FireError(description);
            return false;
        }

        public void OnWarning(DtsObject source, int warningCode, string subComponent, string description, string helpFile, int helpContext, string idofInterfaceWithError)
        {
            string sSource = getShort(source);
            if (LogWarning)
            {
                SSISLogEntry msg = new SSISLogEntry(MessageType.Warning, sSource, "[" + warningCode + ":" + subComponent + "] " + description + " - " + sSource + " )");
                lock (syncLock)
                {
                    WarningMessages.Add(msg);
                }
            }
            if (OnPackageEvent != null)
                OnPackageEvent(this, description, "OnWarning");

            if (Logger != null)
                Logger.FireWarning(description);

        }

        /// <summary>
        /// fireAgain is not assigned here, so the caller's value stays as it was.
        /// </summary>
        public void OnInformation(DtsObject source, int informationCode, string subComponent, string description, string helpFile, int helpContext, string idofInterfaceWithError, ref bool fireAgain)
        {
            string sSource = getShort(source);
            if (LogInformation)
            {
                SSISLogEntry msg = new SSISLogEntry(MessageType.Information, sSource, "[" + informationCode + ":" + subComponent + "] " + description + " - " + sSource + " )");
                lock (syncLock)
                {
                    InfoMessages.Add(msg);
                }
            }
            if (OnPackageEvent != null)
                OnPackageEvent(this, description, "OnInformation");

            if (Logger != null)
                Logger.FireInfo(description);
        }

        /// <summary>
        /// The validation and execution callbacks store nothing; each builds a message from the
        /// short source name and forwards it to both outputs.
        /// </summary>
        public void OnPreValidate(Executable exec, ref bool fireAgain)
        {
            string sSource = getShort((DtsObject)exec);
            string msg = "The SSIS Package [" + getShort((DtsObject)exec);


            if (OnPackageEvent != null)
                OnPackageEvent(this, msg, "OnPreValidate");

            if (Logger != null)
                Logger.FireInfo(msg);

        }

        public void OnPostValidate(Executable exec, ref bool fireAgain)
        {
            string sSource = getShort((DtsObject)exec);
            string msg = "The package [" + getShort((DtsObject)exec);


            if (OnPackageEvent != null)
                OnPackageEvent(this, msg, "OnPostValidate");
            if (Logger != null)
                Logger.FireInfo(msg);

        }

        public void OnPreExecute(Executable exec, ref bool fireAgain)
        {
            string sSource = getShort((DtsObject)exec);
            string msg = "About to Execute [" + sSource;


            if (OnPackageEvent != null)
                OnPackageEvent(this, msg, "OnPreExecute");

            if (Logger != null)
                Logger.FireInfo(msg);

        }

        public void OnPostExecute(Executable exec, ref bool fireAgain)
        {
            string sSource = getShort((DtsObject)exec);
            string msg = "About to Execute [" + sSource;


            if (OnPackageEvent != null)
                OnPackageEvent(this, msg, "OnPostExecute");

            if (Logger != null)
                Logger.FireInfo(msg);

        }

        /// <summary>
        /// Breakpoint, status-change, task-failed and query-cancel callbacks only raise
        /// OnPackageEvent, using the callback name as both message and event name.
        /// </summary>
        public void OnBreakpointHit(IDTSBreakpointSite breakpointSite, BreakpointTarget breakpointTarget)
        {
            if (OnPackageEvent != null)
                OnPackageEvent(this, "OnBreakpointHit", "OnBreakpointHit");
        }

        public void OnCustomEvent(TaskHost taskHost, string eventName, string eventText, ref object[] arguments, string subComponent, ref bool fireAgain)
        {
        }

        public void OnExecutionStatusChanged(Executable exec, DTSExecStatus newStatus, ref bool fireAgain)
        {
            if (OnPackageEvent != null)
                OnPackageEvent(this, "OnExecutionStatusChanged", "OnExecutionStatusChanged");
        }
        /// <summary>
        /// For description Loading, counts 10 and 20 and 50 percent, both outputs get Loading -
        /// 10-&gt;20 [Something Completed] 50 percent; the string is built separately for each.
        /// </summary>
        public void OnProgress(TaskHost taskHost, string progressDescription, int percentComplete, int progressCountLow, int progressCountHigh, string subComponent, ref bool fireAgain)
        {
            if (OnPackageEvent != null)
                OnPackageEvent(this, progressDescription + " - " + progressCountLow + "->" + progressCountHigh + " [Something Completed] " + percentComplete + " percent", "OnProgress");
            if (Logger != null)
                Logger.FireInfo(progressDescription + " - " + progressCountLow + "->" + progressCountHigh + " [Something Completed] " + percentComplete + " percent");
        }

        /// <summary>
        /// Returning false tells the SSIS runtime, which polls this during execution, not to
        /// cancel.
        /// </summary>
        public bool OnQueryCancel()
        {
            if (OnPackageEvent != null)
                OnPackageEvent(this, "OnQueryCancel", "OnQueryCancel");
            return false;
        }

        public void OnTaskFailed(TaskHost taskHost)
        {
            if (OnPackageEvent != null)
                OnPackageEvent(this, "OnTaskFailed", "OnTaskFailed");
        }

        public void OnVariableValueChanged(DtsContainer DtsContainer, Variable variable, ref bool fireAgain)
        {
        }

        /// <summary>
        /// Cuts at the first comma, then keeps what follows the last dot: Ns.Sub.TaskType, Asm
        /// becomes Ns.Sub.TaskType and then TaskType. A string with neither character comes back
        /// unchanged, and null or empty is returned as is.
        /// </summary>
        private static string getShort(string e)
        {
            if (string.IsNullOrEmpty(e)) return e;
            string szShort = (e.IndexOf(',') >= 0) ? e.Substring(0, e.IndexOf(',')) : e;
            int TLD = szShort.LastIndexOf('.');
            if (TLD < 0) return szShort;
            return szShort.Substring(TLD + 1);
        }

        /// <summary>
        /// The type pattern picks the container kind so Name and CreationName can be read from the
        /// concrete type, giving Name ( ShortCreation); any other kind, or an exception while
        /// building the text, falls back to ToString followed by _ (_).
        /// </summary>
        private string getShort(DtsObject e)
        {
            try
            {
                string szRet = "";
                switch (e)
                {
                    case Package _:
                        {
                            var pkg = e as Package;
                            szRet = pkg.Name + " ( " + getShort(pkg.CreationName)
                                + ")";
                            break;
                        }
                    case TaskHost _:
                        {
                            var task = e as TaskHost;
                            szRet = task.Name + " ( " + getShort(task.CreationName)
                                + ")";
                            break;
                        }
                    case ForEachLoop _:
                        {
                            var frloop = e as ForEachLoop;
                            szRet = frloop.Name + " ( " + getShort(frloop.CreationName)
                                + ")";
                            break;
                        }
                    case ForLoop _:
                        {
                            var frloop = e as ForLoop;
                            szRet = frloop.Name + " ( " + getShort(frloop.CreationName)
                                + ")";
                            break;
                        }
                    case Sequence _:
                        {
                            var seqloop = e as Sequence;
                            szRet = seqloop.Name + " ( " + getShort(seqloop.CreationName)
                                + ")";
                            break;
                        }
                    default:
                        szRet = e.ToString() + " _ (_)";
                        break;
                }

                return szRet;
            }
            catch (Exception)
            {
                return e.ToString() + " _ (_)";
            }
        }


    }

    public static class UtilPublic
    {
        /// <summary>
        /// Forwards both arguments to LicenseChecker.LC_ChkFail with null and false for its other
        /// two parameters, then returns LicenseChecker._lcInfo as it stands after that call.
        /// </summary>
        public static LcInfo LCCHK(List<LicenseType> licTypes = null
            , LicenseType singleLicTypeToChk = LicenseType.Unknown
            )
        {
            LicenseChecker.LC_ChkFail(licTypes, singleLicTypeToChk, null, false);
            return LicenseChecker._lcInfo;
        }

        /// <summary>
        /// Only forwards to LicenseChecker.LC_RESET.
        /// </summary>
        public static void LCRESET()
        {
            LicenseChecker.LC_RESET();
        }
    }



    
}
