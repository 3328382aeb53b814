/*
 * A Windows Forms tool window that drives an embedded WebView2 browser to collect leads for a
 * chosen country and category, with a results tab and a log tab. The constructor builds the
 * controls, then loads a per-account JSON session or creates a new one, fills the inputs from it,
 * and builds the browser, whose ready and driver events finish the setup later. The main button
 * switches between starting and stopping a run. Two timers that run on the form thread save the
 * session and push unsaved results to the checked lists. Session, Browser and Driver are shared
 * state that most handlers read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WebView2.DevTools.Dom;
using AngleSharp.Html.Parser;
using Sunny.UI;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Mapster;
using Newtonsoft.Json.Linq;

namespace Obsalin
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public partial class FrmOpensooqInternational : FrmWithCallBack
    {
		public Account Account;
		public object FrmMenu;
		public int ToolId = 662;
		public string ToolCode = Module1.SERT("", 1299441202);
		public string ToolName = Module1.SERT("༦༙༌༇༚༆༆༘ཉ༠༇༝༌༛༇༈༝ༀ༆༇༈༅ཉངཉ༽༌༈༄ཉཊམ", 924454761);
		public string UrlUtama = Module1.SERT("", 1831112310);
		public int CountNewMessage = 0;
		private AxLog Log;
		private AxScrape Result;
		private AxBrowser Browser;
		private AppSession Session;
		private WebView2DevToolsContext Driver;
		/// <summary>
		/// Set in InitForm when the loaded session still holds targets or results; OnBrowserReady
		/// then skips starting the driver.
		/// </summary>
		private bool IsLastSessionNotCompleted = false;
		private DateTime LastUpdateSession = DateTime.Now;
		private List<string> LstStr = new List<string>();
		private readonly HtmlParser Parser = new HtmlParser();
		/// <summary>
		/// Each 30-second tick saves the session, and a failed save is only logged.
		/// </summary>
		private readonly System.Timers.Timer timerSaveSetting = new System.Timers.Timer { Interval = 30000, Enabled = false };
		/// <summary>
		/// Each 3-second tick saves results to the lists; the handler stops and restarts it so
		/// ticks never overlap.
		/// </summary>
		private readonly System.Timers.Timer timerSaveToDb = new System.Timers.Timer { Interval = 3000, Enabled = false };
		private IContainer components = null;
		private UISplitContainer MainContainer;
		private UITabControl Tab1;
		private TabPage TabProcess;
		private TabPage TabResult;
		private TabPage TabLogs;
		private UIButton BtnProses;
		private UICheckBox IsLoadImages;
		private UIButton BtnExportToExcel;
		private UILabel LblOptions;
		private UILabel LblLimitResults;
		private UITextBox LimitResults;
		private UILabel LblData;
		private UICheckBox IsDebug;
		private UIButton BtnActions;
		private UIProcessBar Progres;
		private UIButton BtnOtherOptions;
		private UIProgressIndicator Waiting;
		private System.Windows.Forms.Timer TimerWaiting;
		private UIComboBox Category;
		private UILabel LblCategory;
		private UIButton BtnContinue;
		private UILabel LblSaveToList;
		private UIComboTreeView SaveToList;
		private UISymbolButton BtnAddList;
		private UISymbolButton BtnRefreshList;
		private UIContextMenuStrip MnActions;
		private ToolStripMenuItem MnClearCache;
		private ToolStripMenuItem MnTest;
		private UIComboBox Country;
		private UILabel LblCountry;

		public FrmOpensooqInternational(Account account, object frmMenu)
		{
			InitializeComponent();
			InitForm(account, frmMenu);
		}

		private void BtnProses_Click(object sender, EventArgs e)
		{
			// Session.IsProcessing decides the button's role: when idle it starts a run, and while
			// running it stops the run and logs a stopped-by-user entry.
			if (!Session.IsProcessing)
				StartScrape();
			else
			{
				StopScrape();
				AddLog(BaseConfig<CT>.Current.StopByUser, Module1.SERT("댏댨댠댩", 169784134), true);
			}
		}
		private void BtnContinue_Click(object sender, EventArgs e) => Invoke(new Action(() => { TryContinue(); }));
		private void BtnExportToExcel_Click(object sender, EventArgs e) => Result.ExportData(Module1.SERT("", 417414540));
		private void BtnActions_Click(object sender, EventArgs e) => BtnActions.ShowContextMenuStrip(MnActions, 0, BtnActions.Height);
		private void MnTest_Click(object sender, EventArgs e) { }
		private void LimitResults_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter in the limit box acts like pressing the main button.
			if (e.KeyCode == Keys.Enter)
			{
				e.Handled = true;
				BtnProses_Click(this, e);
			}
		}
		private void LimitResults_TextChanged(object sender, EventArgs e)
		{
			// Only numeric text updates TargetLimit, so empty or non-numeric text keeps the
			// previous limit, and StartScrape later writes that limit back into the box.
			if (!string.IsNullOrEmpty(LimitResults.Text))
				if (StringHelper.IsNumber(LimitResults.Text))
					Session.TargetLimit = Convert.ToInt32(LimitResults.Text);
		}
		private void IsDebug_CheckedChanged(object sender, EventArgs e)
		{
			Session.IsDebug = IsDebug.Checked;
			// Browser can still be null here because InitForm sets IsDebug.Checked before
			// SetupBrowser creates it, and it stays null if SetupBrowser failed.
			if (Browser != null) 
				Browser.Cfg.IsDebug = IsDebug.Checked;
		}
		private void IsLoadImages_CheckedChanged(object sender, EventArgs e)
		{
			if (Browser != null) 
				Browser.Cfg.IsAllowImages = IsLoadImages.Checked;
		}
		private void TimerWaiting_Tick(object sender, EventArgs e) => Invoke(new Action(() => { TryWaitingMessageSent(); })); 
		private void OnBrowserInitiated()
		{
			try
			{
				this.Invoke(new Action(() => {
				}));
			}
			catch
			{
			}
		}
		private void OnResponseFiltered(object sender, ObsalinEventArgs e)
		{
		}
		/// <summary>
		/// new Uri throws on a malformed string, and nothing here catches it.
		/// </summary>
		private void OnResultOpenUrl(object sender, string e) => Browser.WebView.Source = new Uri(e);
		private void OnTimerSaveToDb(Object source, EventArgs e)
		{
			try
			{
				// Stopping first keeps the timer from firing again while a save is running.
				timerSaveToDb.Stop();
				SaveToMyObsaLin();
			}
			catch (Exception ex)
			{
				AddLog(ex.Message, "Error", true);
			}
			finally
			{
				// Restarts only during a run, so once StopScrape clears IsProcessing the save loop
				// ends.
				if (Session.IsProcessing)
					timerSaveToDb.Start();
			}
		}
		private void SetupBrowser()
		{
			// Records the stage reached (1 building the URL and config, 2 wiring events, 3 adding
			// the view), so the error log shows where setup failed.
			int line = 0;
			try
			{
				line = 1;
				var basedir = string.Concat(new string[] { App.PathSessions, Account.Code, Module1.SERT("揳", 1604084702), Account.Id, Module1.SERT("㗜", 122107264) });
				var categoryId = GetCategoryId(Session.Category);
				var countryUrl = GetCountryId(Session.Country);
				// The country value is cut with SplitFirst, and an empty country or category falls
				// back to a default. The opening URL is then the country part, UrlUtama, a
				// separator and the category id.
				countryUrl = countryUrl.SplitFirst(Module1.SERT("㼍", 249315185), false);
				if (string.IsNullOrEmpty(countryUrl)) countryUrl = Module1.SERT("", 1576578210);
				if (string.IsNullOrEmpty(categoryId)) categoryId = Module1.SERT("", 869947750);
				var url = countryUrl + UrlUtama + Module1.SERT("ꄵ", 974102810) + categoryId;
				// Automatic browser and driver start are off, so the driver is started from
				// OnBrowserReady instead.
				var conf = new ObsalinBrowserConfig
				{ 
					IsDefaultImageDetection = true,
					SessionFolder = basedir,
					OpeningUrl = url,
					AutoInitBrowser = false,
					AutoInitDriver = false,
					AutoOpenDevTools = false,
					IsAllowImages = IsLoadImages.Checked,
					DeleteFolderBeforeStart = false,
					IsDebug = IsDebug.Checked
				};
				Browser = new AxBrowser(conf);
				line = 2;
				// Handlers are attached before the view joins the panel, so events raised once it
				// is shown are not missed.
				Browser.BrowserInitiated += this.OnBrowserInitiated;
				Browser.BrowserReady += this.OnBrowserReady;
				Browser.DriverInitiated += this.OnDriverInitiated;
				Browser.ResponseFiltered += this.OnResponseFiltered;
				line = 3;
				MainContainer.Panel1.Controls.Add(Browser.WebView);
			}
			catch (Exception e)
			{
				AddLog(string.Format(Module1.SERT("", 1491723792), line, e.Message), Module1.SERT("", 718357532), true);
			}
		}
		private void StopScrape() => Invoke(new Action(() => {
			// Clearing both together means OnTimerSaveToDb's finally block won't restart the save
			// timer.
			timerSaveToDb.Enabled = Session.IsProcessing = false;
			StopProcess();
		}));
		/// <summary>
		/// Tears down the logs, results, driver and browser; DisposeAsync is not awaited, so
		/// disposal of the driver may still be running when this returns.
		/// </summary>
		public void Stop ()
		{
			Session.IsProcessing = false;
			Log?.Stop();
			Result?.Stop();
			Driver?.DisposeAsync();
			Browser?.DisposeBrowser();
		}
		public void ResetCount() => CountNewMessage = 0;
		/// <summary>
		/// For example, account code A and id 7 give PathSessions followed by A_7.json.
		/// </summary>
		private string SessionFile => $"{App.PathSessions}{Account.Code}_{Account.Id}.json";
		private int WaitingSeconds;

		private void InitForm(Account account, object frmMenu)
		{
			Account = account;
			FrmMenu = frmMenu;
			// An existing file restores the previous session, and invalid JSON makes
			// DeserializeObject throw out of the constructor.
			Session = File.Exists(SessionFile)
				? JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(SessionFile))
				: new AppSession(ToolCode, ToolName, new AppSettings());
			IsLastSessionNotCompleted = Session.Targets.Count > 0 || Session.Results.Count > 0;
			Log = new AxLog { Dock = DockStyle.Fill };
			Result = new AxScrape { Dock = DockStyle.Fill };
			TabLogs.Controls.Add(Log);
			TabResult.Controls.Add(Result);
			Result.OpenUrl += OnResultOpenUrl;
			// With the form as SynchronizingObject, both Elapsed handlers run on the UI thread and
			// can touch controls directly.
			timerSaveSetting.SynchronizingObject = timerSaveToDb.SynchronizingObject = this;
			timerSaveSetting.Elapsed += (s, e) => SaveSession(false);
			timerSaveToDb.Elapsed += OnTimerSaveToDb;
			var T = BaseConfig<CT>.Current;
			Text = ToolName;
			TabProcess.Text = T.Process;
			TabResult.Text = T.Results;
			TabLogs.Text = T.Logs;
			LblCountry.Text = T.Country;
			LblCategory.Text = T.Category;
			LblLimitResults.Text = T.LimitResults;
			LblData.Text = T.Data;
			LblSaveToList.Text = T.SaveToList;
			LblOptions.Text = T.Options;
			IsDebug.Text = T.IsDebug;
			IsLoadImages.Text = T.IsLoadImages;
			BtnProses.Text = T.Start;
			BtnContinue.Text = T.Continue;
			BtnOtherOptions.Text = T.Options;
			BtnActions.Text = T.Actions;
			BtnExportToExcel.Text = T.ExportToExcel;
			MnClearCache.Text = T.ClearCache;
			LimitResults.Text = Session.TargetLimit.ToString();
			IsDebug.Checked = Session.IsDebug;
			string country = Session.Country, category = Session.Category;
			// IndexOf returns -1 for a saved value that is no longer listed, and Math.Max turns
			// that into 0, the first item.
			Category.SelectedIndex = Math.Max(0, Category.Items.IndexOf(category));
			Country.SelectedIndex = Math.Max(0, Country.Items.IndexOf(country));
			// Must run last because it reads Session.Category, Session.Country and both checkboxes
			// set above.
			SetupBrowser();
		}
		/// <summary>
		/// Writes the session with the shown results and logs; a failure is shown when the user
		/// asked for the save (isShowError), else logged.
		/// </summary>
		private void SaveSession(bool isShowError)
		{
			try
			{
				Session.SetData(Result.Datas, Log.Datas);
				Directory.CreateDirectory(App.PathSessions);
				File.WriteAllText(SessionFile, JsonConvert.SerializeObject(Session));
			}
			catch (Exception ex)
			{
				if (isShowError)
					ShowWarningDialog(ex.Message, true);
				else
					AddLog(ex.Message, "Error", true);
			}
		}
		/// <summary>Shows the entry in the Logs tab, or else writes it to the host's debug log.</summary>
		private void AddLog(string text, string kind, bool isShow)
		{
			if (isShow)
				Log.AddData(new Log { Text = text, Kind = kind });
			else
				App.Debug(text, kind);
		}
		private async void OnBrowserReady()
		{
			// The flag is read before ApplyFilterUrls and PrepareSession run, and the driver is
			// started here only when the last session was complete.
			bool isAsking = IsLastSessionNotCompleted;
			ApplyFilterUrls();
			PrepareSession();
			if (!isAsking)
				await Browser.InitDriver("");
		}
		private void OnDriverInitiated(WebView2DevToolsContext driver) => Driver = driver;
		private void StartScrape()
		{
			if (!StringHelper.IsNumber(LimitResults.Text))
				LimitResults.Text = Session.TargetLimit.ToString();
			BtnContinue.Visible = false;
			SetProcessing();
			// A fresh run resets the page and scroll counters to 1 and empties Targets, while the
			// results already collected stay.
			Session.IsStopScroll = false;
			Session.Page = 1;
			Session.ScrollKe = 1;
			Session.Targets = new List<LeadTarget>();
			ScrollAndNextPage();
		}
		private void TryContinue()
		{
			BtnContinue.Visible = false;
			// The resume path depends on LastProcess: one value resumes scrolling without
			// resetting the page, another resumes detail fetching, and any other value goes to
			// ContinueLastProcess.
			if (Session.LastProcess == Module1.SERT("ꜥ꜕꜄ꜙꜚꜚꜷꜘ꜒Ꜹ꜓꜎꜂Ꜧꜗ꜑꜓", 1814734710))
			{
				SetProcessing();
				Session.IsStopScroll = false;
				ScrollAndNextPage();
			}
			else if (Session.LastProcess == Module1.SERT("橎燿", 1015245566))
			{
				SetProcessing();
				GetDetail();
			}
			else
				ContinueLastProcess();
		}
		/// <summary>
		/// Starts a countdown shown on Waiting, and each TimerWaiting tick takes one second off it.
		/// </summary>
		private void ShowWaiting(int seconds)
		{
			WaitingSeconds = seconds;
			Waiting.Text = $"{seconds}s";
			Waiting.Visible = true;
			TimerWaiting.Start();
		}
		private void TryWaitingMessageSent()
		{
			WaitingSeconds--;
			Waiting.Text = $"{WaitingSeconds}s";
			// Using <= also ends a countdown that started at zero or below.
			if (WaitingSeconds <= 0)
				StopWaiting();
		}
		/// <summary>Saves the results not saved yet to each list checked in SaveToList.</summary>
		private void SaveToMyObsaLin()
		{
			// Each checked node's Tag must hold a List, or the cast throws.
			var lists = SaveToList.Nodes.Cast<TreeNode>().Where(n => n.Checked).Select(n => (List)n.Tag).ToList();
			// Progres below 2 marks a lead as not saved yet, and with IsSaveOnlyHasPhone on, leads
			// without a phone are skipped. Saved leads are set to 2 so later ticks skip them. If
			// SaveLeads throws, they keep their value and are retried on the next tick.
			var leads = Result.Datas.Where(x => x.Progres < 2 && (!Session.Cfg.IsSaveOnlyHasPhone || !string.IsNullOrEmpty(x.Phone))).ToList();
			if (lists.Count == 0 || leads.Count == 0)
				return;
			Api.SaveLeads(lists, leads);
			leads.ForEach(x => x.Progres = 2);
		}
		private async void BtnAddList_Click(object sender, EventArgs e)
		{
			// The new list's name is the category followed by the current time as yyyy-MM-dd
			// HH:mm, and the list is filed under the session's country.
			await Api.AddList($"{Session.Category} {DateTime.Now:yyyy-MM-dd HH:mm}", Session.Country);
			await SetDataList(true);
		}
		private async void MnClearCache_Click(object sender, EventArgs e)
		{
			// Disposes the driver and browser, builds a new browser, then turns on
			// DeleteFolderBeforeStart before InitBrowser so that the restart clears the session
			// folder.
			if (Driver != null) await Driver.DisposeAsync();
			Browser?.DisposeBrowser();
			SetupBrowser();
			Browser.Cfg.DeleteFolderBeforeStart = true;
			await Browser.InitBrowser();
		}
    }
}
