/*
 * Times named sections of code through a static registry of PerfData entries keyed by name, shared
 * by all callers. Start stamps the start time and Stop stamps the end time, and either creates the
 * entry if it is missing. Stop with no name stops the most recent Start.
 */
using System;
using System.Collections.Generic;

namespace TelriTor.Common
{
    public class PerfData
    {
        public DateTime StartTime;
        public DateTime EndTime;
        /// <summary>
        /// If Stop runs without a matching Start, StartTime keeps its default value and the
        /// difference becomes very large.
        /// </summary>
        public double TimeDiffMiliseconds   {   get { return (EndTime - StartTime).TotalMilliseconds; } }
        public double TimeDiffSeconds  { get { return (EndTime - StartTime).TotalSeconds; } }
        public string Name;
    }

    public class Perf
    {
        private static Dictionary<string, PerfData> items = new Dictionary<string, PerfData>();
        private static DateTime[] MyTimes;

        private static string CurrentName;
        public static PerfData Start(string name = "test")
        {
            CurrentName = name;
            PerfData p;

            // Restarting an entry keeps its old EndTime until Stop runs, so the differences read
            // in between can be negative.
            if (items.ContainsKey(name))
            {
                p = items[name];
                p.StartTime = DateTime.Now;
            }
            else
            {
                p = new PerfData() {Name = name, StartTime = DateTime.Now};
                items.Add(name, p);
            }

            return p;
        }

        public static PerfData Stop(string name = "")
        {
            // Uses the name from the latest Start call. That is null if Start was never called,
            // and the dictionary lookup then throws.
            if (name == "") { name = CurrentName; }
            PerfData p;

            if (items.ContainsKey(name))
            {
                p = items[name];
                p.EndTime = DateTime.Now;
            }
            else
            {
                p = new PerfData(){Name = name, EndTime = DateTime.Now};
                items.Add(name, p);
            }

            return p;
        }

    }


}
