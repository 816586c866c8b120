// Stand-in for Unity Cloud Diagnostics' user reporting client (Unity.Cloud.UserReporting.Plugin), as far as the game
// uses it: a report holds the screenshots taken before it was made (captures of the screen, see stubs/ScreenCapture/),
// and as no reporting service can be reached here, a sent report is kept in the data folder's UserReports/ folder,
// one JSON file each.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Unity.Cloud.UserReporting
{
    public class UserReport
    {
        public string Summary;
        public string Description;
        public List<UserReportScreenshot> Screenshots = new List<UserReportScreenshot>();
    }

    public class UserReportScreenshot
    {
        public string Capture;
    }
}

namespace Unity.Cloud.UserReporting.Plugin
{
    public static class UnityUserReporting
    {
        public static UserReportingClient CurrentClient { get; } = new UserReportingClient();
    }

    public class UserReportingClient
    {
        readonly List<UserReportScreenshot> screenshots = new List<UserReportScreenshot>();

        public void TakeScreenshot() => screenshots.Add(new UserReportScreenshot { Capture = ScreenCapture.Capture() });

        public void CreateUserReport(Action<UserReport> callback)
        {
            var report = new UserReport { Screenshots = new List<UserReportScreenshot>(screenshots) };
            screenshots.Clear();
            callback(report);
        }

        public void SendUserReport(UserReport report, Action<bool, UserReport> callback)
        {
            var folder = Path.Combine(Application.persistentDataPath, "UserReports");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, $"{DateTime.Now:yyyy-MM-dd_HH-mm-ss-fff}.json"), JsonConvert.SerializeObject(report, Formatting.Indented));
            callback(true, report);
        }
    }
}
