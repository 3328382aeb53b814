/*
 * Holds the mutable state of one collecting run. The constructor sets every field to a default:
 * empty strings, paging and scroll counters at 1, false flags, zero counts and new empty lists.
 * SetData later swaps in whole result and log lists and restamps the update time, and it leaves
 * the id lists and counters as they are.
 */
using System;
using System.Collections.Generic;

namespace Obsalin
{
    public class AppSession
    {
        /// <summary>
        /// kode
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Nama
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// kode seperti link
        /// </summary>
        public string LastProcess { get; set; }
        /// <summary>
        /// keyword yg akan di cari di sebuat web
        /// </summary>
        public string SearchKeyword { get; set; }
        /// <summary>
        /// spesifik kategory 
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// spesifik country 
        /// </summary>
        public string Country { get; set; }
        /// <summary>
        /// limit scroll / next page
        /// </summary>
        public int TargetLimit { get; set; }
        public bool IsDebug { get; set; }
        public bool IsLoadImage { get; set; }
        public int Page { get; set; }
        public int ScrollKe { get; set; }
        public bool IsProcessing { get; set; }
        public bool IsStopScroll { get; set; }
        public AppSettings Cfg { get; set; }
        public List<LeadTarget> Targets { get; set; }
        public List<Lead> Results { get; set; }
        public List<Log> Logs { get; set; }
        public List<string> ListIds { get; set; }
        public List<string> ListIdsStr { get; set; }
        public int JmlInsert { get; set; }
        public int JmlUpdate { get; set; }
        public int JmlIgnored { get; set; }
        public DateTime LastUpdate { get; set; }
        /// <summary>
        /// The cfg argument is stored as passed, with no null check, so a null here only surfaces
        /// where Cfg is later used.
        /// </summary>
        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            LastProcess = "";
            SearchKeyword = "";
            Category = "";
            Country = "";
            TargetLimit = 10;
            IsDebug = false;
            IsLoadImage = false;
            // Page and ScrollKe both start at 1, not 0, so counting is one-based.
            Page = 1;
            ScrollKe = 1;
            IsProcessing = false;
            IsStopScroll = false;
            Cfg = cfg;
            Targets = new List<LeadTarget>();
            Results = new List<Lead>();
            Logs = new List<Log>();
            ListIds = new List<string>();
            ListIdsStr = new List<string>();
            JmlInsert = 0;
            JmlUpdate = 0;
            JmlIgnored = 0;
            // The timestamp is UTC, so compare it only with other UTC times.
            LastUpdate = DateTime.UtcNow;
        }
        public void SetData(List<Lead> results, List<Log> logs)
        {
            // The given lists are stored by reference, not copied, so later caller changes show
            // through here, and null is accepted unchecked.
            this.Results = results;
            this.Logs = logs;
            this.LastUpdate = DateTime.UtcNow;
        }
    }
}
