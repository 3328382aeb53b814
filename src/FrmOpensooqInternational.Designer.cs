using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmOpensooqInternational : FrmWithCallBack
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MainContainer = new UISplitContainer { Size = new Size(1200, 760), SplitterDistance = 700, Dock = DockStyle.Fill };
            this.Tab1 = new UITabControl { Dock = DockStyle.Fill };
            this.TabProcess = new TabPage();
            this.TabResult = new TabPage();
            this.TabLogs = new TabPage();
            this.LblCountry = new UILabel { Location = new Point(10, 12), AutoSize = true };
            this.Country = new UIComboBox { Location = new Point(120, 8), Width = 250 };
            this.LblCategory = new UILabel { Location = new Point(10, 44), AutoSize = true };
            this.Category = new UIComboBox { Location = new Point(120, 40), Width = 250 };
            this.LblLimitResults = new UILabel { Location = new Point(10, 76), AutoSize = true };
            this.LimitResults = new UITextBox { Location = new Point(120, 72), Width = 80 };
            this.LblData = new UILabel { Location = new Point(210, 76), AutoSize = true };
            this.LblSaveToList = new UILabel { Location = new Point(10, 108), AutoSize = true };
            this.BtnAddList = new UISymbolButton { Location = new Point(120, 104), Size = new Size(30, 26), Text = "+" };
            this.BtnRefreshList = new UISymbolButton { Location = new Point(155, 104), Size = new Size(30, 26), Text = "↻" };
            this.SaveToList = new UIComboTreeView { Location = new Point(120, 134), Size = new Size(250, 110) };
            this.LblOptions = new UILabel { Location = new Point(10, 256), AutoSize = true };
            this.IsDebug = new UICheckBox { Location = new Point(120, 252), AutoSize = true };
            this.IsLoadImages = new UICheckBox { Location = new Point(230, 252), AutoSize = true };
            this.BtnProses = new UIButton { Location = new Point(120, 286), Size = new Size(100, 30), Enabled = false };
            this.BtnContinue = new UIButton { Location = new Point(225, 286), Size = new Size(100, 30), Visible = false };
            this.BtnOtherOptions = new UIButton { Location = new Point(330, 286), Size = new Size(100, 30) };
            this.BtnActions = new UIButton { Location = new Point(120, 322), Size = new Size(100, 30), Enabled = false };
            this.BtnExportToExcel = new UIButton { Location = new Point(225, 322), Size = new Size(100, 30), Visible = false };
            this.Progres = new UIProcessBar { Location = new Point(120, 358), Size = new Size(250, 20), Visible = false };
            this.Waiting = new UIProgressIndicator { Location = new Point(380, 358), AutoSize = true, Visible = false };
            this.TimerWaiting = new System.Windows.Forms.Timer(this.components) { Interval = 1000 };
            this.MnActions = new UIContextMenuStrip();
            this.MnClearCache = new ToolStripMenuItem();
            this.MnTest = new ToolStripMenuItem { Text = "Test" };

            this.Country.Items.AddRange(new object[] { "Jordan", "Saudi Arabia", "United Arab Emirates", "Kuwait", "Qatar", "Bahrain", "Oman", "Egypt", "Iraq", "Lebanon", "Palestine", "Libya", "Yemen", "Sudan", "Morocco", "Algeria", "Tunisia", "Syria" });
            this.Category.Items.AddRange(new object[]
            {
                Module1.SERT("", 189493236), Module1.SERT("", 285393370), Module1.SERT("", 924478415), Module1.SERT("", 1654738580),
                Module1.SERT("", 446724947), Module1.SERT("", 1831401866), Module1.SERT("", 66149495), Module1.SERT("", 1877376439),
                Module1.SERT("", 1059357867), Module1.SERT("˧˄ˇ˜ʅʈʅˮˌˁ˖", 903676581), Module1.SERT("ᅫᅃᅈᄁᅕᄆ\u1160ᅇᅕᅎᅏᅉᅈ", 724373798),
                Module1.SERT("", 1139193532), Module1.SERT("ၕၣၴၰၯၥၣၵ", 994840582), Module1.SERT("", 270909566),
                Module1.SERT("ޠމމނ߆ߋ߆\u07B5ޓޖޖފރދރވޒޕ", 1538459622), Module1.SERT("", 580800561), Module1.SERT("蠒蠧蠶蠱", 1994033218),
                Module1.SERT("첽처첕첄", 1679412471), Module1.SERT("", 2040449693), Module1.SERT("ରଓଌ\u0B11ଗଐୃ\u0B45ୃଥଊଗ\u0B0Dଆଐଐ", 873139043)
            });
            this.MnActions.Items.AddRange(new ToolStripItem[] { this.MnClearCache, this.MnTest });
            this.TabProcess.Controls.AddRange(new Control[]
            {
                this.LblCountry, this.Country, this.LblCategory, this.Category, this.LblLimitResults, this.LimitResults, this.LblData,
                this.LblSaveToList, this.BtnAddList, this.BtnRefreshList, this.SaveToList, this.LblOptions, this.IsDebug, this.IsLoadImages,
                this.BtnProses, this.BtnContinue, this.BtnOtherOptions, this.BtnActions, this.BtnExportToExcel, this.Progres, this.Waiting
            });
            this.Tab1.TabPages.AddRange(new[] { this.TabProcess, this.TabResult, this.TabLogs });
            this.MainContainer.Panel2.Controls.Add(this.Tab1);

            this.Country.SelectedIndexChanged += this.Country_SelectedIndexChanged;
            this.Category.SelectedIndexChanged += this.Category_SelectedIndexChanged;
            this.LimitResults.KeyDown += this.LimitResults_KeyDown;
            this.LimitResults.TextChanged += this.LimitResults_TextChanged;
            this.BtnAddList.Click += this.BtnAddList_Click;
            this.BtnRefreshList.Click += this.BtnRefreshList_Click;
            this.IsDebug.CheckedChanged += this.IsDebug_CheckedChanged;
            this.IsLoadImages.CheckedChanged += this.IsLoadImages_CheckedChanged;
            this.BtnProses.Click += this.BtnProses_Click;
            this.BtnContinue.Click += this.BtnContinue_Click;
            this.BtnOtherOptions.Click += this.BtnOtherOptions_Click;
            this.BtnActions.Click += this.BtnActions_Click;
            this.BtnExportToExcel.Click += this.BtnExportToExcel_Click;
            this.TimerWaiting.Tick += this.TimerWaiting_Tick;
            this.MnClearCache.Click += this.MnClearCache_Click;
            this.MnTest.Click += this.MnTest_Click;

            this.ClientSize = new Size(1200, 760);
            this.Controls.Add(this.MainContainer);
        }
    }
}
