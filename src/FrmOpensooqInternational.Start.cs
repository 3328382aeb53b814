/*
 * Fills the SaveToList tree from the user's lists and then starts the browser once it exists.
 * Start awaits SetDataList, polls until Browser is assigned, then awaits InitBrowser. Any failure
 * is logged with the step number reached.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Obsalin;
using Keys = System.Windows.Forms.Keys;

namespace Obsalin
{
    public partial class FrmOpensooqInternational : FrmWithCallBack
    {
        /// <summary>
        /// Set Extract Data To List
        /// </summary>
        public async Task SetDataList(bool CallFromRefresh = false)
        {
            var Values = await Api.GetData<List<List>>();

            // The nodes are cleared first, so refreshing replaces the tree instead of adding
            // duplicates.
            await Values.ProcInvokeToTask(ev =>
            {
                this.SaveToList.Nodes.Clear();
                foreach (var item in Values.Data)
                {
                    string ProName = item.ProName_;

                    var tn = new TreeNode();
                    // The image and selected-image indexes match, so a node keeps the same icon
                    // when selected.
                    tn.ImageIndex = tn.SelectedImageIndex = 1;

                    tn.Tag = item;

                    // With CountryName_ "Jordan" and ProName_ "Cars", the node reads "(Jordan)
                    // Cars", with two spaces.
                    tn.Text = $"({item.CountryName_})  {ProName}";

                    this.SaveToList.Nodes.Add(tn);
                }
            });
        }

        public async void Start()
        {
            int Step = 0;
            try
            {
                Step = 1;

                await this.SetDataList();

                Step = 2;

                // 10000 / 100 gives at most 100 polls of 100 ms, about 10 seconds. The loop ends
                // as soon as Browser is set.
                for (int ix = 0; (Browser == null && ix < 10000 / 100); ix++)
                    await Task.Delay(100);


                Step = 3;

                // If Browser is still null after the wait, the exception here is caught and logged
                // with step 3.
                await this.Browser.InitBrowser();
            }
            catch (Exception ex)
            {

                this.AddLog(string.Format("خطأ ({0}) في برنامج بدوي: {1}", Step, ex.Message), "النظام", true);


            }

        }
    }

}
