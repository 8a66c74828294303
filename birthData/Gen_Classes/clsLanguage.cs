/*
 * Translation for the UI. The language table is a list of rows, each holding an English text and
 * one property per language. getLanguageString finds a row by its exact English text, then reads
 * the column whose property name matches clsAppSettings.DefaultLanguage by reflection. The date
 * helpers and LoadLanguage, which walks the view tree, all go through it. loadLangaugeAsync has to
 * fill languagelst first; until then every text stays English.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using birthData.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace birthData.Gen_Classes
{
    /// <summary>One row of the language table: an English text and its translations.</summary>
    public class Language
    {
        /// <summary>
        /// The property names have to match the names of the language values, because
        /// getLanguageString looks up the column by that name.
        /// </summary>
        public string English { get; set; }
        public string Hindi { get; set; }
        public string Punjabi { get; set; }
        public string Gujarati { get; set; }
        public string Marathi { get; set; }
        public string Bengali { get; set; }
        public string Oriya { get; set; }
        public string Kannad { get; set; }
        public string Malayalam { get; set; }
        public string Tamil { get; set; }
        public string Telegu { get; set; }
        public string French { get; set; }
        public string German { get; set; }
        public string Urdu { get; set; }
    }

    /// <summary>
    /// Translates the app's English texts into clsAppSettings.DefaultLanguage through the language
    /// table; a text the table lacks stays English.
    /// </summary>
    public class clsLanguage
    {
        /// <summary>
        /// Starts empty, so lookups made before loading return the key unchanged.
        /// </summary>
        public static List<Language> languagelst { get; set; } = new List<Language>();

        public static string getLanguageString(string key)
        {
            // A null key, or English as the language, returns the key with no lookup.
            if (key == null || clsAppSettings.DefaultLanguage == language.English)
                return key;
            // The match is exact and case-sensitive, and the first matching row wins.
            var row = languagelst?.FirstOrDefault(x => x.English == key);
            if (row == null)
                return key;
            var text = (string)typeof(Language).GetProperty(clsAppSettings.DefaultLanguage.ToString()).GetValue(row);
            // An empty translation falls back to the English text.
            return string.IsNullOrEmpty(text) ? key : text;
        }

        /// <summary>
        /// The parts are parsed as integers, so a non-number or an impossible date throws.
        /// </summary>
        public static string getDateofBirthString(string d, string m, string y, string h, string mi, string s, bool withTime)
            => getDateofBirthString(new DateTime(Convert.ToInt32(y), Convert.ToInt32(m), Convert.ToInt32(d), Convert.ToInt32(h), Convert.ToInt32(mi), Convert.ToInt32(s)), withTime);

        /// <summary>
        /// For example, 5 March 2000 14:07:09 gives "05 March 2000 14:07:09", with the month name
        /// translated.
        /// </summary>
        public static string getDateofBirthString(DateTime dt, bool withTime)
            => dt.Day.ToString("00") + " " + getMonthNameString(dt) + " " + dt.Year + (withTime ? " " + dt.ToString("HH:mm:ss") : "");

        public static string getDayOfWeekNameString(DateTime dt) => getLanguageString(dt.DayOfWeek.ToString());

        /// <summary>
        /// dt.Month runs from 1 to 12, while monthname is zero-based.
        /// </summary>
        public static string getMonthNameString(DateTime dt) => getLanguageString(clsGen.monthname[dt.Month - 1]);

        /// <summary>Translates the texts of the labels and buttons under root.</summary>
        public void LoadLanguage(Element root)
        {
            // Texts are replaced in place. Running this again leaves them as they are, because a
            // translated text no longer matches any English key.
            if (root is Label label && label.Text != null)
                label.Text = getLanguageString(label.Text);
            else if (root is Button button && button.Text != null)
                button.Text = getLanguageString(button.Text);
            // The recursion reaches every logical descendant. ToList takes a copy of the children
            // before walking them.
            if (root is IElementController parent)
                foreach (var child in parent.LogicalChildren.ToList())
                    LoadLanguage(child);
        }

        /// <summary>
        /// Loads the language table: the downloaded file, else the copy kept in Preferences "LanguageData",
        /// else the server's (which is then kept there).
        /// </summary>
        public void loadLangaugeAsync()
        {
            // The downloaded file is tried first, then the copy kept in Preferences, and the
            // server only when both are empty.
            string table = File.Exists(clsURLs.langfilepath) ? File.ReadAllText(clsURLs.langfilepath) : Preferences.Get("LanguageData", "");
            if (string.IsNullOrEmpty(table))
            {
                string reply = clsApi.PostApijson("gen/getFirstRunData", JsonConvert.SerializeObject(new clsValidateUser()), "https://api.astro-service.example/");
                // A reply that failed, or that is not a JSON object, leaves languagelst as it was.
                if (clsApi.chkErrstatus(reply)[0] != "1" || !reply.StartsWith("{"))
                    return;
                table = JsonConvert.DeserializeObject<Dictionary<string, string>>(reply)["Language"];
                // The table is cached, so later runs skip the server.
                Preferences.Set("LanguageData", table);
            }
            languagelst = JsonConvert.DeserializeObject<List<Language>>(table);
        }
    }
}
