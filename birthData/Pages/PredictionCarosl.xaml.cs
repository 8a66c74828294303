/*
 * Hosts five prediction pages (Manglik dosha, Kaalsarp dosha, gems, Nakshatra phal, Grah phal) in
 * a carousel and keeps a picker in step with it: choosing a picker item moves the carousel, and
 * swiping the carousel sets the picker. A birth-data popup is opened from here, and when the page
 * reappears after that popup closed with "Open", "Save" or "Place", the same popup is pushed
 * again, until a close with "Ok" sets blnOpen. On the Nakshatra and Grah pages, the page's text
 * can be read aloud one string at a time. A shared CancellationTokenSource stops the reading when
 * the user presses stop or moves to another page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Pages.Numerology;
using birthData.Pages.Predictions;
using birthData.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PredictionCarosl : CarouselPage
    {
        private PopupBD popupBd;
        /// <summary>
        /// Set after the first appearance so the picker items are added only once, since
        /// OnAppearing runs on every appearance.
        /// </summary>
        private bool appear;
        /// <summary>
        /// True after the popup closed with "Ok"; reset to false by the edit button so a later
        /// close can reopen the popup.
        /// </summary>
        private bool blnOpen;
        /// <summary>
        /// Picker index shown on first appearance; kept in step with later picker changes.
        /// </summary>
        public int selectedpage;
        clsLanguage lang = new clsLanguage();
        /// <summary>
        /// Replaced on each play; cancelled by stopSpeech to end the reading.
        /// </summary>
        CancellationTokenSource cts;
        public PredictionCarosl()
        {
            InitializeComponent();
        }

        void imgHome_Tapped(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pkrPage.SelectedIndex >= 0)
            {
                // The picker index is used directly as a child index, so the item order added in
                // OnAppearing must match the order of the carousel's children.
                CurrentPage = Children[pkrPage.SelectedIndex];
                selectedpage = pkrPage.SelectedIndex;
            }
        }

        private void carosulepage_CurrentPageChanged(object sender, EventArgs e)
        {
            int index = carosulepagePred.Children.IndexOf(carosulepagePred.CurrentPage);
            pkrPage.SelectedIndex = index;
            // stopSpeech makes the play button visible; visiblePlayButton runs after it so that
            // pages without text hide both buttons again.
            stopSpeech();
            visiblePlayButton();
        }
        protected override void OnAppearing()
        {
            if (!appear)
            {
                pkrPage.Items.Add(clsLanguage.getLanguageString("Manglik") + " " + clsLanguage.getLanguageString("Dosha"));
                pkrPage.Items.Add(clsLanguage.getLanguageString("Kaalsarp") + " " + clsLanguage.getLanguageString("Dosha"));
                pkrPage.Items.Add(clsLanguage.getLanguageString("Gem Suggestions"));
                pkrPage.Items.Add(clsLanguage.getLanguageString("Nakshatra Phal"));
                pkrPage.Items.Add(clsLanguage.getLanguageString("Grah Phal"));

                // Setting the index raises SelectedIndexChanged, which moves the carousel to
                // selectedpage.
                pkrPage.SelectedIndex = selectedpage;
                appear = true;
            }
            else
            {
                if (!blnOpen)
                {
                    if (popupBd != null)
                    {
                        // Each of these three results pushes the same popup again; any other
                        // result, or a popup still open, does nothing.
                        if (popupBd.PopupClosedTask != null && popupBd.PopupClosedTask.IsCompleted && popupBd.PopupClosedTask.Result == "Open")
                        {
                            chkPopResult();
                        }
                        else if (popupBd.PopupClosedTask != null && popupBd.PopupClosedTask.IsCompleted && popupBd.PopupClosedTask.Result == "Save")
                        {
                            chkPopResult();
                        }
                        else if (popupBd.PopupClosedTask != null && popupBd.PopupClosedTask.IsCompleted && popupBd.PopupClosedTask.Result == "Place")
                        {
                            chkPopResult();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the appear flag on all five subpages and then reloads data only for the page now
        /// shown.
        /// </summary>
        public void setPage()
        {
            pageManglikDosh.appear = false;
            pageKaalsarp.appear = false;
            pageGems.appear = false;
            pageGrahPhal.appear = false; ;
            pageNakPhal.appear = false;
            if (this.CurrentPage is pgManglikDosh)
            {
                pageManglikDosh.setData();
            }
            else if (this.CurrentPage is pgKaalsarp)
            {
                pageKaalsarp.setData();
            }
            else if (this.CurrentPage is pgGems)
            {
                pageGems.setData();
            }
            else if (this.CurrentPage is pgGrahPhal)
            {
                pageGrahPhal.setData();
            }
            else if (this.CurrentPage is pgNakPhal)
            {
                pageNakPhal.setData();
            }
        }

        private void carosulepage_Disappearing(object sender, EventArgs e)
        {

        }

        private async void btnEditBirthData_Clicked(object sender, EventArgs e)
        {
            int horIndex = pkrPage.SelectedIndex;
            blnOpen = false;
            // A new popup, built with argument 3, is made only when none is already on the popup
            // stack.
            if (!(popupBd != null && PopupNavigation.Instance.PopupStack.Any(x => x == popupBd)))
            {
                popupBd = new PopupBD(3);
                // chkPopResult is not awaited, so the assignment below runs as soon as it first
                // waits.
                chkPopResult();
            }
            popupBd.horoscopeIndex = horIndex;
        }

        private async void chkPopResult()
        {
            await PopupNavigation.Instance.PushAsync(popupBd);
            // Completes when the popup closes; OnAppearing reads the same task's result later.
            var result = await popupBd.PopupClosedTask;

            if (popupBd.PopupClosedTask.Result == "Ok")
            {
                blnOpen = true;
            }
        }
        void previous_Clicked(object sender, EventArgs e)
        {
            // Stops at the first item; index 0 is not decreased.
            if (pkrPage.SelectedIndex > 0)
                pkrPage.SelectedIndex -= 1;
        }

        void next_Clicked(object sender, EventArgs e)
        {
            if (pkrPage.Items.Count == pkrPage.SelectedIndex - 1)
                return;

            pkrPage.SelectedIndex += 1;
        }
        protected override bool OnBackButtonPressed()
        {
            // An open popup is closed first and the back press is consumed, so the page itself
            // stays.
            if (PopupNavigation.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

        private async void playText_Clicked(object sender, EventArgs e)
        {
            try
            {
                stopText.IsVisible = true;
                playText.IsVisible = false;
                string[] text = null;
                // The language setting is cast to an index into the matching country and language
                // code arrays, and the locale must match both. For example, a setting whose value
                // is 1 uses countryCode[1] and languageCode[1].
                int index = (int)clsAppSettings.DefaultLanguage;
                // Only these two pages supply text; on any other page text stays null and nothing
                // is spoken.
                if (this.CurrentPage is pgNakPhal)
                {
                    text = pageNakPhal.getText;
                }
                else if (this.CurrentPage is pgGrahPhal)
                {
                    text = pageGrahPhal.text;
                }
                cts = new CancellationTokenSource();
                IEnumerable<Locale> locales = await TextToSpeech.GetLocalesAsync();
                Locale setLocale = locales.FirstOrDefault(x => x.Country == clsGen.countryCode[index] && x.Language == clsGen.languageCode[index]);
                var option = new SpeechOptions
                {
                    Locale = setLocale
                };
                if (text != null)
                {
                    for (var i = 0; i < text.Length; i++)
                    {
                        // Checked before each string, so a stop takes effect at the latest when
                        // the current string ends; the token passed to SpeakAsync can also end it
                        // earlier.
                        if (cts?.IsCancellationRequested ?? true)
                        {
                            return;
                        }
                        else
                        {
                            await TextToSpeech.SpeakAsync(text[i], option, cts.Token);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void stopText_Clicked(object sender, EventArgs e)
        {
            stopSpeech();
        }

        private void stopSpeech()
        {
            playText.IsVisible = true;
            stopText.IsVisible = false;
            // Nothing to cancel when no reading has started or it has already been stopped.
            if (cts?.IsCancellationRequested ?? true)
            {
                return;
            }
            cts.Cancel();
        }

        private void visiblePlayButton()
        {
            if (this.CurrentPage is pgNakPhal || this.CurrentPage is pgGrahPhal)
            {
                playText.IsVisible = true;
            }
            else
            {
                playText.IsVisible = false;
                stopText.IsVisible = false;
            }
        }
    }
}
