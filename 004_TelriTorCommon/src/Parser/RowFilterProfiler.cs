/*
 * Collects named counters and elapsed-tick totals in static dictionaries shared by the whole
 * process, and records only while the enabled flag is set. Start turns recording on and clears
 * earlier data. Stop turns it off but keeps the numbers for GetReport, and Reset clears the data
 * without changing the flag. TimeOperation returns a scope that reads a timestamp when created
 * and, if recording is on when it is disposed, adds the elapsed ticks to its category.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace TelriTor.Common.Parser
{
    /// <summary>
    /// Profiler for performance tracking of row filter operations.
    /// Enable via static flag.
    /// </summary>
    public class RowFilterProfiler
    {
        /// <summary>
        /// Checked by every record call, so counting and timing calls return at once while it is
        /// false.
        /// </summary>
        private static bool _enabled = false;

        private static readonly Dictionary<string, long> _counters = new Dictionary<string, long>();
        private static readonly Dictionary<string, long> _timings = new Dictionary<string, long>();
        private static readonly Stopwatch _globalTimer = new Stopwatch();

        public static bool Enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        /// <summary>
        /// Start profiling session.
        /// </summary>
        public static void Start()
        {
            _enabled = true;
            _counters.Clear();
            _timings.Clear();
        }

        /// <summary>
        /// Stop profiling session.
        /// </summary>
        public static void Stop()
        {
            _enabled = false;
        }

        /// <summary>
        /// Reset all counters and timings.
        /// </summary>
        public static void Reset()
        {
            _counters.Clear();
            _timings.Clear();
        }

        /// <summary>
        /// Increment a counter.
        /// </summary>
        public static void IncrementCounter(string name)
        {
            if (!_enabled) return;
            // A name seen for the first time starts at zero before the increment.
            if (!_counters.ContainsKey(name))
                _counters[name] = 0;
            _counters[name]++;
        }

        /// <summary>
        /// Add timing to a category.
        /// </summary>
        public static void AddTiming(string name, long ticks)
        {
            if (!_enabled) return;
            if (!_timings.ContainsKey(name))
                _timings[name] = 0;
            // Repeated timings under one name add up, so a category holds its total ticks across
            // all calls.
            _timings[name] += ticks;
        }

        /// <summary>
        /// Create a scoped timer for an operation.
        /// </summary>
        public static IDisposable TimeOperation(string name)
        {
            // Meant for a using block. The scope is created even while recording is off, and
            // whether it records is decided at Dispose.
            return new TimingScope(name);
        }

        /// <summary>
        /// Get formatted report of all metrics.
        /// </summary>
        public static string GetReport()
        {
            var sb = new StringBuilder();
            sb.AppendLine("=== RowFilter Profiler Report ===");
            sb.AppendLine();

            // Counters
            if (_counters.Count > 0)
            {
                sb.AppendLine("COUNTERS:");
                foreach (var kv in _counters.OrderByDescending(x => x.Value))
                {
                    sb.AppendLine($"  {kv.Key,-40} {kv.Value,12}");
                }
                sb.AppendLine();
            }

            // Timings
            if (_timings.Count > 0)
            {
                sb.AppendLine("TIMINGS (ms):");
                // Percentages are shares of the sum over all categories. When scopes nest, both
                // outer and inner time are counted, so the total can exceed the wall-clock time.
                var totalTicks = _timings.Values.Sum();
                foreach (var kv in _timings.OrderByDescending(x => x.Value))
                {
                    var pct = totalTicks > 0 ? (kv.Value * 100.0 / totalTicks) : 0;
                    // Ticks are Stopwatch timestamp units divided by the timer frequency; at
                    // 10,000,000 per second, 25,000 ticks print as 2.50 ms.
                    var ms = kv.Value * 1000.0 / Stopwatch.Frequency;
                    sb.AppendLine($"  {kv.Key,-40} {ms,10:F2} ms  ({pct:F1}%)");
                }
                sb.AppendLine();

                sb.AppendLine($"TOTAL TIME: {totalTicks * 1000.0 / Stopwatch.Frequency:F2} ms");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Write report (no-op, just for API compatibility)
        /// </summary>
        public static void WriteReport()
        {
        }

        private class TimingScope : IDisposable
        {
            private readonly string _name;
            private readonly long _startTicks;

            public TimingScope(string name)
            {
                _name = name;
                _startTicks = Stopwatch.GetTimestamp();
            }

            public void Dispose()
            {
                // A scope created while recording was off still records if recording was switched
                // on before it is disposed, and one disposed after Stop records nothing.
                if (_enabled)
                {
                    var elapsedTicks = Stopwatch.GetTimestamp() - _startTicks;
                    AddTiming(_name, elapsedTicks);
                }
            }
        }
    }
}
