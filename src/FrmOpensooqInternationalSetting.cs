/*
 * Edits the session's settings in a Sunny.UI edit form. Load copies each setting into its control
 * through SetCfg. The phone-format, phone-prefix and phone-only handlers write into Session.Cfg as
 * soon as they run, while the other fields are read back only on an OK close. SdhInit holds back
 * the phone-prefix preview until Load has filled every control, and Load then builds the preview
 * once. The stored password stays encrypted in the settings and is shown decrypted only in the
 * password box.
 */
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmOpensooqInternationalSetting : UIEditForm
    {
        /// <summary>
        /// Shared session whose Cfg is edited in place, so changes written here are seen by the
        /// rest of the session without a separate save step.
        /// </summary>
        private AppSession Session;
        /// <summary>
        /// False until Load has filled the controls. While it is false, format and prefix changes
        /// skip the preview rebuild, so SetCfg does not trigger it against half-filled fields.
        /// </summary>
        private bool SdhInit = false;

        /// <summary>
        /// Holds designer components and is released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private UITabControl Tab1;
        private TabPage TabOptions;
        private TabPage TabFilters;
        private UITextBox FilterUrls;
        private UILabel LblFilterUrls;
        private UILabel LblSecond1;
        private UITextBox IntervalListMin;
        private UILabel LblIntervalList;
        private UILabel LblIntervalListTo;
        private UITextBox IntervalListMax;
        private UILabel LblIntervalNextPageTo;
        private UITextBox IntervalNextPageMax;
        private UILabel LblSecond2;
        private UITextBox IntervalNextPageMin;
        private UILabel LblIntervalNextPage;
        private UILabel LblIntervalDetailTo;
        private UITextBox IntervalDetailMax;
        private UILabel LblSecond3;
        private UITextBox IntervalDetailMin;
        private UILabel LblIntervalDetail;
        private UISymbolButton BtnReset;
        private UITextBox Password;
        private UILabel LblPassword;
        private UITextBox Username;
        private UILabel LblUsername;
        private UILabel LblLogin;
        private UILabel LblInterval;
        private UILabel LblOptions;
        private UICheckBox IsSaveOnlyHasPhone;
        private UILabel FilterPhoneInitialInfo;
        private UITextBox FilterPhoneInitial;
        private UILabel LblPhoneFormat;
        private UILabel LblFilterPhoneInitial;
        private UIComboBox PhoneFormat;

        public FrmOpensooqInternationalSetting(AppSession session)
        {
            // The tab pages take the form's back colour so they match it. Registering in
            // App.TranslateForms and translating straight away shows the labels in the current
            // language before the form appears.
            InitializeComponent();
            Session = session;

            this.TabOptions.BackColor = BackColor;
            this.TabFilters.BackColor = BackColor;

            App.TranslateForms.Add(this);
            TranslateForm();
        }


        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The format text reaches Session.Cfg at once, even if the form is later cancelled.
            // After Load, the preview is rebuilt because it is built from this format.
            this.Session.Cfg.PhoneFormat = PhoneFormat.Text;
            if(this.SdhInit) this.SetFilterPhoneInitial();
        }

        private void FrmOpensooqInternationalSetting_Load(object sender, EventArgs e)
        {
            // Order matters: SetCfg fills the controls first, then SdhInit opens the gate, then
            // the preview is built once from the filled fields.
            this.SetCfg(this.Session.Cfg);
            this.SdhInit = true;
            this.SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // Shows the defaults from a new AppSettings in the controls. Most of them reach
            // Session.Cfg only on OK.
            var cfg = new AppSettings();
            SetCfg(cfg);
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            this.Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (this.SdhInit) SetFilterPhoneInitial();
        }

        public void SetCfg(AppSettings cfg)
        {
            this.Username.Text = cfg.Username;
            // Clearing first means a blank stored password leaves the box empty instead of keeping
            // text from an earlier fill.
            this.Password.Text = "";

            this.FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            // FindStringExact returns -1 when the stored format is not in the list, which leaves
            // no format selected.
            this.PhoneFormat.SelectedIndex = this.PhoneFormat.FindStringExact(cfg.PhoneFormat);

            if (string.IsNullOrEmpty(cfg.Password) == false)
                this.Password.Text = cfg.Password.DecryptRSA(global::Module1.SERT("盳矼矸盻", 1543859540));

            this.IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;

            this.IntervalListMin.Text = cfg.IntervalListMin.ToString();
            this.IntervalListMax.Text = cfg.IntervalListMax.ToString();

            this.IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
            this.IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();

            this.IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
            this.IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();

            this.FilterUrls.Text = cfg.FilterUrls;
        }
        /// <summary>On OK the edited fields go into the session's settings; an interval that is not a number keeps its value.</summary>
        private void FrmOpensooqInternationalSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!IsOK)
                return;
            var cfg = this.Session.Cfg;
            cfg.Username = this.Username.Text;
            cfg.Password = string.IsNullOrEmpty(this.Password.Text) ? "" : this.Password.Text.EncryptRSA(global::Module1.SERT("盳矼矸盻", 1543859540));
            cfg.IntervalListMin = ToNumber(this.IntervalListMin.Text, cfg.IntervalListMin);
            cfg.IntervalListMax = ToNumber(this.IntervalListMax.Text, cfg.IntervalListMax);
            cfg.IntervalNextPageMin = ToNumber(this.IntervalNextPageMin.Text, cfg.IntervalNextPageMin);
            cfg.IntervalNextPageMax = ToNumber(this.IntervalNextPageMax.Text, cfg.IntervalNextPageMax);
            cfg.IntervalDetailMin = ToNumber(this.IntervalDetailMin.Text, cfg.IntervalDetailMin);
            cfg.IntervalDetailMax = ToNumber(this.IntervalDetailMax.Text, cfg.IntervalDetailMax);
            cfg.FilterUrls = this.FilterUrls.Text;
        }

        /// <summary>
        /// Keeps the old value when StringHelper.IsNumber rejects the text. For example,
        /// ToNumber("12", 5) gives 12 and ToNumber("abc", 5) gives 5.
        /// </summary>
        private static int ToNumber(string text, int value) => StringHelper.IsNumber(text) ? Convert.ToInt32(text) : value;

        public void TranslateForm()
        {
            // The labels are read from BaseConfig<CT>.Current on every call, so calling this again
            // applies whichever language is current at that time.
            var T = BaseConfig<CT>.Current;
            this.Text = T.Options;
            this.TabOptions.Text = T.Options;
            this.TabFilters.Text = T.Filters;
            this.LblLogin.Text = T.Login;
            this.LblUsername.Text = T.Username;
            this.LblPassword.Text = T.Password;
            this.LblOptions.Text = T.Options;
            this.IsSaveOnlyHasPhone.Text = T.IsSaveOnlyHasPhone;
            this.LblInterval.Text = T.Interval;
            this.LblIntervalList.Text = T.GetDetail;
            this.LblIntervalNextPage.Text = T.NextPage;
            this.LblIntervalDetail.Text = T.GetDetail;
            this.LblSecond1.Text = T.Seconds;
            this.LblSecond2.Text = T.Seconds;
            this.LblSecond3.Text = T.Seconds;
            this.LblFilterUrls.Text = T.FilterBlockedUrls;
            this.BtnReset.Text = T.ResetDefault;
        }
        /// <summary>
        /// Builds the text of FilterPhoneInitialInfo. It strips one character from the prefix box
        /// and saves the result to Session.Cfg. It then takes the part of the phone format between
        /// two markers, puts that part before each piece of the split prefix list, adds a suffix to
        /// each piece, and joins the pieces with a separator.
        /// </summary>
        public void SetFilterPhoneInitial()
        {
            string str = "";
            try
            {
                // The character is removed before saving, so Session.Cfg never holds it.
                this.FilterPhoneInitial.Text = this.FilterPhoneInitial.Text.Replace(global::Module1.SERT("敡", 665740614), "");
                this.Session.Cfg.FilterPhoneInitial = this.FilterPhoneInitial.Text;
                // With no format or no prefixes, str stays empty and only the hint text is shown.
                if (string.IsNullOrEmpty(this.PhoneFormat.Text) == false && string.IsNullOrEmpty(this.FilterPhoneInitial.Text) == false)
                {
                    string middleString = this.PhoneFormat.Text.GetBetween(global::Module1.SERT("矹", 1000765393), global::Module1.SERT("\u0B11", 1734085432));
                    if (string.IsNullOrEmpty(this.FilterPhoneInitial.Text) == false)
                    {
                        // StringSplitOptions.None keeps empty pieces, so a trailing separator adds
                        // an entry made only of the format part and the suffix.
                        string[] values = this.FilterPhoneInitial.Text.Split(global::Module1.SERT("汝", 253324390), StringSplitOptions.None);
                        var list = new List<string>();
                        foreach (var value in values)
                        {
                            list.Add(middleString + value + global::Module1.SERT("⦽⦽", 603007429));
                        }
                        str = string.Join(global::Module1.SERT("瓨瓤", 1803842756), list);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged. str stays empty, and the label is still set below.
                App.Debug(global::Module1.SERT("", 1726667899) + ex.Message, global::Module1.SERT("衧衐衐衍衐", 344360994));
            }
            // Runs whether or not building succeeded, so the translated PhoneInitial hint always
            // follows the preview.
            this.FilterPhoneInitialInfo.Text = str + global::Module1.SERT("♅♋", 884549227) + BaseConfig<CT>.Current.PhoneInitial;
        }

        protected override void Dispose(bool disposing)
        {
            // Only managed designer components are released, and only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
