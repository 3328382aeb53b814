/*
 * Drives a paged scrape of listing results in an embedded browser. ScrollAndNextPage waits a
 * random interval, handles a video-player element that can lead to AutoLogin, checks several stop
 * conditions, collects listing links through GetList and clicks pagination links before calling
 * itself for the next pass. GetList turns anchors into targets, skipping URLs already seen and
 * stopping at Session.TargetLimit. All three methods share state only through Session (Targets,
 * ListIds, Page, ScrollKe and the stop and processing flags). A stopping path ends with
 * StopScrape, with GetDetail, or simply returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sunny.UI;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public partial class FrmOpensooqInternational : FrmWithCallBack
    {

        /// <summary>
        /// Each call handles one page and then starts the next pass by calling itself unless
        /// IsStopScroll was set. Because it is async void, callers cannot await it or see its
        /// errors, so every failure is caught below and logged with the last step reached.
        /// </summary>
        public async void ScrollAndNextPage()
        {
            // The step number names how far the pass got when an exception occurs. For example, a
            // failing click on the first pagination link happens after step 23 is set, so the log
            // reads "23 : message".
            int step = 0;
            try
            {
                step = 1;
                Session.LastProcess = Module1.SERT("ꜥ꜕꜄ꜙꜚꜚꜷꜘ꜒Ꜹ꜓꜎꜂Ꜧꜗ꜑꜓", 1814734710);
                step = 2;
                if (!Session.IsStopScroll)
                {
                    step = 3;
                    // Wait is in seconds between the configured list interval bounds; the delay
                    // below converts it to milliseconds.
                    int wait = new RandomGenerator().RandomNumber(Session.Cfg.IntervalListMin, Session.Cfg.IntervalListMax);
                    ShowWaiting(wait);
                    await Task.Delay(wait * 1000);
                    step = 4;
                    // When this player element exists, the URL it yields is read before the click,
                    // because the click leads to the login form. After a successful login the
                    // browser returns to that URL with a 30 second timeout.
                    var btn = await Driver.FindElementSafe("[class=\"rll-youtube-player lyte\"]", true);
                    if (btn != null)
                    {
                        string url = await btn.EvaluateFunctionAsync<string>(Module1.SERT("", 329870729), btn);
                        await btn.ClickAsync();
                        if (!await AutoLogin())
                        {
                            StopScrape();
                            // The continue button is shown only when some targets were already
                            // collected, so there is something to resume with.
                            if (Session.Targets.Count > 0)
                            {
                                BtnContinue.Visible = true;
                            }
                            AddLog(BaseConfig<CT>.Current.PleaseLogin, Module1.SERT("\uE45E\uE479\uE471\uE478", 1826808855), true);
                            ShowWarningDialog(BaseConfig<CT>.Current.PleaseLogin, true);
                            return;
                        }
                        await Browser.NavigateAndWaitAsync(url, 30000);
                    }

                    step = 6;
                    // Finding this element is treated as an empty result, and the whole scrape
                    // stops with a warning.
                    var moreButton = await Driver.FindElementSafe(Module1.SERT("폲폲펮펭펼펳펆펩편펥펩폵폴폠폺폭폽폰폽폭폽햛헷햗헱헴폽햘햛폽폽폭폺펀", 2056311773), true);
                    if (moreButton != null)
                    {
                        step = 7;
                        StopScrape();
                        AddLog(BaseConfig<CT>.Current.NoResultStop, "", true);
                        ShowWarningDialog(BaseConfig<CT>.Current.NoResultStop, true);
                        return;
                    }

                    step = 8;
                    var listElement = await Driver.FindElementSafe("ul.contact-info", true);
                    var nextPage = await Driver.FindElementSafe(".pagination-wrapper ol li.next", true);
                    // With neither the contact list nor pagination on the page, scrolling ends.
                    // Whatever items are present are still collected and the detail phase starts.
                    if (listElement == null && nextPage == null)
                    {
                        step = 9;
                        Session.IsStopScroll = true;
                        AddLog(BaseConfig<CT>.Current.ReachedLimitList, Module1.SERT("\uF0CE\uF0E9\uF0E1\uF0E8", 1153101959), true);
                        await GetList();
                        GetDetail();
                        return;
                    }

                    step = 10;
                    // ScrollKe is reset to 1 each time the page counter advances at step 20.
                    if (Session.ScrollKe > 1000)
                    {
                        step = 11;
                        Session.IsStopScroll = true;
                        AddLog(string.Format(Module1.SERT("", 1749944421), BaseConfig<CT>.Current.ReachedLimitScroll, Session.ScrollKe), Module1.SERT("", 1304578075), true);
                        await GetList();
                        GetDetail();
                        return;
                    }

                    // A cleared IsProcessing flag ends the chain here without setting
                    // IsStopScroll, because the recursive call at the end is never reached.
                    if (!Session.IsProcessing)
                    {
                        return;
                    }
                    step = 12;
                    if (listElement != null)
                    {
                        await listElement.ScrollIntoViewIfNeededAsync();
                    }
                    if (nextPage != null)
                    {
                        await nextPage.ScrollIntoViewIfNeededAsync();
                    }
                }

                step = 13;
                // The count is every matching anchor on the page, including ones already
                // collected, not the number of new targets.
                var list = await GetList();
                int count = list.Count;
                if (Session.IsDebug)
                {
                    AddLog(string.Format(Module1.SERT("", 136860765), Session.Page, count, Session.Targets.Count), Module1.SERT("袹袞袖袟", 1786874096), true);
                }

                step = 14;
                if (count > 0)
                {
                    step = 15;
                    // Reading again adds only anchors that appeared since the first read, because
                    // URLs already in ListIds are skipped.
                    await GetList();
                    if (!Session.IsProcessing)
                    {
                        return;
                    }

                    step = 16;
                    var lastItem = list.LastOrDefault();
                    if (lastItem != null)
                    {
                        await lastItem.ScrollIntoViewIfNeededAsync();
                    }

                    step = 17;
                    // Once the target limit is reached, scrolling ends and the detail phase starts
                    // without calling StopScrape.
                    if (!(Session.Targets.Count < Session.TargetLimit))
                    {
                        Session.IsStopScroll = true;
                        AddLog(string.Format(Module1.SERT("", 479228543), BaseConfig<CT>.Current.ReachedLimitTarget, Session.TargetLimit, BaseConfig<CT>.Current.Data), Module1.SERT("\uE951\uE976\uE97E\uE977", 2081941784), true);
                        GetDetail();
                        return;
                    }

                    step = 18;
                    var firstLink = await Driver.FindElementSafe(Module1.SERT("", 833996344), true);
                    var secondLink = await Driver.FindElementSafe(Module1.SERT("", 1752342997), true);

                    step = 20;
                    if (count >= 1)
                    {
                        // The page number is advanced before the click, so the log names the
                        // destination; on page 3 it reports page 4.
                        Session.Page = Session.Page + 1;
                        Session.ScrollKe = 1;

                        step = 21;
                        // When both links exist, both are clicked in turn, each between two random
                        // waits.
                        if (firstLink != null)
                        {
                            step = 22;
                            int sec = new RandomGenerator().RandomNumber(Session.Cfg.IntervalNextPageMin, Session.Cfg.IntervalNextPageMax);
                            ShowWaiting(sec);
                            await Task.Delay(sec * 1000);
                            if (!Session.IsProcessing)
                            {
                                return;
                            }

                            step = 23;
                            AddLog(string.Format("{0} {1}", BaseConfig<CT>.Current.GoToPage, Session.Page), Module1.SERT("︺\uFE1D︕\uFE1C", 111607411), true);
                            await firstLink.ScrollIntoViewIfNeededAsync();
                            await firstLink.ClickAsync();

                            step = 24;
                            int sec2 = new RandomGenerator().RandomNumber(Session.Cfg.IntervalNextPageMin, Session.Cfg.IntervalNextPageMax);
                            ShowWaiting(sec2);
                            await Task.Delay(sec2 * 1000);
                        }

                        if (secondLink != null)
                        {
                            step = 25;
                            int sec3 = new RandomGenerator().RandomNumber(Session.Cfg.IntervalNextPageMin, Session.Cfg.IntervalNextPageMax);
                            ShowWaiting(sec3);
                            await Task.Delay(sec3 * 1000);
                            if (!Session.IsProcessing)
                            {
                                return;
                            }

                            step = 26;
                            AddLog(string.Format("{0} {1}", BaseConfig<CT>.Current.GoToPage, Session.Page), Module1.SERT("弊弭弥弬", 984571715), true);
                            await secondLink.ScrollIntoViewIfNeededAsync();
                            await secondLink.ClickAsync();

                            step = 27;
                            int sec4 = new RandomGenerator().RandomNumber(Session.Cfg.IntervalNextPageMin, Session.Cfg.IntervalNextPageMax);
                            ShowWaiting(sec4);
                            await Task.Delay(sec4 * 1000);
                        }
                        else if (firstLink == null && secondLink == null)
                        {
                            AddLog(BaseConfig<CT>.Current.LinkNextPageNotFound, "", true);
                        }
                    }
                }
                else
                {
                    // An empty page stops the scrape entirely, without a detail phase.
                    Session.IsStopScroll = true;
                    AddLog(BaseConfig<CT>.Current.NoResultStop, Module1.SERT("ఢఅ\u0C0Dఄ", 34540651), true);
                    StopScrape();
                }

                step = 28;
                if (!Session.IsStopScroll)
                {
                    // Not awaited: the new pass runs on its own, and this call returns once the
                    // new pass reaches its first await.
                    ScrollAndNextPage();
                }
            }
            catch (Exception ex)
            {
                AddLog(string.Format("{0} : {1}", step, ex.Message), Module1.SERT("ﰘﰯﰯﰲﰯ", 2069691485), true);
                StopScrape();
            }
        }

        /// <summary>
        /// The listing items of the page shown; each one not collected before becomes a target,
        /// up to the limit.
        /// </summary>
        private async Task<List<HtmlElement>> GetList()
        {
            // The list is read whole before any targets are added, and every anchor is returned
            // even if it is skipped.
            var items = (await Driver.QuerySelectorAllAsync("ul.contact-info li.post-item a[href]")).ToList();
            foreach (var item in items)
            {
                // Hrefs are resolved against the current page address, so relative links become
                // absolute and duplicates are detected on the absolute form.
                var url = new Uri(Browser.WebView.Source, await item.GetAttributeAsync("href")).ToString();
                // Once the limit is reached, the remaining items are skipped but still counted by
                // the caller.
                if (Session.Targets.Count >= Session.TargetLimit || Session.ListIds.Contains(url))
                    continue;
                Session.ListIds.Add(url);
                Session.Targets.Add(new LeadTarget { Url = url, Name = await item.GetInnerTextAsync() });
            }
            return items;
        }

        /// <summary>Fills and sends the site's login form with the saved account; true when the form is gone.</summary>
        private async Task<bool> AutoLogin()
        {
            // Without both saved credentials it fails at once, without touching the page.
            if (string.IsNullOrEmpty(Session.Cfg.Username) || string.IsNullOrEmpty(Session.Cfg.Password))
                return false;
            var username = await Driver.FindElementSafe("form#login input[name=username]", true);
            var password = await Driver.FindElementSafe("form#login input[name=password]", true);
            var submit = await Driver.FindElementSafe("form#login [type=submit]", true);
            // If any of the three form fields is missing, nothing is typed, yet the result still
            // depends on the form check below. A page with no login form therefore counts as
            // logged in.
            if (username != null && password != null && submit != null)
            {
                await username.TypeAsync(Session.Cfg.Username);
                // The saved password is passed through DecryptRSA, with a key string from
                // Module1.SERT, before it is typed.
                await password.TypeAsync(Session.Cfg.Password.DecryptRSA(Module1.SERT("盳矼矸盻", 1543859540)));
                await submit.ClickAsync();
            }
            // Success is judged only by whether the login form can be found right after the click.
            return await Driver.FindElementSafe("form#login", true) == null;
        }
    }
}
