/*
 * Switches the form between its running and idle states. SetProcessing locks the pickers and
 * option buttons, shows progress, sets the Session flags, relabels BtnProses as Stop and starts
 * the two save timers. StopProcess reverses this and also re-enables BtnAddList and
 * BtnRefreshList. It shows export only when results exist, stamps the time and saves the session.
 * ContinueLastProcess resumes detail fetching for a saved session, and ApplyFilterUrls passes the
 * configured filters to the browser.
 */
namespace Obsalin
{
    using System;
    using Microsoft.Web.WebView2.Core;
    using Sunny.UI;

    public partial class FrmOpensooqInternational : FrmWithCallBack
    {
        private void ContinueLastProcess()
        {
            // The continue button is hidden before the check, so it disappears even when
            // LastProcess does not match and nothing resumes.
            BtnContinue.Visible = false;
            if (Session.LastProcess == global::Module1.SERT("", 1230703639))
            {
                // Controls are locked and the timers run before GetDetail starts.
                SetProcessing();
                GetDetail();
            }
        }

        private void SetProcessing()
        {
            Category.Enabled = false;
            Country.Enabled = false;
            LimitResults.Enabled = false;
            SaveToList.Enabled = false;
            BtnOtherOptions.Enabled = false;
            BtnActions.Enabled = false;
            Progres.Visible = true;
            BtnExportToExcel.Visible = false;
            Session.IsProcessing = true;
            Session.IsStopScroll = true;
            BtnProses.Text = BaseConfig<CT>.Current.Stop;
            // BtnProses stays enabled while running so it can be used to stop.
            BtnProses.Enabled = true;
            // The save timers run only between SetProcessing and StopProcess.
            timerSaveSetting.Enabled = true;
            timerSaveToDb.Enabled = true;
        }

        private void StopWaiting()
        {
            TimerWaiting.Stop();
            Waiting.Visible = false;
        }

        private void ApplyFilterUrls()
        {
            // With null or empty filter text, InitFilterUrl is not called and the browser keeps
            // whatever filters it already had.
            if (!string.IsNullOrEmpty(Session.Cfg.FilterUrls))
            {
                string separator = global::Module1.SERT("污", 1578396701);
                // StringSplitOptions.None keeps the empty entries between adjacent separators.
                string[] filters = global::Extensions.Split(Session.Cfg.FilterUrls, separator, StringSplitOptions.None);
                // CoreWebView2WebResourceContext.All applies the filters to every kind of resource
                // request, not just documents.
                Browser.InitFilterUrl(filters, CoreWebView2WebResourceContext.All);
            }
        }

        private void StopProcess()
        {
            Session.IsStopScroll = true;
            Session.IsProcessing = false;
            Category.Enabled = true;
            Country.Enabled = true;
            LimitResults.Enabled = true;
            SaveToList.Enabled = true;
            BtnAddList.Enabled = true;
            BtnRefreshList.Enabled = true;
            BtnOtherOptions.Enabled = true;
            BtnActions.Enabled = true;
            BtnProses.Text = BaseConfig<CT>.Current.Start;
            BtnProses.Enabled = true;
            Progres.Visible = false;
            // Export is offered only when Result.Datas holds at least one entry.
            BtnExportToExcel.Visible = Result.Datas.Count > 0;
            timerSaveSetting.Enabled = false;
            timerSaveToDb.Enabled = false;
            // The UTC stamp is set before SaveSession, so the saved session carries it.
            Session.LastUpdate = DateTime.UtcNow;
            SaveSession(false);
        }

        private void IncrementProgress()
        {
            Progres.Value = Progres.Value + 1;
        }
    }
}
