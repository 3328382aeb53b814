/*
 * Stand-in for the host program's SDK, which can't be had here: the plug-in contract, the account,
 * the window that holds the plug-in's form, the paths and texts, the data classes and the helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    public interface IPlugin2
    {
        string Name();
        FrmTemplate PluginForm();
        Task Start();
        void Stop();
        void ResetCount();
    }

    public class Account
    {
        public string Id { get; set; }
        public string Code { get; set; }
    }

    public class FrmWithCallBack : Sunny.UI.UIForm { }

    /// <summary>The host's window around one plug-in's form.</summary>
    public class FrmTemplate : Form
    {
        public FrmTemplate(Account account, object frmMenu, Form plugin)
        {
            Width = 1200;
            Height = 800;
            plugin.TopLevel = false;
            plugin.FormBorderStyle = FormBorderStyle.None;
            plugin.Dock = DockStyle.Fill;
            Controls.Add(plugin);
            plugin.Show();
        }
    }

    public static class App
    {
        /// <summary>The host's data folder; OBSALIN_HOME points it elsewhere.</summary>
        public static string PathRoot { get; set; } = (Environment.GetEnvironmentVariable("OBSALIN_HOME")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Obsalin")) + Path.DirectorySeparatorChar;
        public static string PathSessions => PathRoot + "Sessions" + Path.DirectorySeparatorChar;
        public static List<Form> TranslateForms { get; } = new List<Form>();

        public static void Debug(string text, string kind)
        {
            Directory.CreateDirectory(PathRoot);
            File.AppendAllText(PathRoot + "debug.log", $"{DateTime.Now:s} [{kind}] {text}{Environment.NewLine}");
        }
    }

    /// <summary>The host's English texts.</summary>
    public class CT
    {
        public string Start { get; set; } = "Start";
        public string Stop { get; set; } = "Stop";
        public string Continue { get; set; } = "Continue";
        public string Process { get; set; } = "Process";
        public string Results { get; set; } = "Results";
        public string Logs { get; set; } = "Logs";
        public string Options { get; set; } = "Options";
        public string Filters { get; set; } = "Filters";
        public string Actions { get; set; } = "Actions";
        public string ClearCache { get; set; } = "Clear cache";
        public string ExportToExcel { get; set; } = "Export";
        public string LimitResults { get; set; } = "Limit results";
        public string Data { get; set; } = "data";
        public string Category { get; set; } = "Category";
        public string Country { get; set; } = "Country";
        public string SaveToList { get; set; } = "Save to list";
        public string IsDebug { get; set; } = "Debug";
        public string IsLoadImages { get; set; } = "Load images";
        public string Login { get; set; } = "Login";
        public string Username { get; set; } = "Username";
        public string Password { get; set; } = "Password";
        public string IsSaveOnlyHasPhone { get; set; } = "Save only leads with a phone";
        public string Interval { get; set; } = "Interval";
        public string NextPage { get; set; } = "Next page";
        public string Seconds { get; set; } = "seconds";
        public string FilterBlockedUrls { get; set; } = "Blocked URLs (one per line)";
        public string ResetDefault { get; set; } = "Reset to default";
        public string PhoneInitial { get; set; } = "phone initials";
        public string ReadyToStart { get; set; } = "Ready to start";
        public string SessionNotCompleted { get; set; } = "The last session of {0} was not completed. Continue it?";
        public string StopByUser { get; set; } = "Stopped by user";
        public string PleaseLogin { get; set; } = "Please log in first, or set a username and password in Options";
        public string GetDetail { get; set; } = "Get detail";
        public string DetailDataNotFound { get; set; } = "Detail data not found";
        public string LinkToUserNotFound { get; set; } = "Link to the user not found";
        public string DuplicateData { get; set; } = "Duplicate data";
        public string Completed { get; set; } = "{0} completed";
        public string NoResultStop { get; set; } = "No result, stopped";
        public string ReachedLimitList { get; set; } = "Reached the end of the list";
        public string ReachedLimitScroll { get; set; } = "Reached the scroll limit";
        public string ReachedLimitTarget { get; set; } = "Reached the target limit";
        public string GoToPage { get; set; } = "Go to page";
        public string LinkNextPageNotFound { get; set; } = "Link to the next page not found";
    }

    public class LeadTarget
    {
        public string Url { get; set; }
        public string Name { get; set; }
    }

    public class Lead
    {
        public string ExtId { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Country { get; set; }
        public string Category { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string Rating { get; set; }
        public string Reviews { get; set; }
        public string Photo { get; set; }
        public string Url { get; set; }
        /// <summary>0 new, 2 saved to the lists server.</summary>
        public int Progres { get; set; }
    }

    public class Log
    {
        public DateTime Time { get; set; } = DateTime.Now;
        public string Kind { get; set; }
        public string Text { get; set; }
    }

    public static class StringHelper
    {
        /// <summary>The text between the first start and the next end after it; "" when either is missing.</summary>
        public static string GetBetween(string text, string start, string end)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(start) || string.IsNullOrEmpty(end)) return "";
            int from = text.IndexOf(start, StringComparison.Ordinal);
            if (from < 0) return "";
            from += start.Length;
            int to = text.IndexOf(end, from, StringComparison.Ordinal);
            return to < 0 ? "" : text.Substring(from, to - from);
        }

        public static bool IsNumber(string text) => int.TryParse(text, out _);

        /// <summary>
        /// Writes the number's digits with the calling code in front (a leading 0 or 00+code is
        /// replaced). With initials (comma separated) the number must start with one of them,
        /// after the calling code or as a whole, else it gives "".
        /// </summary>
        public static string FormatPhone(string phone, string callingCode, string initials)
        {
            string digits = Regex.Replace(phone ?? "", "[^0-9]", "");
            string code = Regex.Replace(callingCode ?? "", "[^0-9]", "");
            if (digits.StartsWith("00" + code)) digits = digits.Substring(2);
            else if (digits.StartsWith("0")) digits = code + digits.TrimStart('0');
            else if (!digits.StartsWith(code)) digits = code + digits;
            var allowed = (initials ?? "").Split(',').Select(i => Regex.Replace(i, "[^0-9]", "")).Where(i => i.Length > 0).ToList();
            if (allowed.Count > 0 && !allowed.Any(i => digits.StartsWith(code + i) || digits.StartsWith(i))) return "";
            return digits;
        }
    }

    public class RandomGenerator
    {
        private static readonly Random random = new Random();
        /// <summary>A number from min to max, both included.</summary>
        public int RandomNumber(int min, int max) => random.Next(min, Math.Max(min, max) + 1);
    }
}

public static class Extensions
{
    public static string[] Split(this string text, string separator, StringSplitOptions options)
        => (text ?? "").Split(new[] { separator }, options);

    public static string ReplaceByEmpty(string text, string[] values)
    {
        foreach (var value in values.Where(v => !string.IsNullOrEmpty(v)))
            text = text.Replace(value, "");
        return text;
    }

    public static string GetBetween(this string text, string start, string end) => Obsalin.StringHelper.GetBetween(text, start, end);

    /// <summary>RSA with the key pair kept in the user's key store under the given name.</summary>
    public static string EncryptRSA(this string text, string keyName)
    {
        using (var rsa = Rsa(keyName))
            return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), true));
    }

    public static string DecryptRSA(this string text, string keyName)
    {
        using (var rsa = Rsa(keyName))
            return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(text), true));
    }

    private static RSACryptoServiceProvider Rsa(string keyName)
        => new RSACryptoServiceProvider(2048, new CspParameters { KeyContainerName = "Obsalin" + keyName });
}
