/*
 * Stand-in for the host's data grids (AxLog, AxScrape): a DataGridView over a list that is redrawn
 * when AdaPerubahan ("has changes") is set; AxScrape also exports its rows to CSV and opens a row's page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Obsalin
{
    public class AxGrid<T> : DataGridView
    {
        private readonly Timer timerRefresh = new Timer { Interval = 500 };
        public List<T> Datas { get; set; } = new List<T>();
        public bool AdaPerubahan { get; set; }

        public AxGrid()
        {
            ReadOnly = true;
            AllowUserToAddRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            timerRefresh.Tick += (s, e) => RefreshData();
            timerRefresh.Start();
        }

        public void AddData(T data)
        {
            Datas.Add(data);
            AdaPerubahan = true;
        }

        public void RefreshData()
        {
            if (!AdaPerubahan) return;
            AdaPerubahan = false;
            DataSource = Datas.ToList();
        }

        public void Stop() => timerRefresh.Stop();
    }

    public class AxLog : AxGrid<Log> { }

    public class AxScrape : AxGrid<Lead>
    {
        public event EventHandler<string> OpenUrl;

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnCellDoubleClick(e);
            if (e.RowIndex >= 0 && e.RowIndex < Rows.Count && Rows[e.RowIndex].DataBoundItem is Lead lead)
                OpenUrl?.Invoke(this, lead.Url);
        }

        /// <summary>Writes every result as a CSV row to a new file in the host's Exports folder.</summary>
        public string ExportData(string name)
        {
            var props = typeof(Lead).GetProperties();
            var folder = App.PathRoot + "Exports" + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            var file = $"{folder}{(string.IsNullOrEmpty(name) ? "Results" : name)}_{DateTime.Now:yyyyMMdd_HHmmss}.csv";
            var lines = new List<string> { string.Join(",", props.Select(p => p.Name)) };
            lines.AddRange(Datas.Select(d => string.Join(",", props.Select(p => Csv(p.GetValue(d))))));
            File.WriteAllLines(file, lines);
            App.Debug("Exported to " + file, "Info");
            return file;
        }

        private static string Csv(object value) => "\"" + (value?.ToString() ?? "").Replace("\"", "\"\"") + "\"";
    }
}
