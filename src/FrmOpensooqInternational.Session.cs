/*
 * Prepares the form for a run: it enables the process and action buttons and logs a ready message.
 * When the previous session is flagged as unfinished, it asks the user whether to resume. Resuming
 * binds the log and result views to the stored session lists, makes a dynamic call on FrmMenu,
 * starts the settings-save timer and initializes the browser driver. Declining first resets the
 * session's paging, flags and lists, then does the same timer and driver steps.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmOpensooqInternational : FrmWithCallBack
    {
        /// <summary>
        /// Created on the first resume and reused afterwards; it binds a member call by name at
        /// runtime on whatever object FrmMenu holds, passing an Account and a string.
        /// </summary>
        private static CallSite<Action<CallSite, object, Account, string>> menuCallSite;

        /// <summary>
        /// Being async void, callers cannot await it, and an exception from InitDriver surfaces on
        /// the UI synchronization context rather than to the caller.
        /// </summary>
        private async void PrepareSession()
        {
            this.BtnProses.Enabled = true;
            this.BtnActions.Enabled = true;
            this.AddLog(BaseConfig<CT>.Current.ReadyToStart, Module1.SERT("\uF7D8\uF7FF\uF7F7\uF7FE", 934606737), true);
            if (this.IsLastSessionNotCompleted)
            {
                // Cleared before the dialog, so a later call skips the prompt whatever the user
                // answers.
                this.IsLastSessionNotCompleted = false;
                string title = Module1.SERT("\u2EF7⻖\u2EFB⻖⻁⺙\u2EFD⻜⻊⻒⻍⻖⻉", 13184697);
                string text = BaseConfig<CT>.Current.SessionNotCompleted.Replace(Module1.SERT("\u00ad", 1330396894), this.ToolName);
                if (this.ShowAskDialog(title, text, UIStyle.Orange, true))
                {
                    this.BtnContinue.Visible = true;
                    // The views share the session's list objects rather than copies; AdaPerubahan
                    // marks each view as changed.
                    this.Log.Datas = this.Session.Logs;
                    this.Log.AdaPerubahan = true;
                    this.Result.Datas = this.Session.Results;
                    this.Result.AdaPerubahan = true;

                    if (menuCallSite == null)
                    {
                        menuCallSite = CallSite<Action<CallSite, object, Account, string>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, Module1.SERT("ቭቾተቡ", 2042230067), null, typeof(FrmOpensooqInternational), new CSharpArgumentInfo[3]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                        }));
                    }

                    // The result count goes in as text, e.g. 25 stored results pass "25".
                    menuCallSite.Target(menuCallSite, this.FrmMenu, this.Account, this.Result.Datas.Count.ToString());
                    this.timerSaveSetting.Enabled = true;
                    await this.Browser.InitDriver("");
                }
                else
                {
                    this.BtnContinue.Visible = false;
                    // Paging and scroll restart at 1 and all three lists are replaced with empty
                    // ones before rebinding the views.
                    this.Session.Page = 1;
                    this.Session.ScrollKe = 1;
                    this.Session.IsProcessing = false;
                    this.Session.IsStopScroll = false;
                    this.Session.Targets = new List<LeadTarget>();
                    this.Session.Logs = new List<Log>();
                    this.Session.Results = new List<Lead>();
                    this.Log.Datas = this.Session.Logs;
                    this.Log.AdaPerubahan = true;
                    this.Result.Datas = this.Session.Results;
                    this.Result.AdaPerubahan = true;
                    this.Session.LastUpdate = DateTime.UtcNow;
                    this.timerSaveSetting.Enabled = true;
                    await this.Browser.InitDriver("");
                }
            }
        }
    }
}
