/*
 * Tests WindowTaskScheduler's fluent builder from end to end: each test builds a task, calls
 * Execute, then runs SCHTASKS.exe /Query itself and checks the LIST-format text. The static
 * constructor runs once for the class, so all tests share one PATH, one store folder and one
 * culture, and each test keeps apart by using its own task names. For each failure the test checks
 * both SchedulerResponse.ErrorMessage and that Query finds no task.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using JalraTix.WindowsTaskScheduler;
using JalraTix.WindowsTaskScheduler.Models;
using Xunit;

namespace JalraTix.WindowsTaskScheduler.Tests
{
    public class WindowTaskSchedulerTests
    {
        /// <summary>
        /// Month and day differ, so the expected 05/03/2027 shows that the month comes first.
        /// </summary>
        static readonly DateTime Day = new DateTime(2027, 5, 3);

        static WindowTaskSchedulerTests()
        {
            // The library starts SCHTASKS.exe through PATH: put the stand-in in stubs/ first, and
            // give it a store of its own for this run.
            String dir = AppContext.BaseDirectory;
            // Climbs from the output folder toward the root; if no stubs/SCHTASKS.exe exists,
            // GetDirectoryName reaches null and Path.Combine throws in the type initializer.
            while (!File.Exists(Path.Combine(dir, "stubs", "SCHTASKS.exe")))
                dir = Path.GetDirectoryName(dir);
            // Prepending makes this SCHTASKS.exe win over any other on PATH, for this process and
            // every process it starts.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            // A fresh GUID folder means leftovers from earlier runs never show up in Query output;
            // SCHTASKS.exe gets the path through the inherited environment.
            Environment.SetEnvironmentVariable("SCHTASKS_STUB_DIR", Path.Combine(Path.GetTempPath(), "schtasks-tests-" + Guid.NewGuid().ToString("N")));
            // A culture whose date separator is not a slash: schtasks still takes MM/dd/yyyy.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
        }

        /// <summary>What the stand-in holds for the task on this machine or on host, as its /Query prints it; null when it holds none.</summary>
        static String Query(String taskName, String host = null)
        {
            ProcessStartInfo info = new ProcessStartInfo("SCHTASKS.exe") { RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (String arg in new[] { "/Query", "/TN", taskName, "/FO", "LIST", "/v" })
                info.ArgumentList.Add(arg);
            // Without a host the query reads the local store; the remote test relies on this to
            // tell the two stores apart.
            if (host != null)
                foreach (String arg in new[] { "/S", host })
                    info.ArgumentList.Add(arg);
            using (Process p = Process.Start(info))
            {
                String output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // Only the exit code decides between text and null; standard error is never read.
                return p.ExitCode == 0 ? output : null;
            }
        }

        static void AssertSuccess(SchedulerResponse response)
        {
            // ErrorMessage becomes the failure text, so a refused Execute shows its reason.
            Assert.True(response.IsSuccess, response.ErrorMessage);
        }

        [Fact]
        public void DailyTaskRepeatsWithStartAndDurationOfADayOrMore()
        {
            // The 150-minute interval fits inside the 26-hour duration, so the
            // interval-versus-duration check passes.
            AssertSuccess(WindowTaskScheduler.Configure().CreateTask("daily", "/opt/app/run.sh")
                .RunDaily().RunEveryXMinutes(150)
                .SetStartTime(new TimeSpan(9, 5, 0)).SetStartDate(Day)
                .RunDurationFor(new TimeSpan(1, 2, 0, 0)).Execute());

            String task = Query("daily");
            Assert.Contains("TaskName: daily\n", task);
            Assert.Contains("Task To Run: /opt/app/run.sh\n", task);
            Assert.Contains("Schedule Type: Daily\n", task);
            Assert.Contains("Repeat: Every: 150\n", task);
            Assert.Contains("Start Time: 09:05:00\n", task);
            // Even under de-DE, whose separator is a dot, the date must come out as MM/dd/yyyy
            // with slashes.
            Assert.Contains("Start Date: 05/03/2027\n", task);
            // TimeSpan(1, 2, 0, 0) is 26 hours, so hours are not wrapped at 24: 0026:00.
            Assert.Contains("Repeat: Until: Duration: 0026:00\n", task);
        }

        [Fact]
        public void WeeklyTaskRunsOnChosenDaysEveryNWeeks()
        {
            AssertSuccess(WindowTaskScheduler.Configure().CreateTask("weekly", "run")
                .RunWeekly().SetWeeksToRun(2, WeekDays.MON, WeekDays.FRI).Execute());

            String task = Query("weekly");
            Assert.Contains("Schedule Type: Weekly\n", task);
            Assert.Contains("Days: MON,FRI\n", task);
            Assert.Contains("Modifier: 2\n", task);
            // With no minute interval given, no Repeat line may appear.
            Assert.DoesNotContain("Repeat:", task);
        }

        [Fact]
        public void WeeklyTaskWithRepeatIntervalDerivesDuration()
        {
            // The second number is a 119-minute repeat interval; no RunDurationFor is called, yet
            // a two-hour duration is expected, so Execute must derive one.
            AssertSuccess(WindowTaskScheduler.Configure().CreateTask("weekly-repeat", "run")
                .RunWeekly().SetWeeksToRun(1, 119, WeekDays.WED).Execute());

            String task = Query("weekly-repeat");
            Assert.Contains("Days: WED\n", task);
            Assert.Contains("Repeat: Every: 119\n", task);
            Assert.Contains("Repeat: Until: Duration: 0002:00\n", task);
        }

        [Fact]
        public void MonthlyTaskRunsInListedMonthsOnADay()
        {
            AssertSuccess(WindowTaskScheduler.Configure().CreateTask("monthly-list", "run")
                .RunMonthly().SetMonthsToRun(0, 15, CalendarMonths.APR, CalendarMonths.MAY, CalendarMonths.JUN).Execute());

            String task = Query("monthly-list");
            Assert.Contains("Schedule Type: Monthly\n", task);
            Assert.Contains("Days: 15\n", task);
            Assert.Contains("Months: APR,MAY,JUN\n", task);
            Assert.DoesNotContain("Modifier", task);
        }

        [Fact]
        public void MonthlyTaskRunsEveryNMonths()
        {
            AssertSuccess(WindowTaskScheduler.Configure().CreateTask("monthly-apart", "run")
                .RunMonthly().SetMonthsToRun(30, 1, 3).Execute());

            String task = Query("monthly-apart");
            Assert.Contains("Repeat: Every: 30\n", task);
            Assert.Contains("Days: 1\n", task);
            Assert.Contains("Modifier: 3\n", task);
            Assert.DoesNotContain("Months", task);
        }

        [Fact]
        public void HourlyTaskEndsAtEndTimeAndDate()
        {
            AssertSuccess(WindowTaskScheduler.Configure().CreateTask("hourly", "run")
                .RunHourly().SetStartTime(new TimeSpan(8, 0, 0))
                .SetEndTime(new TimeSpan(18, 30, 0)).SetEndDate(Day).Execute());

            String task = Query("hourly");
            Assert.Contains("Schedule Type: Hourly\n", task);
            Assert.Contains("Start Time: 08:00:00\n", task);
            Assert.Contains("Repeat: Until: Time: 18:30:00\n", task);
            Assert.Contains("End Date: 05/03/2027\n", task);
        }

        [Fact]
        public void CreatingAnExistingTaskReplacesItAndDeleteTaskRemovesIt()
        {
            AssertSuccess(WindowTaskScheduler.Configure().CreateTask("replaced", "first").RunHourly().Execute());
            // The second Execute on the same name must succeed and overwrite; RunEveryXMinutes()
            // relies on its default interval.
            AssertSuccess(WindowTaskScheduler.Configure().CreateTask("replaced", "second").RunDaily().RunEveryXMinutes().Execute());

            String task = Query("replaced");
            Assert.Contains("Task To Run: second\n", task);
            Assert.Contains("Schedule Type: Daily\n", task);

            WindowTaskScheduler.Configure().DeleteTask("replaced");
            // Removal is seen only as Query returning null, that is, SCHTASKS exiting nonzero for
            // the name.
            Assert.Null(Query("replaced"));
        }

        [Fact]
        public void RemoteTaskIsCreatedReplacedAndDeletedOnTheRemoteMachineOnly()
        {
            // A local task of the same name comes first, to show that the remote calls never touch
            // it.
            AssertSuccess(WindowTaskScheduler.Configure().CreateTask("remote", "local").RunHourly().Execute());
            AssertSuccess(WindowTaskScheduler.Configure("server01", "admin", "secret")
                .CreateTask("remote", "first").RunHourly().Execute());
            AssertSuccess(WindowTaskScheduler.Configure("server01", "admin", "secret")
                .CreateTask("remote", "second").RunHourly().Execute());

            // The host and credentials given to Configure are recorded ahead of the task, and only
            // the second target remains.
            Assert.StartsWith("HostName: server01\nUser: admin\nPassword: secret\nTaskName: remote\nTask To Run: second\n", Query("remote", "server01"));
            Assert.Contains("Task To Run: local\n", Query("remote"));

            WindowTaskScheduler.Configure("server01", "admin", "secret").DeleteTask("remote");
            Assert.Null(Query("remote", "server01"));
            Assert.NotNull(Query("remote"));
        }

        [Fact]
        public void FailuresComeBackUnsuccessfulAndRecordNoTask()
        {
            SchedulerResponse weeks = WindowTaskScheduler.Configure().CreateTask("too-many-weeks", "run")
                .RunWeekly().SetWeeksToRun(53, WeekDays.MON).Execute();
            Assert.False(weeks.IsSuccess);
            // 53 exceeds the week limit; Execute returns the message instead of throwing.
            Assert.Equal("RunEveryXWeeks value in SetWeeksToRun method should be less than 52", weeks.ErrorMessage);
            Assert.Null(Query("too-many-weeks"));

            SchedulerResponse duration = WindowTaskScheduler.Configure().CreateTask("short-duration", "run")
                .RunDaily().RunEveryXMinutes(120).RunDurationFor(new TimeSpan(1, 30, 0)).Execute();
            Assert.False(duration.IsSuccess);
            Assert.Equal("Duration minutes should be greater than Run every minutes", duration.ErrorMessage);
            Assert.Null(Query("short-duration"));

            SchedulerResponse refused = WindowTaskScheduler.Configure().CreateTask("whole-day", "run")
                .RunHourly().SetStartTime(TimeSpan.FromDays(1)).Execute();
            Assert.False(refused.IsSuccess);
            Assert.StartsWith("ERROR: Invalid /ST value '1.00:00:00'", refused.ErrorMessage);
            Assert.Null(Query("whole-day"));
        }
    }
}
