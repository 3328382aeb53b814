/*
 * Handles the options button, the refresh button and the category and country pickers. Confirming
 * the settings dialog saves the session, and a changed filter text also makes the handler dispose
 * the driver and browser and build and initialise a new browser. Both picker handlers copy the two
 * picker texts into Session, resolve their ids, build a sections address from them and navigate
 * there. The country handler also writes phone settings taken from the country id. Failures are
 * caught and logged with the step reached.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmOpensooqInternational : FrmWithCallBack
    {
        private async void BtnOtherOptions_Click(object sender, EventArgs e)
        {
            // The filter text is read before the dialog can change Session.Cfg, so the check after
            // OK can tell whether it was edited.
            var filterUrls = Session.Cfg.FilterUrls;
            using var frm = new FrmOpensooqInternationalSetting(Session);
            frm.Render();
            frm.ShowDialog();
            if (frm.IsOK)
            {
                SaveSession(true);
                // String != compares text, so the browser is rebuilt only when the filter text
                // really changed.
                if(filterUrls != Session.Cfg.FilterUrls)
                {
                    // Teardown order is driver, then browser. SetupBrowser must assign Browser
                    // before InitBrowser is awaited, because Browser is not null-checked on that
                    // line.
                    if (Driver != null) await Driver.DisposeAsync();
                    Browser?.DisposeBrowser();
                    SetupBrowser();
                    await Browser.InitBrowser();
                }
            }
        }

        private async void BtnRefreshList_Click(object sender, EventArgs e)
        {
            await SetDataList(true);
        }

        private async void Category_SelectedIndexChanged(object sender, EventArgs e)
        {
            // currentStep tells the log how far the handler got. It is 1 while the pickers are
            // read, 2 while the ids are resolved, 3 while the address is built and 4 while
            // navigating, so a failure in GetCountryId logs "2:message".
            var currentStep = 0;
            try
            {
                currentStep++;
                // Both texts are stored even though only the category changed, so Session always
                // holds the pair the pickers show.
                Session.Category = Category.Text;
                Session.Country = Country.Text;
                currentStep++;
                var categoryId = GetCategoryId(Session.Category);
                var countryId = GetCountryId(Session.Country);
                var countryUrl = countryId.SplitFirst("?");
                currentStep = 3;
                // For a category id of 12, the address ends in "/sections/12" after the cut
                // country id and UrlUtama.
                var url = $"{countryUrl}{UrlUtama}/sections/{categoryId}";
                currentStep = 4;
                if (this.Browser != null)
                {
                    // Any navigation still running is halted before the new one starts, with 30000
                    // passed as the wait's timeout.
                    this.Browser.WebView.Stop();
                    await this.Browser.NavigateAndWaitAsync(url, 30000);
                }
            }
            catch (Exception ex)
            {
                // The catch keeps this async void handler from throwing on the UI thread.
                AddLog($"{currentStep}:{ex.Message}", $"", true);
            }
        }
        private async void Country_SelectedIndexChanged(object sender, EventArgs e)
        {
            var currentStep = 0;
            try
            {
                currentStep++;
                Session.Category = Category.Text;
                Session.Country = Country.Text;
                currentStep++;
                var categoryId = GetCategoryId(Session.Category);
                var countryId = GetCountryId(Session.Country);
                var countryUrl = countryId.SplitFirst("?");
                // Both phone settings are derived from the billing_country_cd= part of the country
                // id. They overwrite whatever the settings dialog held in Session.Cfg.
                var billingCode = countryId.SplitLast("billing_country_cd=", false);
                Session.Cfg.PhoneFormat = StringHelper.GetBetween(countryId, "billing_country_cd=", "&");
                Session.Cfg.FilterPhoneInitial = billingCode;
                currentStep = 3;
                var url = $"{countryUrl}{UrlUtama}/sections/{categoryId}";
                currentStep = 4;
                if (this.Browser != null)
                {
                    this.Browser.WebView.Stop();
                    await this.Browser.NavigateAndWaitAsync(url, 30000);
                }
            }
            catch (Exception ex)
            {
                AddLog($"{currentStep}:{ex.Message}", $"", true);
            }
        }
    }
}
