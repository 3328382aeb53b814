/*
 * Runs the plug-in under test the way a host would, driving it from a single STA thread. Ui.Run
 * queues each test body onto one long-lived thread and blocks until the body finishes. PluginHost
 * writes a fresh data folder holding a saved session, then creates, shows and starts the plug-in.
 * A 50 ms WinForms timer records and answers modal dialogs, and tests read the form's private
 * fields by name through reflection. Pump keeps the message loop running until a condition holds,
 * so timers, dialogs and posted continuations can make progress.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Example;
using Newtonsoft.Json;
using Obsalin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obsalin.Tests
{
    /// <summary>Runs every test body on one UI thread, as the host runs its windows.</summary>
    public static class Ui
    {
        /// <summary>
        /// Only the one thread started below takes from this queue, so bodies run one at a time in
        /// the order Run was called. Together with the assembly-wide ban on parallel tests, this
        /// keeps static state such as App.PathRoot from being shared by two tests at once.
        /// </summary>
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        static Ui()
        {
            // The thread is a background thread, so the test process can exit while it still waits
            // on the empty queue.
            var thread = new Thread(() => { foreach (var action in queue.GetConsumingEnumerable()) action(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action body)
        {
            // The body's exception is caught on the UI thread and rethrown here with its original
            // stack, so xUnit reports the failure as the test's own. A body that never returns
            // blocks the Wait below forever.
            Exception error = null;
            var done = new ManualResetEventSlim();
            queue.Add(() =>
            {
                try { body(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }

    /// <summary>
    /// The plug-in as the example host creates and starts it, in a data folder of its own; modal
    /// dialogs are handed to OnDialog (by default answered with Answer) and their texts kept.
    /// </summary>
    public sealed class PluginHost : IDisposable
    {
        public readonly FrmMenu Menu = new FrmMenu();
        public readonly AppPlugin Plugin;
        public readonly List<string> Dialogs = new List<string>();
        public readonly DialogResult Answer;
        public Action<Form> OnDialog;
        /// <summary>
        /// A WinForms timer ticks only while this thread pumps messages, which happens in Pump's
        /// DoEvents or in the message loop a modal dialog runs. That is why dialogs opened inside
        /// Click still get answered.
        /// </summary>
        private readonly System.Windows.Forms.Timer dialogs = new System.Windows.Forms.Timer { Interval = 50 };

        public static string NewHome(Action<AppSession> session = null)
        {
            // PathRoot is static, so every later PluginHost and every App path follows this new
            // temporary folder until the next call to NewHome.
            App.PathRoot = Path.Combine(Path.GetTempPath(), "obsalin-tests", Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            // All intervals are zero so the runs don't wait between steps. The callback can change
            // the session before it is serialized to demo_1.json.
            var saved = new AppSession("", "", new AppSettings { IntervalListMax = 0, IntervalListMin = 0, IntervalNextPageMin = 0, IntervalNextPageMax = 0, IntervalDetailMin = 0, IntervalDetailMax = 0 });
            session?.Invoke(saved);
            Directory.CreateDirectory(App.PathSessions);
            File.WriteAllText(App.PathSessions + "demo_1.json", JsonConvert.SerializeObject(saved));
            return App.PathRoot;
        }

        public PluginHost(string home, DialogResult answer = DialogResult.Yes)
        {
            App.PathRoot = home;
            Answer = answer;
            // Installing this context makes async continuations post back to this thread, where
            // they run when Pump or a dialog loop processes messages.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            dialogs.Tick += (s, e) =>
            {
                // Only modal forms still showing DialogResult None are picked, so a dialog already
                // answered is not handled twice. ToList copies the set first, because setting
                // DialogResult closes the form and changes OpenForms.
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.DialogResult == DialogResult.None).ToList())
                {
                    Dialogs.Add(string.Join(" ", form.Controls.OfType<Label>().Select(l => l.Text)));
                    // A FlowLayoutPanel holding two buttons is the Yes/No layout UIMessageDialog
                    // builds, so it gets Answer; any other dialog is closed with OK.
                    if (OnDialog != null) OnDialog(form);
                    else form.DialogResult = form.Controls.OfType<FlowLayoutPanel>().Any(p => p.Controls.Count == 2) ? Answer : DialogResult.OK;
                }
            };
            dialogs.Start();
            // The form is shown before Start. The constructor then pumps until the form's Driver
            // field is set (up to 30 s), so every test begins with the browser ready.
            Plugin = Program.CreatePlugin(Menu);
            Plugin.PluginForm().Show();
            Plugin.Start();
            Pump(() => Get<object>("Driver") != null);
        }

        public FrmOpensooqInternational Form => Plugin.FrmPlugin;
        public AppSession Session => Get<AppSession>("Session");
        public AxBrowser Browser => Get<AxBrowser>("Browser");
        public List<string> Logs => Get<AxLog>("Log").Datas.Select(l => l.Text).ToList();

        public T Get<T>(string field) => Field<T>(Form, field);

        /// <summary>
        /// GetField gives null for an unknown name, so a mistyped field name fails here with a
        /// NullReferenceException, and a wrong T fails with an InvalidCastException.
        /// </summary>
        public static T Field<T>(object owner, string field)
            => (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        public void Click(string button) => Get<Button>(button).PerformClick();

        /// <summary>
        /// The condition is tested before any pumping, so a condition that already holds returns at
        /// once. Otherwise each round processes pending messages and sleeps 10 ms, and the method
        /// throws once the given seconds have passed.
        /// </summary>
        public void Pump(Func<bool> until, int seconds = 30)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!until())
            {
                if (DateTime.Now > end) throw new TimeoutException("The plug-in did not get there in time");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Runs until the Start/Stop button reads Start again.</summary>
        public void PumpUntilIdle() => Pump(() => !Session.IsProcessing && Get<Button>("BtnProses").Text == Sunny.UI.BaseConfig<CT>.Current.Start);

        /// <summary>
        /// The plug-in is stopped before its form closes. The dialog timer goes last, and after
        /// that no dialog is answered.
        /// </summary>
        public void Dispose()
        {
            Plugin.Stop();
            Plugin.PluginForm().Close();
            dialogs.Dispose();
        }
    }
}
