/*
 * Shows birth data records grouped into folders, keeps a local JSON records file and a folders
 * file in step with a web API, and hands the tapped record back to the previous page. On
 * appearing, a missing records file triggers the first-run load; otherwise syncNow posts records
 * changed since the last sync, merges the server's reply into lstbd by status code, and rewrites
 * both files and the stored login. Selecting a folder fills catbd through ReadFile, and the file
 * list shows catbd. lstbd, lstfoldernames and selecteditem are shared by the handlers and by
 * syncNow, which runs on a worker thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using birthData.Models;
using System.ComponentModel;
using System.Collections.ObjectModel;
using birthData.Gen_Classes;
using birthData_Lordenex.Popups;
using Rg.Plugins.Popup.Services;
using System.IO;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class openBirthdata : ContentPage, INotifyPropertyChanged
    {
        private string birthdatafolder = clsAPIbirthdatamethods.birthdatafile;
        /// <summary>
        /// In-memory copy of every record in the records file, including ones marked status 2 that
        /// ReadFile hides; syncNow and the delete handler change it and write it back.
        /// </summary>
        List<birthdata> lstbd = new List<birthdata>();
        /// <summary>
        /// Records of the selected folder for the file list; ReadFile clears and refills this same
        /// collection rather than replacing it.
        /// </summary>
        public ObservableCollection<birthdata> catbd { get { return _lstbd; } set { _lstbd = value; OnPropertyChanged(nameof(catbd)); } }
        ObservableCollection<birthdata> _lstbd = new ObservableCollection<birthdata>();
        /// <summary>
        /// Decides which Application property key a tapped record is stored under: empty, "Male" or
        /// "Female", taken from the constructor argument.
        /// </summary>
        string savingtype = "";
        public List<birthdata> mainbdlst { get; set; }
        /// <summary>
        /// Folder last chosen in stkfolder; the default pair has a null Key, meaning none has been
        /// chosen yet, which syncNow checks before refreshing the list.
        /// </summary>
        KeyValuePair<string, string> selecteditem;
        /// <summary>
        /// Maps folder id to folder name, loaded from the folders file or from the sync reply; the
        /// setter raises a change so the folder list rebinds.
        /// </summary>
        public Dictionary<string, string> lstfoldernames {
            get { return _lstfoldernames; }
            set { _lstfoldernames = value; OnPropertyChanged(nameof(lstfoldernames)); }
        }
        Dictionary<string, string> _lstfoldernames = new Dictionary<string, string>();
        public openBirthdata(string gender = "")
        {
            InitializeComponent();
            try
            {
                savingtype = gender;
                // The page is its own binding source, so catbd and lstfoldernames bind directly.
                BindingContext = this;
            }
            catch (Exception) { }
        }

        protected override async void OnAppearing()
        {
            try
            {
                clsUserDetails userpref = clsGen.getLoginCredential();
                await startindicator();
                await Task.Run(async () =>
                {
                    // With no local file this is treated as a first run and the data is loaded.
                    // Otherwise the local data is synced, and its merge written, before both files are
                    // read back.
                    if (!File.Exists(clsAPIbirthdatamethods.birthdatafile))
                    {
                        clsAPIbirthdatamethods.loadDataInFirstRun(userpref);
                    }
                    else
                    {
                        await syncNow(userpref);
                    }
                    lstfoldernames = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(clsAPIbirthdatamethods.birthdatafoldersfile));
                    lstbd = JsonConvert.DeserializeObject<List<birthdata>>(File.ReadAllText(clsAPIbirthdatamethods.birthdatafile));
                });
            }
            catch (Exception) { }
            finally
            {
                // Runs even if loading failed. Folders are ordered by the first letter of the
                // name, descending, so with "Alpha" and "Beta" the "Beta" folder comes first and
                // is selected, which fires stkfolder_ItemSelected and fills the file list.
                lstfoldernames = lstfoldernames.OrderByDescending(x => x.Value.Substring(0, 1)).ToDictionary(x => x.Key, x => x.Value);
                if (lstfoldernames.Count > 0)
                {
                    stkfolder.SelectedItem = lstfoldernames.FirstOrDefault();
                }
                stopindicator();
            }
        }

        /// <summary>
        /// Does nothing when offline or when the records file is empty. It posts a JSON array of
        /// two JSON strings, the changed records and the user details, and expects back a string
        /// array whose second element is a dictionary holding the folders under "Groups" and all
        /// records under "AllBirthdata". The files and the stored login are only rewritten when the
        /// reply's status check gives "1".
        /// </summary>
        private async Task syncNow(clsUserDetails userpref)
        {
            if (!clsGen.NetConnected)
            {
                return;
            }
            string fromfile = File.ReadAllText(clsAPIbirthdatamethods.birthdatafile);
            if (!string.IsNullOrEmpty(fromfile))
            {
                DateTime lastsyncedDate = userpref.lastSyncedDate;

                lstbd = JsonConvert.DeserializeObject<List<birthdata>>(File.ReadAllText(clsAPIbirthdatamethods.birthdatafile));
                // A record counts as unsynced when it was updated at or after the last sync time;
                // each one is stamped with the user's token and id before sending.
                List<birthdata> unsyncedData = lstbd.Where(x => x.lastUpdatedt >= lastsyncedDate).ToList();
                unsyncedData.ForEach(x => { x.Token = userpref.Token; x.Userid = userpref.Userid; });
                userpref.lastSyncedDate = lastsyncedDate;

                var responce = clsApi.webResponsePost(JsonConvert.SerializeObject(new string[] { JsonConvert.SerializeObject(unsyncedData), JsonConvert.SerializeObject(userpref) }), "https://api.birthsync.example/bd/synclocalData");
                if ((clsApi.chkErrstatus(responce)[0]) == "1")
                {
                    var result = JsonConvert.DeserializeObject<string[]>(responce);
                    var Resdata = JsonConvert.DeserializeObject<Dictionary<string, string>>(result[1]);
                    lstfoldernames = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resdata["Groups"]);
                    var updatedbd = JsonConvert.DeserializeObject<List<birthdata>>(Resdata["AllBirthdata"]);
                    if (updatedbd.Count > 0)
                    {
                        // Server records with status 2 that still exist locally are shown in one
                        // popup, and the user's single answer decides whether all of them are
                        // removed; their update time is set back to the last sync time.
                        var editable = updatedbd.Where(x => x.status == 2 && lstbd.Any(y => y.birthdataId == x.birthdataId)).ToList();
                        editable.ForEach(x => { x.lastUpdatedt = userpref.lastSyncedDate; });
                        bool confirmationResult = false;
                        if (editable.Count > 0)
                        {
                            deleteConfirmation confirmation = new deleteConfirmation(editable);
                            await PopupNavigation.Instance.PushAsync(confirmation, true);
                            // Waits until the popup closes, because the merge below needs its
                            // answer.
                            confirmationResult = await confirmation.PopupClosedTask;
                        }

                        try
                        {
                            // Merges by status: 1 replaces the local record in place, keeping its
                            // position, or appends it if absent; 2 removes it only if confirmed; 3
                            // removes it if present; 5 and 0 add it only when no record with that
                            // id exists; other status values change nothing.
                            updatedbd.ToList().ForEach(x =>
                            {
                                birthdata fromapp = lstbd.FirstOrDefault(y => y.birthdataId == x.birthdataId);
                                if (x.status == 1)
                                {
                                    int index = lstbd.IndexOf(fromapp);
                                    if (index >= 0)
                                    {
                                        lstbd.RemoveAt(index);
                                        lstbd.Insert(index, x);
                                    }
                                    else
                                    {
                                        lstbd.Add(x);
                                    }
                                }
                                else if (x.status == 2)
                                {
                                    if (confirmationResult)
                                    {
                                        lstbd.Remove(fromapp);
                                    }
                                }
                                else if (x.status == 3)
                                {
                                    if (lstbd.Any(y => y.birthdataId == x.birthdataId))
                                        lstbd.Remove(fromapp);
                                }
                                else if (x.status == 5)
                                {
                                    if (!lstbd.Any(y => y.birthdataId == x.birthdataId))
                                        lstbd.Add(x);
                                }
                                else if (x.status == 0 && !lstbd.Any(y => y.birthdataId == x.birthdataId))
                                {
                                    lstbd.Add(x);
                                }
                            });
                            // The new sync time is recorded only after the merge finishes; it is
                            // persisted below with the rest of the login credential.
                            userpref.lastSyncedDate = DateTime.Now;
                            if (selecteditem.Key != null)
                            {
                                // The sync runs off the main thread; the bound list is refilled on it.
                                Device.BeginInvokeOnMainThread(() => ReadFile(selecteditem.Key));
                            }
                        }
                        catch (Exception) { }
                    }
                    // Also runs when the server sent no records, so the folder list from the reply
                    // is still written.
                    fromfile = JsonConvert.SerializeObject(lstbd);
                    File.WriteAllText(clsAPIbirthdatamethods.birthdatafile, fromfile);
                    File.WriteAllText(clsAPIbirthdatamethods.birthdatafoldersfile, JsonConvert.SerializeObject(lstfoldernames));
                    Preferences.Set("LoginCredential", JsonConvert.SerializeObject(userpref));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyname = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyname));
        }

        private void stkfolder_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var lst = (ListView)sender;
                // The selected item is a folder pair from lstfoldernames; its key is kept so later
                // syncs and deletes can refresh the same folder.
                selecteditem = (KeyValuePair<string, string>)lst.SelectedItem;
                ReadFile(selecteditem.Key);
            }
            catch (Exception) { }
        }

        private void lstFiles_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var lst = (ListView)sender;
            // The tapped record is passed on as JSON.
            var tmp = JsonConvert.SerializeObject(lst.SelectedItem);
            try
            {
                // Only the key matching savingtype is set; a value other than empty, "Male" or
                // "Female" stores under none of these keys.
                if (string.IsNullOrEmpty(savingtype))
                {
                    Application.Current.Properties["SelectedBirthData"] = tmp;
                }
                else if (savingtype == "Male")
                {
                    Application.Current.Properties["SelectedBirthDataMale"] = tmp;
                }
                else if (savingtype == "Female")
                {
                    Application.Current.Properties["SelectedBirthDataFemale"] = tmp;
                }
                List<birthdata> lstsavedbd = new List<birthdata>();
                if (Preferences.ContainsKey("Recentopen"))
                {
                    lstsavedbd = JsonConvert.DeserializeObject<List<birthdata>>(Preferences.Get("Recentopen", ""));
                }
                birthdata openBd = JsonConvert.DeserializeObject<birthdata>(tmp);
                Application.Current.Properties["bd"] = JsonConvert.SerializeObject(openBd);

                // The recent list is kept newest first with no repeated id. When it already holds
                // six entries the sixth is dropped before the new one is inserted, so it never
                // grows past six: six entries become five, then six again.
                if (lstsavedbd.Any(x => x.birthdataId == openBd.birthdataId))
                {
                    lstsavedbd.Remove(lstsavedbd.FirstOrDefault(x => x.birthdataId == openBd.birthdataId));
                }
                if (lstsavedbd.Count > 5)
                {
                    lstsavedbd.RemoveAt(5);
                }
                lstsavedbd.Insert(0, openBd);
                Preferences.Set("Recentopen", JsonConvert.SerializeObject(lstsavedbd));
            }
            catch (Exception) { }
            // Returns to the previous page even if storing the selection failed.
            this.Navigation.PopAsync();
        }

        private async void syncNow_Tapped(object sender, EventArgs e)
        {
            if (await DisplayAlert("Sync Now", "This will Replace Cloud Birthdata with Your Mobile Birthdata.", "Sync Now" , "No"))
            {
                try
                {
                    clsUserDetails userpref = clsGen.getLoginCredential();
                    startindicator();
                    await Task.Run(async () =>
                    {
                        await syncNow(userpref);
                    });
                }
                catch { }
                finally
                {
                    stopindicator();

                    // Here folders are sorted ascending, and the folder selected before the sync
                    // is selected again; if it no longer exists, the default pair is selected
                    // instead.
                    lstfoldernames = lstfoldernames.OrderBy(x => x.Value.Substring(0, 1)).ToDictionary(x => x.Key, x => x.Value);
                    if (lstfoldernames.Count > 0)
                    {
                        stkfolder.SelectedItem = lstfoldernames.FirstOrDefault(x => x.Key == selecteditem.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Shows and spins the activity indicator; it completes synchronously even though it
        /// returns a Task.
        /// </summary>
        async Task startindicator() { activity.IsRunning = activity.IsEnabled = activity.IsVisible = true; }
        void stopindicator() { activity.IsEnabled = activity.IsVisible = false; activity.IsRunning = false; }

        private async void btnDeleteBirthdata_Clicked(object sender, EventArgs e)
        {
            if (await DisplayAlert(clsGen.appname, "Are You Sure? You want to Delete this Birthdata.", "Delete", "Cancel"))
            {
                var getdate = DateTime.Now;
                birthdata delfile = (birthdata)((ImageButton)sender).CommandParameter;
                var userpref = clsGen.getLoginCredential();
                int prestatus = delfile.status;
                // The record is marked status 2 first, so if the device is offline it stays
                // marked, is saved with that status, is hidden by ReadFile and is sent at the next
                // sync, since its update time is after the last sync.
                delfile.status = 2;
                // The update time is cut to whole seconds, dropping milliseconds.
                delfile.lastUpdatedt = new DateTime(getdate.Year, getdate.Month, getdate.Day, getdate.Hour, getdate.Minute, getdate.Second);
                // Without a stored login nothing is saved or refreshed.
                if (userpref != null)
                {
                    delfile.Token = userpref.Token; delfile.Userid = userpref.Userid;
                    if (clsGen.NetConnected)
                    {
                        var responce = clsApi.webResponsePost(JsonConvert.SerializeObject(delfile), "https://api.birthsync.example/bd/editStatus");
                        // On server success the record leaves the list; on failure its earlier
                        // status is restored so it shows again.
                        if ((clsApi.chkErrstatus(responce)[0]) == "1")
                        {
                            lstbd.Remove(delfile);
                        }
                        else
                        {
                            delfile.status = prestatus;
                        }
                    }
                    File.WriteAllText(clsAPIbirthdatamethods.birthdatafile, JsonConvert.SerializeObject(lstbd));
                    ReadFile(delfile.catid);
                }
                stopindicator();
            }
        }

        private void ReadFile(string key)
        {
            try
            {
                catbd.Clear();
                // Lists records of the folder held in selecteditem that are not marked status 2,
                // iterating over a copy of lstbd.
                foreach (var item in lstbd.ToList().Where(x => x.catid == selecteditem.Key && x.status != 2).ToList())
                {
                    catbd.Add(item);
                }
                lstFiles.ItemsSource = catbd;
            }
            catch (Exception) { }
        }
    }
}
