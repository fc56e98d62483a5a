using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;

namespace TelriTor.Tests.PowerPack.Sql
{
    /// <summary>
    /// Does for the tests what the host does for a task: loads its own XML, hands it connections
    /// (a managed connection manager as the connection's inner object) and variables, and runs
    /// the code its Execute runs once the licence check has passed.
    /// </summary>
    static class TaskHost
    {
        public const string PgConnStr = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres;Database=postgres;Pooling=false";

        public static T Load<T>(string taskXml) where T : DtsBaseTask, new()
        {
            var doc = new XmlDocument();
            doc.LoadXml(taskXml);
            var task = new T();
            task.LoadFromXML(doc.DocumentElement, null);
            return task;
        }

        public static ConnectionManager Connection(string name, string creationName, ConnectionManagerBase inner, string connStr = null)
        {
            var cm = new ConnectionManager(creationName) { Name = name, InnerObject = inner };
            if (connStr != null) cm.ConnectionString = connStr;
            return cm;
        }

        /// <summary>
        /// PreExecute, then the named private or protected method of the task (declared on
        /// declaringType), then Release, as the task's Execute does after the check.
        /// </summary>
        public static object RunBehindCheck(DtsBaseTask task, Type declaringType, string method, Connections conns, Variables vars, Events events, params object[] args)
        {
            task.PreExecute(conns, new VariableDispenser(vars), events, null);
            try
            {
                return declaringType.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, Array.ConvertAll(args, a => a.GetType()), null).Invoke(task, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
            finally
            {
                task.Release();
            }
        }
    }

    class Events : IDTSComponentEvents, IDTSInfoEvents
    {
        public readonly List<string> Infos = new List<string>();
        public readonly List<string> Errors = new List<string>();

        public bool FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext)
        {
            Errors.Add(description);
            return false;
        }

        public void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext)
        {
        }

        public void FireInformation(int informationCode, string subComponent, string description, string helpFile, int helpContext, ref bool fireAgain)
        {
            Infos.Add(description);
        }

        public void FireBreakpointHit(BreakpointTarget breakpointTarget)
        {
        }
    }
}
