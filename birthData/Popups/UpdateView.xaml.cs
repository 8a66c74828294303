/*
 * A popup lists pending record changes and lets the user confirm or cancel them. Confirming picks
 * some rows, posts them as JSON, and saves the response text to "Allbd.txt" in the user data
 * folder. Both buttons complete PopupClosedTask, with "Done" or "Cancel", and then close every
 * open popup. Each displaychanges row turns its numeric status into the enabled state and the
 * action label the view binds to.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace birthData.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateView : Rg.Plugins.Popup.Pages.PopupPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Created in the constructor and completed once by whichever button is clicked, so code
        /// awaiting PopupClosedTask learns how the popup closed.
        /// </summary>
        private TaskCompletionSource<string> taskCompletionSource;
        public Task<string> PopupClosedTask => taskCompletionSource.Task;
        private List<displaychanges> _changes;
        /// <summary>
        /// Passing null to OnPropertyChanged marks every property as changed, so all bindings on
        /// this page refresh.
        /// </summary>
        public List<displaychanges> changes { get { return _changes; } set { _changes = value; OnPropertyChanged(null); } }
    
        public UpdateView(List<displaychanges> lstchnages)
        {
            InitializeComponent();
            taskCompletionSource = new TaskCompletionSource<string>();
            changes = lstchnages;
            BindingContext = this;

        }
       
        async void btnConfirmClick(object sender, System.EventArgs e)
        {
            // Rows with status 2 are sent only when update is true. Rows with status 1 are sent
            // only when update is false, and status 0 rows are never sent. Example: statuses 0, 1,
            // 2 with update true, false, true send the second and third rows.
            var requests = changes.Where(x => x.status.Equals(2) && x.update == true).ToList();
            requests.AddRange(changes.Where(x => x.status.Equals(1) && x.update == false).ToList());
            if (requests.Count > 0)
            {
                var requestJson = Newtonsoft.Json.JsonConvert.SerializeObject(requests);
                var webresponse = clsApi.webResponsePost(requestJson, "https://api.birthrecords.example/bd/DelMultiple");
                    
                var updatedRecords= Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models.birthdata>>(webresponse);

                // The file is replaced by the raw response text plus a newline.
                var filepath = System.IO.Path.Combine(Gen_Classes.clsAPIbirthdatamethods.userdataFolder, "Allbd.txt");
                if (File.Exists(filepath))
                {
                    File.Delete(filepath);
                }
                using (var writer = File.CreateText(filepath))
                {
                    await writer.WriteLineAsync(webresponse);
                }
            }

            // Completed before the popups close, so the awaiting caller gets its result even while
            // the closing animation runs.
            taskCompletionSource.SetResult("Done");
            PopupNavigation.Instance.PopAllAsync(true);
        }
        
        async void Button_Clicked(object sender, System.EventArgs e)
        {
            taskCompletionSource.SetResult("Cancel");
            PopupNavigation.Instance.PopAllAsync(true);
        }

    }

    public class displaychanges
    {
        public DateTime lastUpdatedt { get; set; }
        public string Name { get; set; }
        public string DateofBirth { get; set; }
        public string Place { get; set; }
        public string appName { get; set; }
        public string fileId { get; set; }
        public string Id { get; set; }
        public string Userid { get; set; }
        public bool update { get; set; }
        public int status { get; set; }
        public string filePath { get; set; }
        /// <summary>
        /// Json.NET serializes public fields by default, so this token, read when each row is
        /// created, goes into the request body.
        /// </summary>
        public string Token = Gen_Classes.clsGen.Token;

        public bool Enabled
        {
            get
            {
                // Only status 0 rows are disabled.
                if (status == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        public string Action
        {
            get
            {
                string _action;
                // Any status other than 0 or 1 is labelled as a delete request.
                if (status == 0)
                    _action = "New Added";
                else if (status == 1)
                    _action = "Edit Request";
                else
                    _action = "Delete Request";

                return _action;
            }
        }
    }
}
