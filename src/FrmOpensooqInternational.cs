using System;
using System.Collections.Generic;
using System.ComponentModel;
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
		private bool IsLastSessionNotCompleted = false;
		private DateTime LastUpdateSession = DateTime.Now;
		private List<string> LstStr = new List<string>();
		private readonly HtmlParser Parser = new HtmlParser();
		private readonly System.Timers.Timer timerSaveSetting = new System.Timers.Timer { Interval = 30000, Enabled = false };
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
			InitForm(account, (dynamic)frmMenu);
		}

		private void BtnProses_Click(object sender, EventArgs e)
		{
			if (!Session.IsProcessing)
				StartScrape();
			else
			{
				StopScrape();
				AddLog(Sunny.UI.BaseConfig<CT>.Current.StopByUser, Module1.SERT("댏댨댠댩", 169784134), true);
			}
		}
		private void BtnContinue_Click(object sender, EventArgs e) => Invoke(new Action(() => { TryContinue(); }));
		private void BtnExportToExcel_Click(object sender, EventArgs e) => Result.ExportData(Module1.SERT("", 417414540));
		private void BtnActions_Click(object sender, EventArgs e) => (BtnActions as Control).ShowContextMenuStrip(MnActions, 0, (BtnActions as Control).Height);
		private void MnTest_Click(object sender, EventArgs e) { }
		private void LimitResults_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				(e).Handled = true;
				BtnProses_Click(this, e);
			}
		}
		private void LimitResults_TextChanged(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(LimitResults.Text))
				if (StringHelper.IsNumber(LimitResults.Text))
					Session.TargetLimit = Convert.ToInt32(LimitResults.Text);
		}
		private void IsDebug_CheckedChanged(object sender, EventArgs e)
		{
			Session.IsDebug = IsDebug.Checked;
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
		private void OnResultOpenUrl(object sender, string e) => Browser.WebView.Source = new Uri(e);
		private void OnTimerSaveToDb(Object source, EventArgs e)
		{
			try
			{
				timerSaveToDb.Stop();
				SaveToMyObsaLin();
			}
			catch
			{
			}
			finally
			{
				timerSaveToDb.Start();
			}
		}
		private void SetupBrowser()
		{
			int line = 0;
			try
			{
				line = 1;
				var basedir = string.Concat(new string[] { App.PathSessions, Account.Code, Module1.SERT("揳", 1604084702), Account.Id, Module1.SERT("㗜", 122107264) });
				var opensoqid = GetCategoryId(Session.Category);
				var opensoqcountryid = GetCountryId(Session.Country);
				opensoqcountryid = opensoqcountryid.SplitFirst(Module1.SERT("㼍", 249315185), false);
				if (string.IsNullOrEmpty(opensoqcountryid)) opensoqcountryid = Module1.SERT("", 1576578210);
				if (string.IsNullOrEmpty(opensoqid)) opensoqid = Module1.SERT("", 869947750);
				var url = (opensoqcountryid + UrlUtama + Module1.SERT("ꄵ", 974102810) + opensoqid);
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
			timerSaveToDb.Enabled = Session.IsProcessing = false;
		}));
		public void Stop ()
		{
			Session.IsProcessing = false;
			Log?.Stop();
			Result?.Stop();
			Driver?.DisposeAsync();
			Browser?.DisposeBrowser();
		}
		public void ResetCount() => CountNewMessage = 0;
    }
}
