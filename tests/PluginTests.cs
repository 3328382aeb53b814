/*
 * xUnit tests that drive the plug-in end to end. Each test runs inside Ui.Run, prepares a data
 * folder with NewHome (often adjusting the saved session first), opens a PluginHost, presses
 * buttons and pumps until a state is reached. The tests then check the session, logs, browser
 * location and written files. Several tests open a second host on the same folder to check what
 * persisted from the first.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Sunny.UI;
using Xunit;

namespace Obsalin.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// Expected dialog and log texts are compared against these exact English strings.
        /// </summary>
        private static CT T => BaseConfig<CT>.Current;

        [Fact]
        public void Start_FillsTheListsAndOpensTheCountrysListingPage_StopClosesTheBrowser()
        {
            Ui.Run(() =>
            {
                var home = PluginHost.NewHome();
                // The list is added before the host exists, so the single "Cars" node must already
                // be in the tree when the form first fills it, with no refresh.
                Api.AddList("Cars", "Jordan");
                var host = new PluginHost(home);
                Assert.Single(host.Get<UIComboTreeView>("SaveToList").Nodes.Cast<TreeNode>(), n => n.Text.Contains("Cars"));
                Assert.Equal(new Uri(host.Browser.Cfg.OpeningUrl), host.Browser.WebView.Source);
                Assert.StartsWith("https://jo.", host.Browser.Cfg.OpeningUrl);
                Assert.Contains("Toyota Corolla", host.Browser.WebView.Document.Body.TextContent);
                Assert.True(host.Get<Button>("BtnProses").Enabled);
                // The checkbox change must reach the browser's config synchronously, since nothing
                // is pumped between these two lines.
                host.Get<UICheckBox>("IsDebug").Checked = true;
                Assert.True(host.Browser.Cfg.IsDebug);

                // The WebView is kept before the host is disposed by hand, not through using, so
                // the test can check afterwards that disposing the host disposed it too.
                var webView = host.Browser.WebView;
                host.Dispose();
                Assert.True(webView.IsDisposed);
            });
        }

        [Fact]
        public void ChangingCountry_SetsThePhoneFormatAndOpensTheSection()
        {
            Ui.Run(() =>
            {
                using (var host = new PluginHost(PluginHost.NewHome()))
                {
                    // UIComboBox is a drop-down list, so SelectedItem must match an existing item.
                    // Here "Egypt" must set the phone format to "20" and move the browser to the
                    // eg. site's /sections/ page.
                    host.Get<UIComboBox>("Country").SelectedItem = "Egypt";
                    host.Pump(() => host.Browser.WebView.Source.AbsolutePath == "/sections/");
                    Assert.Equal("20", host.Session.Cfg.PhoneFormat);
                    Assert.StartsWith("https://eg.", host.Browser.WebView.Source.ToString());
                    Assert.Contains("Section listings", host.Browser.WebView.Document.Body.TextContent);
                }
            });
        }

        [Fact]
        public void Run_CollectsTheLimitWalksEachDetailAndReturnsToIdle_BadLimitKeepsThePrevious()
        {
            Ui.Run(() =>
            {
                using (var host = new PluginHost(PluginHost.NewHome()))
                {
                    // "three" is not a number. By the time the click returns, the box reads the
                    // last valid value "3" again.
                    var limit = host.Get<UITextBox>("LimitResults");
                    limit.Text = "3";
                    limit.Text = "three";
                    host.Click("BtnProses");
                    Assert.Equal("3", limit.Text);
                    host.PumpUntilIdle();

                    // With a limit of 3, the collected IDs are exactly the first three item pages,
                    // in order, and every target has been walked, leaving Targets empty.
                    Assert.Equal(new[] { "/item1.html", "/item2.html", "/item3.html" }, host.Session.ListIds.Select(u => new Uri(u).AbsolutePath));
                    Assert.Empty(host.Session.Targets);
                    // History lists each URL the browser loaded. Distinct drops repeat visits, so
                    // only the order of first visits is checked: the listing, then each item.
                    var visited = File.ReadAllLines(Path.Combine(host.Browser.Cfg.SessionFolder, "History")).Select(u => new Uri(u).AbsolutePath);
                    Assert.Equal(new[] { "/", "/item1.html", "/item2.html", "/item3.html" }, visited.Distinct());
                    Assert.True(host.Get<UIComboBox>("Country").Enabled);
                }
            });
        }

        [Fact]
        public void LoginElementWithoutUsername_StopsWithPleaseLogin()
        {
            Ui.Run(() =>
            {
                using (var host = new PluginHost(PluginHost.NewHome()))
                {
                    // The default session has no username. Starting on the members page must stop
                    // the run, show the PleaseLogin dialog with exactly that text, log it and
                    // leave the browser on the login page.
                    host.Browser.WebView.Navigate("/members.html");
                    host.Click("BtnProses");
                    host.PumpUntilIdle();
                    host.Pump(() => host.Dialogs.Contains(T.PleaseLogin));
                    Assert.Contains(T.PleaseLogin, host.Logs);
                    Assert.Equal("/login.html", host.Browser.WebView.Source.AbsolutePath);
                }
            });
        }

        [Fact]
        public void StopMidRun_ThenRestart_AsksShowsTheSavedRunAndContinuesIt()
        {
            Ui.Run(() =>
            {
                // A target limit of 3 and a detail interval of 2 keep the run slow enough that the
                // second click, sent when two targets remain, stops it mid-way.
                var home = PluginHost.NewHome(s => { s.TargetLimit = 3; s.Cfg.IntervalDetailMin = s.Cfg.IntervalDetailMax = 2; });
                using (var host = new PluginHost(home))
                {
                    host.Click("BtnProses");
                    host.Pump(() => host.Session.Targets.Count == 2);
                    host.Click("BtnProses");
                    host.PumpUntilIdle();
                    Assert.Contains(T.StopByUser, host.Logs);
                }
                // The first host is disposed by now, so this reads the logs as saved to the
                // session file. The second host must show exactly those.
                var saved = JObject.Parse(File.ReadAllText(App.PathSessions + "demo_1.json"))["Logs"].Select(l => (string)l["Text"]);
                using (var host = new PluginHost(home))
                {
                    // The only dialog is the question about the unfinished session, which the host
                    // answers Yes by default. Continuing then walks the remaining targets and ends
                    // on the last one, item3.
                    Assert.Single(host.Dialogs);
                    Assert.Equal(saved, host.Logs);
                    Assert.True(host.Get<Button>("BtnContinue").Visible);
                    host.Click("BtnContinue");
                    host.Pump(() => host.Session.Targets.Count == 0);
                    host.PumpUntilIdle();
                    Assert.Equal("/item3.html", host.Browser.WebView.Source.AbsolutePath);
                }
            });
        }

        [Fact]
        public void RestartAnsweredNo_StartsAfresh()
        {
            Ui.Run(() =>
            {
                // The saved session has a leftover target and an "old" log. Answering No must drop
                // both and hide Continue.
                var home = PluginHost.NewHome(s => { s.Targets.Add(new LeadTarget { Url = "https://jo.opensooq.com/item1.html" }); s.Logs.Add(new Log { Text = "old" }); });
                using (var host = new PluginHost(home, DialogResult.No))
                {
                    host.Pump(() => host.Dialogs.Count == 1);
                    Assert.Empty(host.Session.Targets);
                    Assert.DoesNotContain("old", host.Logs);
                    Assert.False(host.Get<Button>("BtnContinue").Visible);
                }
            });
        }

        /// <summary>
        /// The options dialog is modal, so Click returns only after edit sets its DialogResult: the
        /// host timer hands the form to edit from inside the dialog's own loop. If edit leaves
        /// DialogResult at None, it is called again on every tick. OnDialog is reset afterwards so
        /// later dialogs get the default answer.
        /// </summary>
        private static void OpenOptions(PluginHost host, Action<FrmOpensooqInternationalSetting> edit)
        {
            host.OnDialog = form => edit((FrmOpensooqInternationalSetting)form);
            host.Click("BtnOtherOptions");
            host.OnDialog = null;
        }

        private static T Control<T>(Form form, string name) => PluginHost.Field<T>(form, name);

        [Fact]
        public void Options_OkStoresTheFieldsAfterARestart_AndTheFilteredAddressIsNotLoaded()
        {
            Ui.Run(() =>
            {
                var home = PluginHost.NewHome(s => s.Cfg.Username = "before");
                using (var host = new PluginHost(home))
                {
                    OpenOptions(host, form =>
                    {
                        Assert.Equal("before", Control<UITextBox>(form, "Username").Text);
                        Control<UITextBox>(form, "Username").Text = "me";
                        Control<UITextBox>(form, "Password").Text = "secret";
                        // Max "7" is valid and is kept. Min "x" is not a number, so after OK the
                        // minimum stays at the 0 the session was saved with.
                        Control<UITextBox>(form, "IntervalDetailMax").Text = "7";
                        Control<UITextBox>(form, "IntervalDetailMin").Text = "x";
                        Control<UITextBox>(form, "FilterUrls").Text = "*members*";
                        form.DialogResult = DialogResult.OK;
                    });
                    Assert.Equal("me", host.Session.Cfg.Username);
                    // The stored password differs from the typed text. Yet the second host's
                    // dialog shows "secret" again, so it is turned back into the typed text when
                    // shown.
                    Assert.NotEqual("secret", host.Session.Cfg.Password);
                    Assert.Equal(0, host.Session.Cfg.IntervalDetailMin);
                    // Once the "*members*" pattern has reached the WebView, navigating to
                    // /members.html must leave the shown page as it was.
                    host.Pump(() => host.Browser.WebView.Filters.Count > 0);
                    var shown = host.Browser.WebView.Source;
                    host.Browser.NavigateAndWaitAsync("/members.html", 30000);
                    Assert.Equal(shown, host.Browser.WebView.Source);
                }
                // A new host on the same folder must load the settings saved by OK, here
                // IntervalDetailMax 7.
                using (var host = new PluginHost(home))
                {
                    Assert.Equal(7, host.Session.Cfg.IntervalDetailMax);
                    OpenOptions(host, form =>
                    {
                        Assert.Equal("secret", Control<UITextBox>(form, "Password").Text);
                        form.DialogResult = DialogResult.Cancel;
                    });
                }
            });
        }

        [Fact]
        public void Options_CancelKeepsTheSettings_ResetShowsTheDefaults_InitialsUpdateTheInfo()
        {
            Ui.Run(() =>
            {
                using (var host = new PluginHost(PluginHost.NewHome(s => s.Cfg.Username = "kept")))
                {
                    OpenOptions(host, form =>
                    {
                        // Typing initials must change the info label at once, without closing the
                        // dialog.
                        var info = Control<UILabel>(form, "FilterPhoneInitialInfo").Text;
                        Control<UITextBox>(form, "FilterPhoneInitial").Text = "79";
                        Assert.NotEqual(info, Control<UILabel>(form, "FilterPhoneInitialInfo").Text);
                        // Reset shows the defaults in the form only (empty username, detail max
                        // "5"). Because the dialog is then cancelled, the session keeps "kept" and
                        // the 0 written by NewHome.
                        Control<UISymbolButton>(form, "BtnReset").PerformClick();
                        Assert.Equal("", Control<UITextBox>(form, "Username").Text);
                        Assert.Equal("5", Control<UITextBox>(form, "IntervalDetailMax").Text);
                        form.DialogResult = DialogResult.Cancel;
                    });
                    Assert.Equal("kept", host.Session.Cfg.Username);
                    Assert.Equal(0, host.Session.Cfg.IntervalDetailMax);
                }
            });
        }

        private static Lead NewLead(int id, string phone)
            => new Lead { ExtId = id.ToString(), Name = "Seller " + id, Phone = phone, Url = $"https://jo.opensooq.com/item{id}.html" };

        [Fact]
        public void Results_SavedOnceToTheCheckedList_OnlyWithPhone_AndTheMenuGetsTheCount()
        {
            Ui.Run(() =>
            {
                var home = PluginHost.NewHome(s =>
                {
                    // Only leads with a phone may be saved. Of the two stored results, lead 1 has
                    // a phone and lead 2 has none. The item4 target gives the run one detail page
                    // to walk.
                    s.Cfg.IsSaveOnlyHasPhone = true;
                    s.Cfg.IntervalDetailMin = s.Cfg.IntervalDetailMax = 4;
                    s.Results.AddRange(new[] { NewLead(1, "962791234567"), NewLead(2, null) });
                    s.Targets.Add(new LeadTarget { Url = "https://jo.opensooq.com/item4.html" });
                });
                var list = Api.AddList("Cars", "Jordan").Result;
                using (var host = new PluginHost(home))
                {
                    // The menu count shows the two results loaded from the session before anything
                    // runs.
                    Assert.Equal("2", host.Menu.Count);
                    host.Get<UIComboTreeView>("SaveToList").Nodes[0].Checked = true;
                    host.Click("BtnContinue");
                    host.PumpUntilIdle();
                    // The Leads entry in the Api file is keyed by list id. Only lead 1 must be in
                    // the checked list, marked Progres 2 (saved), while lead 2 stays at 0.
                    var saved = JObject.Parse(File.ReadAllText(Api.FileName))["Leads"][list.Id];
                    Assert.Equal(new[] { "1" }, saved.Select(l => (string)l["ExtId"]));
                    Assert.Equal(2, host.Session.Results[0].Progres);
                    Assert.Equal(0, host.Session.Results[1].Progres);
                }
            });
        }

        [Fact]
        public void Lists_AddAppearsAndRefreshShowsEachOnce_ClearCacheEmptiesTheBrowserFolder()
        {
            Ui.Run(() =>
            {
                using (var host = new PluginHost(PluginHost.NewHome()))
                {
                    // Adding gives one node, and refreshing must still give one, so a refresh does
                    // not duplicate lists. The node text ends with the country in parentheses.
                    var tree = host.Get<UIComboTreeView>("SaveToList");
                    host.Click("BtnAddList");
                    host.Pump(() => tree.Nodes.Count == 1);
                    host.Click("BtnRefreshList");
                    host.Pump(() => tree.Nodes.Count == 1);
                    Assert.Contains("(Jordan)", tree.Nodes[0].Text);

                    var history = Path.Combine(host.Browser.Cfg.SessionFolder, "History");
                    host.Browser.WebView.Navigate("/page2.html");
                    // Two History lines here are the opening page and page2. Clearing the cache
                    // empties the browser folder, so after the browser loads again History holds a
                    // single line.
                    Assert.Equal(2, File.ReadAllLines(history).Length);
                    host.Get<ToolStripMenuItem>("MnClearCache").PerformClick();
                    host.Pump(() => host.Browser.WebView.Source != null && File.Exists(history));
                    Assert.Single(File.ReadAllLines(history));
                }
            });
        }

        [Fact]
        public void Results_ExportWritesOneRowEach_AndARowOpensItsPage()
        {
            Ui.Run(() =>
            {
                var home = PluginHost.NewHome(s => s.Results.AddRange(new[] { NewLead(2, "962771234567"), NewLead(4, null) }));
                using (var host = new PluginHost(home))
                {
                    // Continue runs the saved session to idle before exporting.
                    host.Click("BtnContinue");
                    host.PumpUntilIdle();
                    host.Click("BtnExportToExcel");
                    // The export's single file holds a header and one row per result, 3 lines for
                    // 2 results. ExportData quotes every value, so the phone appears in quotes in
                    // the first data row.
                    var file = Directory.GetFiles(App.PathRoot + "Exports").Single();
                    Assert.Equal(3, File.ReadAllLines(file).Length);
                    Assert.Contains("\"962771234567\"", File.ReadAllLines(file)[1]);

                    // The results tab is selected so the grid shows its rows, which it redraws
                    // from Datas on its timer. The protected OnCellDoubleClick is invoked by
                    // reflection; as a virtual call it reaches AxScrape's override, and row 1
                    // (lead 4) must open item4.html.
                    host.Get<TabControl>("Tab1").SelectedIndex = 1;
                    var grid = host.Get<AxScrape>("Result");
                    host.Pump(() => grid.Rows.Count == 2);
                    typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, 1) });
                    Assert.Equal("/item4.html", host.Browser.WebView.Source.AbsolutePath);
                }
            });
        }
    }
}
