using System;
using System.Diagnostics;
using Xunit;
using static TelriTor.Tests.PowerPack.Tasks.TaskHarness;

namespace TelriTor.Tests.PowerPack.Tasks
{
    public class TimerTaskTests
    {
        [Fact]
        public void Execute_BehindLicenceCheck_WaitsTheRelativeTime()
        {
            var task = Load("TelriTor.PowerPack.Task.TimerTask.TimerTask", TaskXml("TimerTask",
                "Mode", "Relative", "TimerSeconds", "1", "TimerMinutes", "0", "TimerHours", "0", "TimerDays", "0"));
            var events = new Events();
            var watch = Stopwatch.StartNew();

            RunBehindCheck(task, "Wait", null, NewVariables(), events);

            Assert.InRange(watch.ElapsedMilliseconds, 950, 5000);
            Assert.Equal(new[] { "Will wait for 0 days 0 hours 0 mins 1 seconds" }, events.Infos);
        }

        // Absolute mode: the target comes from the DateTime variable; with IgnoreDatePart only its
        // time of day counts, so a time earlier today is past and there is no wait.
        [Theory]
        [InlineData(1200, false, true)]
        [InlineData(-3600000, false, false)]
        [InlineData(-86400000 + 1200, true, true)]
        public void Absolute_WaitsUntilTheVariablesTime(int offsetMs, bool ignoreDatePart, bool waits)
        {
            var target = DateTime.Now.AddMilliseconds(offsetMs);
            if (ignoreDatePart && target.Date != DateTime.Now.AddDays(-1).Date) return; // near midnight
            var task = Load("TelriTor.PowerPack.Task.TimerTask.TimerTask", TaskXml("TimerTask",
                "Mode", "Absolute", "ReadDateTimeFromVariable", "True", "TimerDateTimeVariable", "User::Until", "IgnoreDatePart", ignoreDatePart.ToString()));
            var events = new Events();
            var watch = Stopwatch.StartNew();

            RunBehindCheck(task, "Wait", null, NewVariables("Until", target), events);

            if (waits)
                Assert.InRange(watch.ElapsedMilliseconds, 150, 5000);
            else
                Assert.Equal(new[] { "Not waiting since time is already passed..." }, events.Infos);
        }

        [Fact]
        public void Absolute_VariableNotADate_FailsTheRun()
        {
            var task = Load("TelriTor.PowerPack.Task.TimerTask.TimerTask", TaskXml("TimerTask",
                "Mode", "Absolute", "ReadDateTimeFromVariable", "True", "TimerDateTimeVariable", "User::Until"));

            Assert.Throws<InvalidCastException>(() => RunBehindCheck(task, "Wait", null, NewVariables("Until", "tomorrow"), new Events()));
        }
    }
}
