/*
 * Asks the user to confirm deletion of a list of birthdata records and reports the answer through
 * PopupClosedTask. Confirm posts the list as JSON to a confirm endpoint, and cancel posts the same
 * list to a restore endpoint. Each button completes the task, then closes the popup.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData_Lordenex.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class deleteConfirmation : PopupPage
    {
        /// <summary>
        /// Completed exactly once by whichever button is pressed first; later taps are ignored.
        /// </summary>
        TaskCompletionSource<bool> taskCompletionSource;
        /// <summary>
        /// Callers await this for the outcome: true only when the confirm call's status starts with
        /// "1", and false otherwise or on cancel.
        /// </summary>
        public Task<bool> PopupClosedTask { get { return taskCompletionSource.Task; } }
        public List<birthData.Models.birthdata> deletedBD = new List<birthData.Models.birthdata>();
        public deleteConfirmation(List<birthData.Models.birthdata> bd)
        {
            taskCompletionSource = new TaskCompletionSource<bool>();
            InitializeComponent();
            // Both buttons serialize this list, so it must stay the one the popup was opened with;
            // for three records the label reads "Received Delete Request of 3 birthdata".
            deletedBD = bd;
            lblMessage.Text = "Received Delete Request of " + bd.Count.ToString() + " birthdata";
            lstFiles.ItemsSource = bd;
        }

        private void btnConfirm_Clicked(object sender, EventArgs e)
        {
            // The answer is given once: a tap while the popup is closing is ignored.
            if (taskCompletionSource.Task.IsCompleted)
                return;
            // When the first status element is "1", every open popup is closed; otherwise only
            // this one is.
            if(birthData.clsApi.chkErrstatus(birthData.clsApi.webResponsePost(Newtonsoft.Json.JsonConvert.SerializeObject(deletedBD), "https://api.service.example/bd/confirmDelete"))[0] =="1")
            {
                taskCompletionSource.SetResult(true);
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);
            }
            else
            {
                taskCompletionSource.SetResult(false);
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
        }

        private void btnCancel_Clicked(object sender, EventArgs e)
        {
            if (taskCompletionSource.Task.IsCompleted)
                return;
            // The restore call's status is not examined, so cancel always yields false.
            birthData.clsApi.chkErrstatus(birthData.clsApi.webResponsePost(Newtonsoft.Json.JsonConvert.SerializeObject(deletedBD), "https://api.service.example/bd/restoreBD"));
            taskCompletionSource.SetResult(false);
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }
    }
}
