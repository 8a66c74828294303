/*
 * Hosts a swipeable set of horoscope report pages, keeps a picker and the carousel on the same
 * page, and shares either a rendered image of the current page or a text summary. The picker's
 * items are filled once on first appearance, and its index is used directly as an index into the
 * carousel's Children. An edit popup for birth data is kept in a field and reopened from
 * OnAppearing when it closed with certain results, with blnOpen suppressing that after an "Ok"
 * close. Image sharing draws a RenderStack dug out of the current page's layout. Text sharing
 * makes three sequential API calls plus a local planet calculation and joins the results into one
 * message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Pages.DashaPages;
using birthData.Popups;
using birthData.Render;
using birthData.Test;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class horoscopePage : CarouselPage
    {
        /// <summary>
        /// Birth-data edit popup, kept across appearances so OnAppearing can inspect how it was
        /// last closed.
        /// </summary>
        private PopupBD popupBd;
        /// <summary>
        /// False until the first OnAppearing has filled the picker, so later appearances do not add
        /// the items again.
        /// </summary>
        private bool appear;
        /// <summary>
        /// Set to true by chkPopResult when the popup closes with "Ok"; while true, OnAppearing
        /// does not reopen the popup.
        /// </summary>
        private bool blnOpen = false;
        /// <summary>
        /// Picker index restored on first appearance; it is public so a caller can choose the
        /// starting page before the page is shown.
        /// </summary>
        public int selectedpage = 0;
        clsLanguage lang = new clsLanguage();

        public horoscopePage()
        {
            InitializeComponent();
        }

        private void toolShareText_Clicked(object sender, EventArgs e)
        {
            shareText();
        }

        private void imgHome_Tapped(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so negative values are ignored rather
            // than used as a Children index.
            if (pkrPage.SelectedIndex >= 0)
            {
                // The picker position maps straight onto Children, so the item order added in
                // OnAppearing must match the order of the carousel's child pages.
                CurrentPage = Children[pkrPage.SelectedIndex];
                selectedpage = pkrPage.SelectedIndex;

            }
        }

        private void carosulepage_CurrentPageChanged(object sender, EventArgs e)
        {
            // This is the reverse direction of Picker_SelectedIndexChanged: swiping moves the
            // picker, and picking moves the carousel, keeping both on the same index.
            var index = carosulepage.Children.IndexOf(carosulepage.CurrentPage);
            pkrPage.SelectedIndex = index;

        }

        protected override void OnAppearing()
        {
            if (appear == false)
            {
                // The ten entries added here must stay in the same order as the carousel's
                // children, because the picker index selects a child by position.
                pkrPage.Items.Add(
                    clsLanguage.getLanguageString("Lagna Chart") + " " + clsLanguage.getLanguageString("&") + " " +
                    clsLanguage.getLanguageString("Planet Positions"));
                pkrPage.Items.Add(clsLanguage.getLanguageString("Title Page"));
                pkrPage.Items.Add(clsLanguage.getLanguageString("Panchang"));
                pkrPage.Items.Add(clsLanguage.getLanguageString("Avakhada & Ghat Chakra"));
                pkrPage.Items.Add(clsLanguage.getLanguageString("Aspects"));
                pkrPage.Items.Add(clsLanguage.getLanguageString("Maitri"));
                pkrPage.Items.Add(clsLanguage.getLanguageString("Dasha") + " " + clsLanguage.getLanguageString("Study"));
                pkrPage.Items.Add(clsLanguage.getLanguageString("Vimshottari") + " " +
                                  clsLanguage.getLanguageString("Antar") + " " + clsLanguage.getLanguageString("Dasha"));
                pkrPage.Items.Add(clsLanguage.getLanguageString("Sudarshan Chakra"));
                pkrPage.Items.Add(clsLanguage.getLanguageString("Yogini") + " " + clsLanguage.getLanguageString("Dasha"));
                // Setting the index also raises Picker_SelectedIndexChanged, which moves the
                // carousel to the stored page.
                pkrPage.SelectedIndex = selectedpage;
                appear = true;
            }
            else
            {
                // On later appearances, the popup is pushed again only if it exists, was not
                // closed with "Ok", and its close task has already finished.
                if (blnOpen == false && popupBd != null)
                {
                    // IsCompleted is checked before Result so reading Result never blocks on a
                    // popup that is still open; "Open", "Save" and "Place" all lead to the same
                    // reopen.
                    if (popupBd.PopupClosedTask != null && popupBd.PopupClosedTask.IsCompleted &&
                        popupBd.PopupClosedTask.Result == "Open")
                    {
                        chkPopResult();
                    }
                    else if (popupBd.PopupClosedTask != null && popupBd.PopupClosedTask.IsCompleted &&
                             popupBd.PopupClosedTask.Result == "Save")
                    {
                        chkPopResult();
                    }
                    else if (popupBd.PopupClosedTask != null && popupBd.PopupClosedTask.IsCompleted &&
                             popupBd.PopupClosedTask.Result == "Place")
                    {
                        chkPopResult();
                    }
                }
            }
        }

        public void setPage()
        {
            // The appear flags of all ten child pages are cleared first, so each page treats its
            // next appearance as fresh, and only the page now showing is reloaded at once.
            pageBasicDetails.appear = false;
            pageLagnaDetails.appear = false;
            pagePanchang.appear = false;
            pagAspects.appear = false;
            pageMaitri.appear = false;
            pageDasha.appear = false;
            pageAntar.appear = false; 
            pageAvkahda.appear = false;
            pgSudarshan.appear = false;
            pageYogini.appear = false;
            // The page is chosen by its runtime type; a current page of any other type gets its
            // flag reset but no setData call.
            if (CurrentPage is pgBasicDetails)
            {
                pageBasicDetails.setData();
            }
            else if (CurrentPage is kund)
            {
                pageLagnaDetails.setData();
            }
            else if (CurrentPage is PanchangDetails)
            {
                pagePanchang.setData();
            }
            else if (CurrentPage is pgAvkahda)
            {
                pageAvkahda.setData();
            }
            else if (CurrentPage is Aspects)
            {
                pagAspects.setData();
            }
            else if (CurrentPage is Maitri)
            {
                pageMaitri.setData();
            }
            else if (CurrentPage is pgDasha)
            {
                pageDasha.setData();
            }
            else if (CurrentPage is pgAntarDasha)
            {
                pageAntar.setData();
            }
            else if (CurrentPage is pgSudarshanChakra)
            {
                pgSudarshan.setData();
            }
            else if (CurrentPage is pgYoginiDasha)
            {
                pageYogini.setData();
            }
        }

        private void carosulepage_Disappearing(object sender, EventArgs e)
        {
        }

        private async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Each branch assumes a fixed layout: the page Content is a Grid whose first child
                // is either the RenderStack or a ScrollView wrapping it. A different layout throws
                // an invalid cast, which the empty catch below swallows, so nothing is shared.
                // Pages of other types are ignored.
                if (CurrentPage is pgBasicDetails)
                {
                    var stack = (RenderStack) ((Grid) CurrentPage.Content).Children[0];
                    Draw(stack);
                }
                else if (CurrentPage is Aspects)
                {
                    var stack = (RenderStack) ((ScrollView) ((Grid) CurrentPage.Content).Children[0]).Content;
                    Draw(stack);
                }
                else if (CurrentPage is Maitri)
                {
                    var scroll = (ScrollView) ((Grid) CurrentPage.Content).Children[0];
                    var stack = (RenderStack) scroll.Content;
                    // For the Maitri page the stack is widened by 200 and its nested horizontal
                    // ScrollViews are set to Neither, so their full content is laid out and
                    // appears in the captured image.
                    stack.WidthRequest = stack.Width + 200;
                    var views = stack.Children.ToList();
                    views.ForEach(x =>
                    {
                        if (x is ScrollView scrollview) scrollview.Orientation = ScrollOrientation.Neither;
                    });

                    // Removing and re-adding the same children forces the stack to lay them out
                    // again with the new width and orientation.
                    stack.Children.Clear();

                    views.ForEach(x => { stack.Children.Add(x); });

                    // The half-second delay gives the layout pass time to finish before drawing;
                    // drawing earlier could capture the old, clipped layout.
                    await Task.Delay(500);
                    Draw(stack);

                    // After drawing, the width and horizontal scrolling are put back and the
                    // children are re-added again, so the on-screen page returns to its normal
                    // scrolling layout.
                    stack.WidthRequest = stack.WidthRequest - 200;
                    views.ForEach(x =>
                    {
                        if (x is ScrollView scrollview) scrollview.Orientation = ScrollOrientation.Horizontal;
                    });
                    stack.Children.Clear();

                    views.ForEach(x => { stack.Children.Add(x); });
                }
                else if (CurrentPage is kund)
                {
                    var stack = (RenderStack)((ScrollView)((Grid)CurrentPage.Content).Children[0]).Content;
                    Draw(stack);
                }
            }
            catch
            {
            }
        }

        private void Draw(RenderStack stack)
        {
            // OnDrawing is a delegate on RenderStack that is handed a callback taking the rendered
            // bytes; with no handler attached, the null-conditional call does nothing.
            stack.OnDrawing?.Invoke(bytes =>
            {
                // The stream factory builds a new MemoryStream over the same bytes each time the
                // image source is opened, and the platform IShareImage service does the sharing.
                DependencyService.Get<Interfaces.IShareImage>().share(ImageSource.FromStream(() => new MemoryStream(bytes)));
            });
        }

        private async void btnEditBirthData_Clicked(object sender, EventArgs e)
        {
            // The picker index is captured first so the popup can be told which horoscope page was
            // showing.
            var index = pkrPage.SelectedIndex;
            blnOpen = false;
            // A new popup is created only when none exists or the old one is no longer on the
            // popup stack, so a second tap while it is open does not push a second copy.
            if (popupBd == null || !(PopupNavigation.Instance.PopupStack.Any(x => x == popupBd)))
            {
                popupBd = new PopupBD(0);
                chkPopResult();
            }

            // chkPopResult is not awaited, so this assignment does not wait for the popup to
            // close.
            popupBd.horoscopeIndex = index;
        }

        private async void chkPopResult()
        {
            // The popup is pushed and then its close task is awaited. Only an "Ok" result sets
            // blnOpen, which stops OnAppearing from reopening the popup. Any other result leaves
            // blnOpen false, so OnAppearing may reopen it.
            await PopupNavigation.Instance.PushAsync(popupBd);
            await popupBd.PopupClosedTask;
            if (popupBd.PopupClosedTask.Result == "Ok")
            {
                blnOpen = true;
            }
        }

        private void previous_Clicked(object sender, EventArgs e)
        {
            // Index 0 is the first page, so Previous does nothing there.
            if (pkrPage.SelectedIndex > 0)
            {
                pkrPage.SelectedIndex = pkrPage.SelectedIndex - 1;
            }
        }

        private void next_Clicked(object sender, EventArgs e)
        {
            if (pkrPage.Items.Count != pkrPage.SelectedIndex - 1)
            {
                pkrPage.SelectedIndex = pkrPage.SelectedIndex + 1;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // If any popup is showing, the back button closes the top one with animation and
            // returns true, so the page itself is not popped.
            if (PopupNavigation.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
                return true;
            }

            return base.OnBackButtonPressed();
        }

        private void toolbarShareText_Clicked(object sender, EventArgs e)
        {
        }

        public async void shareText()
        {
            // The method makes remote calls, so it stops with an alert when clsGen reports no
            // connection.
            if (!clsGen.NetConnected)
            {
                await DisplayAlert(clsGen.appname, "Internet Required", "OK");
                return;
            }

            var Header = "";
            var Footer = "";
            // Header and footer text come from a JSON dictionary stored under "HeaderFooter". The
            // "header" and "footer" values are parsed with Convert.ToBoolean, and a missing key
            // throws a KeyNotFoundException.
            if (Preferences.ContainsKey("HeaderFooter"))
            {
                var dict =
                    JsonConvert.DeserializeObject<Dictionary<string, string>>(Preferences.Get("HeaderFooter", ""));
                if (Convert.ToBoolean(dict["header"]))
                {
                    // The three header lines are joined with no separator, and a newline is added
                    // only after the third. The footer starts with a newline and joins its lines
                    // the same way.
                    Header += dict["hLine1"];
                    Header += dict["hLine2"];
                    Header += dict["hLine3"] + "\n";
                }

                if (Convert.ToBoolean(dict["footer"]))
                {
                    Footer += "\n" + dict["fLine1"];
                    Footer += dict["fLine2"];
                    Footer += dict["fLine3"];
                }
            }

            // The text always describes the shared clsAstroCalc.currentBirthdta, not data held by
            // this page, and the same serialized JSON is posted to the panchang and hora
            // endpoints.
            var bd = clsAstroCalc.currentBirthdta;
            var dob = clsLanguage.getDateofBirthString(bd.Date, bd.Month, bd.Year, bd.Hour, bd.Minutes, bd.Seconds,
                false);
            var jsonData = JsonConvert.SerializeObject(bd);
            var res = clsApi.PostApijson("panchang/getPanchangDetails?lang=" + (int) clsAppSettings.DefaultLanguage,
                jsonData, "https://horoscope-api.example/");
            // When the first element returned by chkErrstatus is "0", the method returns and
            // nothing is shared.
            if (clsApi.chkErrstatus(res)[0] == "0")
                return;

            var names = clsAstroCalc.getPlanetNames(true);
            JContainer dynObj;
            try
            {
                // A response that is not valid JSON raises JsonReaderException, and the method
                // returns without sharing.
                dynObj = (JContainer) JsonConvert.DeserializeObject(res);
            }
            catch (JsonReaderException)
            {
                return;
            }

            // JObject.Parse needs the response to be a JSON object. Each SelectToken reads one
            // named field, which is localized and written after a label padded with spaces for
            // rough column alignment.
            var jsonarray = JObject.Parse(dynObj.ToString());
            var line = Header;
            line += "🌞🌞🌞🌞🌞🌞🌞🌞\n";
            line += dob + bd.Place + ", " + bd.City + ", " + bd.Country + "\n";
            line += "------------ *" + clsLanguage.getLanguageString("Panchang") + "* -----------\n";
            line += clsLanguage.getLanguageString("Vikram Samvat") + ":        " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Vikram_Samvat")) + "\n";
            line += clsLanguage.getLanguageString("Saka Samvat") + ":       " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Saka_Samvat")) + "\n";
            line += clsLanguage.getLanguageString("Month") + ":                 " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Month")) + "\n";
            line += clsLanguage.getLanguageString("Paksha") + ":                 " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Paksha")) + "\n";
            line += "\n🌺 At " + dob + " \n";
            line += clsLanguage.getLanguageString("Sun") + ":                  " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Sun_At_Birth")) + "\n";
            line += clsLanguage.getLanguageString("Moon") + ":                 " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Moon_At_Birth")) + "\n";
            line += clsLanguage.getLanguageString("Tithi") + ":                " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Tithi_At_Birth")) + "\n";
            line += clsLanguage.getLanguageString("Nakshatra") + ":               " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Nak_At_Birth")) + "\n";
            line += clsLanguage.getLanguageString("Yoga") + ":                 " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Yoga_At_Birth")) + "\n";
            line += clsLanguage.getLanguageString("Karan") + ":               " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Karan_At_Birth")) + "\n";
            // Sunrise_Time is written as returned, without localization, unlike the other panchang
            // values.
            line += "\n🌞 At Sunrise " + (string) jsonarray.SelectToken("Sunrise_Time") + "\n";
            line += clsLanguage.getLanguageString("Sun") + ":                   " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Sun_At_Sunrise")) + "\n";
            line += clsLanguage.getLanguageString("Moon") + ":                  " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Moon_At_Sunrise")) + "\n";
            line += clsLanguage.getLanguageString("Tithi") + ":                 " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Tithi_At_Sunrise")) + "\n";
            line += clsLanguage.getLanguageString("Nakshatra") + ":               " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Nak_At_Sunrise")) + "\n";
            line += clsLanguage.getLanguageString("Yoga") + ":                  " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Yoga_At_Sunrise")) + "\n";
            line += clsLanguage.getLanguageString("Karan") + ":                " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Karan_At_Sunrise")) + "\n";
            line += "\n⏱ " + clsLanguage.getLanguageString("Ending Time") + "  \n";
            line += clsLanguage.getLanguageString("Tithi") + ":                " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Titi_Endign_Time")) + "\n";
            line += clsLanguage.getLanguageString("Nakshatra") + ":               " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Nak_Ending_Time")) + "\n";
            line += clsLanguage.getLanguageString("Yoga") + ":                 " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Yoga_Ending_Time")) + "\n";
            line += clsLanguage.getLanguageString("Karan") + ":                " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Karan_Ending_Time")) + "\n";
            line += "\n\n";

            res = clsApi.PostApijson("panchang/hora?lang=" + (int) clsAppSettings.DefaultLanguage, jsonData,
                "https://horoscope-api.example/");
            if (clsApi.chkErrstatus(res)[0] == "0")
                return;

            // The hora response is read as a two-column string grid. Column 0 holds an index into
            // the planet names and column 1 holds the text printed beside it.
            var hora = JsonConvert.DeserializeObject<string[,]>(res);
            // Rows 1 to 24 are read, so at least 25 rows are needed; with fewer, the method
            // returns before touching the grid. Row 0 is never read.
            if (hora.GetLength(0) < 25)
                return;
            line += "🌄 *" + clsLanguage.getLanguageString("Day Hora") + "* 🌄\n";
            // Rows 1–12 form the day list and rows 13–24 the night list. For example, a row of
            // {"0", x} prints names[0], localized, followed by x.
            for (var i = 1; i <= 12; i++)
            {
                line += clsLanguage.getLanguageString(names[Convert.ToInt32(hora[i, 0])]) + "             " + hora[i, 1] +
                        "\n";
            }

            line += "\n\n";
            line += "🌙 *" + clsLanguage.getLanguageString("Night Hora") + "* 🌙\n";
            for (var i = 13; i <= 24; i++)
            {
                line += clsLanguage.getLanguageString(names[Convert.ToInt32(hora[i, 0])]) + "             " + hora[i, 1] +
                        "\n";
            }

            clsAstroCalc astrCalc = new clsAstroCalc();
            // Planet positions are calculated locally from clsAstroCalc.pp rather than fetched.
            // Each entry is a dictionary whose Planet, Rashi, Nakshatra, NakshatraLord and SubLord
            // values are indexes into the name arrays loaded here and above.
            var pp = astrCalc.getpp(clsAstroCalc.pp, true);
            var naknames = clsAstroCalc.getNakNamesR();
            var rashinames = clsAstroCalc.getRashiNames(true);
            line += "\n\n";
            line += "🌎 *" + clsLanguage.getLanguageString("Planet Positions") + "* 🌎\n";
            for (var i = 0; i < pp.Count; i++)
            {
                var dict = pp[i];
                // The last three characters of Degree are cut off, so a ten-character value prints
                // its first seven. The Planet, NakshatraLord and SubLord indexes all look up the
                // same planet names array.
                line += clsLanguage.getLanguageString(names[Convert.ToInt16(dict["Planet"])]) + ":    " +
                        dict["Degree"].Substring(0, dict["Degree"].Length - 3) + "    " +
                        clsLanguage.getLanguageString(rashinames[Convert.ToInt32(dict["Rashi"])]);
                line += "    " + clsLanguage.getLanguageString(naknames[Convert.ToInt32(dict["Nakshatra"])]) + "    " +
                        clsLanguage.getLanguageString(names[Convert.ToInt32(dict["NakshatraLord"])]) + "    " +
                        clsLanguage.getLanguageString(names[Convert.ToInt32(dict["SubLord"])]) + "\n";
            }


            // The birth data is serialized again from the same object, so this request body
            // matches the one sent to the earlier endpoints.
            jsonData = JsonConvert.SerializeObject(bd);
            res = clsApi.PostApijson(
                "AvakhdaChakra/getAvakhda?lang=" + (int) clsAppSettings.DefaultLanguage, jsonData,
                "https://horoscope-api.example/");
            // For this response only a JSON parse failure stops the share. The error-status check
            // used for the two earlier calls is not applied here.
            try
            {
                dynObj = (JContainer) JsonConvert.DeserializeObject(res);
            }
            catch (JsonReaderException)
            {
                return;
            }

            jsonarray = JObject.Parse(dynObj.ToString());
            line += "\n\n";
            line += "🌻 *" + clsLanguage.getLanguageString("Avkahda") + "* 🌻\n";
            line += clsLanguage.getLanguageString("Varna") + ":                       " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Varna")) + "\n";
            line += clsLanguage.getLanguageString("Vashya") + ":                     " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Vashya")) + "\n";
            line += clsLanguage.getLanguageString("Tara") + ":                        " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Tara")) + "\n";
            line += clsLanguage.getLanguageString("Yoni") + ":                       " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Yoni")) + "\n";
            line += clsLanguage.getLanguageString("Graha Maitri") + ":            " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Graha_Maitri")) + "\n";
            line += clsLanguage.getLanguageString("Graha Gana") + ":             " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Graha_Gana")) + "\n";
            line += clsLanguage.getLanguageString("Bhakoot") + ":                " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Bhakoot")) + "\n";
            line += clsLanguage.getLanguageString("Nadi") + ":                      " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Nadi")) + "\n";
            line += clsLanguage.getLanguageString("Yunja") + ":                     " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Yunja")) + "\n";
            line += clsLanguage.getLanguageString("Hansak") + ":                    " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Hansak")) + "\n";
            line += clsLanguage.getLanguageString("Janam Alphabet") + ":      " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Janam_Alphabet")) + "\n";
            line += clsLanguage.getLanguageString("Namakshar Varga") + ":    " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Namakshar_Varga")) + "\n";
            line += clsLanguage.getLanguageString("Janam Rashi paya") + ":    " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Janam_Rashi_paya")) + "\n";
            line += clsLanguage.getLanguageString("Janam Nak Paya") + ":      " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Janam_Nak_Paya")) + "\n";
            line += clsLanguage.getLanguageString("Janam Rashi Lord") + ":   " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Janam_Rashi_Lord")) + "\n";
            // The label "Janam Nakshatra" is filled from the Janam_Nak_Charan field.
            line += clsLanguage.getLanguageString("Janam Nakshatra") + ":    " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Janam_Nak_Charan")) + "\n";
            line += clsLanguage.getLanguageString("Janam Nak Lord") + ":       " +
                    clsLanguage.getLanguageString((string) jsonarray.SelectToken("Janam_Nak_Lord")) + "\n";

            // The footer is added last, after all sections, and the finished text goes to
            // ShareTest.ShareText as a single string.
            line += Footer;
            var test = new ShareTest();
            test.ShareText(line);
        }
    }
}
