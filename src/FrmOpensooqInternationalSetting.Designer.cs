using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmOpensooqInternationalSetting : UIEditForm
    {
        private void InitializeComponent()
        {
            this.Tab1 = new UITabControl { Dock = DockStyle.Fill };
            this.TabOptions = new TabPage();
            this.TabFilters = new TabPage();
            this.LblLogin = new UILabel { Location = new Point(10, 10), AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            this.LblUsername = new UILabel { Location = new Point(20, 40), AutoSize = true };
            this.Username = new UITextBox { Location = new Point(170, 36), Width = 220 };
            this.LblPassword = new UILabel { Location = new Point(20, 70), AutoSize = true };
            this.Password = new UITextBox { Location = new Point(170, 66), Width = 220, UseSystemPasswordChar = true };
            this.LblOptions = new UILabel { Location = new Point(10, 104), AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            this.IsSaveOnlyHasPhone = new UICheckBox { Location = new Point(20, 130), AutoSize = true };
            this.LblPhoneFormat = new UILabel { Location = new Point(20, 164), AutoSize = true, Text = "Phone format" };
            this.PhoneFormat = new UIComboBox { Location = new Point(170, 160), Width = 120 };
            this.LblFilterPhoneInitial = new UILabel { Location = new Point(20, 194), AutoSize = true, Text = "Phone initials" };
            this.FilterPhoneInitial = new UITextBox { Location = new Point(170, 190), Width = 220 };
            this.FilterPhoneInitialInfo = new UILabel { Location = new Point(170, 216), AutoSize = true };
            this.LblInterval = new UILabel { Location = new Point(10, 246), AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            this.LblIntervalList = new UILabel { Location = new Point(20, 276), AutoSize = true };
            this.IntervalListMin = new UITextBox { Location = new Point(170, 272), Width = 50 };
            this.LblIntervalListTo = new UILabel { Location = new Point(226, 276), AutoSize = true, Text = "-" };
            this.IntervalListMax = new UITextBox { Location = new Point(242, 272), Width = 50 };
            this.LblSecond1 = new UILabel { Location = new Point(298, 276), AutoSize = true };
            this.LblIntervalNextPage = new UILabel { Location = new Point(20, 306), AutoSize = true };
            this.IntervalNextPageMin = new UITextBox { Location = new Point(170, 302), Width = 50 };
            this.LblIntervalNextPageTo = new UILabel { Location = new Point(226, 306), AutoSize = true, Text = "-" };
            this.IntervalNextPageMax = new UITextBox { Location = new Point(242, 302), Width = 50 };
            this.LblSecond2 = new UILabel { Location = new Point(298, 306), AutoSize = true };
            this.LblIntervalDetail = new UILabel { Location = new Point(20, 336), AutoSize = true };
            this.IntervalDetailMin = new UITextBox { Location = new Point(170, 332), Width = 50 };
            this.LblIntervalDetailTo = new UILabel { Location = new Point(226, 336), AutoSize = true, Text = "-" };
            this.IntervalDetailMax = new UITextBox { Location = new Point(242, 332), Width = 50 };
            this.LblSecond3 = new UILabel { Location = new Point(298, 336), AutoSize = true };
            this.BtnReset = new UISymbolButton { Location = new Point(20, 372), Size = new Size(160, 28) };
            this.LblFilterUrls = new UILabel { Location = new Point(10, 10), AutoSize = true };
            this.FilterUrls = new UITextBox { Location = new Point(10, 34), Size = new Size(440, 340), Multiline = true, ScrollBars = ScrollBars.Vertical };

            this.PhoneFormat.Items.AddRange(new object[] { "962", "966", "971", "965", "974", "973", "968", "20", "964", "961", "970", "218", "967", "249", "212", "213", "216", "963" });
            this.TabOptions.Controls.AddRange(new Control[]
            {
                this.LblLogin, this.LblUsername, this.Username, this.LblPassword, this.Password, this.LblOptions, this.IsSaveOnlyHasPhone,
                this.LblPhoneFormat, this.PhoneFormat, this.LblFilterPhoneInitial, this.FilterPhoneInitial, this.FilterPhoneInitialInfo,
                this.LblInterval, this.LblIntervalList, this.IntervalListMin, this.LblIntervalListTo, this.IntervalListMax, this.LblSecond1,
                this.LblIntervalNextPage, this.IntervalNextPageMin, this.LblIntervalNextPageTo, this.IntervalNextPageMax, this.LblSecond2,
                this.LblIntervalDetail, this.IntervalDetailMin, this.LblIntervalDetailTo, this.IntervalDetailMax, this.LblSecond3, this.BtnReset
            });
            this.TabFilters.Controls.AddRange(new Control[] { this.LblFilterUrls, this.FilterUrls });
            this.Tab1.TabPages.AddRange(new[] { this.TabOptions, this.TabFilters });

            this.PhoneFormat.SelectedIndexChanged += this.PhoneFormat_SelectedIndexChanged;
            this.FilterPhoneInitial.TextChanged += this.FilterPhoneInitial_TextChanged;
            this.IsSaveOnlyHasPhone.CheckedChanged += this.IsSaveOnlyHasPhone_CheckedChanged;
            this.BtnReset.Click += this.BtnReset_Click;
            this.Load += this.FrmOpensooqInternationalSetting_Load;
            this.FormClosing += this.FrmOpensooqInternationalSetting_FormClosing;

            this.ClientSize = new Size(480, 480);
            this.Controls.Add(this.Tab1);
            this.Tab1.BringToFront();
        }
    }
}
