/*
 * Shows the user's folders, read as a JSON map from the folders file, with the file name
 * prefilled. Saving needs a non-blank name and a chosen folder; it then stores the trimmed name,
 * sets save, closes the popup and completes PopupClosedTask with the folder's dictionary value.
 * Cancel completes the task with null instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using birthData.Gen_Classes;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace birthData.Popups
{
    /// <summary>
    /// Asks where a birth record is saved: its file name and one of the user's folders. PopupClosedTask
    /// gives the chosen folder's name; save tells whether the user saved or cancelled.
    /// </summary>
    public partial class PopupSaveFolder : PopupPage
    {
        /// <summary>
        /// Completed once; a later TrySetResult call has no effect.
        /// </summary>
        readonly TaskCompletionSource<string> closed = new TaskCompletionSource<string>();

        public PopupSaveFolder(string userName)
        {
            InitializeComponent();
            entFilename.Text = userName;
            // A missing folders file yields an empty dictionary, so the list shows no folders.
            var folders = File.Exists(clsAPIbirthdatamethods.birthdatafoldersfile)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(clsAPIbirthdatamethods.birthdatafoldersfile))
                : new Dictionary<string, string>();
            lstFolders.ItemsSource = folders;
        }

        public Task<string> PopupClosedTask => closed.Task;
        public string Filename { get; private set; }
        public bool save { get; private set; }
        public KeyValuePair<string, string> selecteditem { get; private set; }

        private void lstFolders_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Deselection raises this with null, and the earlier choice is kept.
            if (e.SelectedItem != null)
                selecteditem = (KeyValuePair<string, string>)e.SelectedItem;
        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            // Until a row is picked, selecteditem is the default pair with a null Key, so this
            // means no folder was chosen.
            if (string.IsNullOrWhiteSpace(entFilename.Text) || selecteditem.Key == null)
            {
                await DisplayAlert(clsGen.appname, "Enter a file name and choose a folder", "Ok");
                return;
            }
            Filename = entFilename.Text.Trim();
            save = true;
            // The page is removed first, so code awaiting the task resumes after the popup has
            // closed.
            await PopupNavigation.Instance.RemovePageAsync(this);
            closed.TrySetResult(selecteditem.Value);
        }

        private async void btnCancel_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.RemovePageAsync(this);
            // A null result marks a cancel, and save stays false.
            closed.TrySetResult(null);
        }
    }

    /// <summary>
    /// Empty class carrying only the compile-time XAML option; it holds no members.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class PopupSaveFolderBase 
    {
    }
}
