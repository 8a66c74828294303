/*
 * Backs a question form. It loads the subjects and their questions once in the constructor,
 * narrows Questions to the chosen subject, copies a chosen question's text into ask.msg, and on
 * submit stamps the token and user id, keeps a draft and starts the payment. Change notifications
 * are raised only for Questions and ask; Amount, Discount and Subjects do not notify.
 */
using birthData.Gen_Classes;
using birthData_Lordenex.Interfaces;
using birthData_Lordenex.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace birthData.ViewModels
{
    /// <summary>A question to choose, under its subject.</summary>
    public class clsQuestion
    {
        public string topiceng { get; set; }
    }

    /// <summary>A subject and the questions that can be asked under it.</summary>
    public class clsQuestionCategory
    {
        public string subjecteng { get; set; }
        public List<clsQuestion> topics { get; set; } = new List<clsQuestion>();
    }

    /// <summary>
    /// What AskQuestions binds to: the question being asked, its price, and the subjects and questions to
    /// choose from (askQuestion/getCategories). Submit keeps a draft in Preferences "savedAskQuestion" and pays
    /// through IPayment.
    /// </summary>
    public class askQuestionVM : INotifyPropertyChanged
    {
        clsQuestionCategory quesCat;
        clsQuestion question;
        List<clsQuestion> questions = new List<clsQuestion>();

        public askQuestionVM()
        {
            // PostApijson returns the reply as a string, so creating the view model waits for this
            // call.
            string reply = clsApi.PostApijson("askQuestion/getCategories", "{}", "https://api.astroservice.example/");
            // On an error status or a reply that is not an array, Subjects stays the empty list.
            if (clsApi.chkErrstatus(reply)[0] == "1" && reply.StartsWith("["))
                Subjects = JsonConvert.DeserializeObject<List<clsQuestionCategory>>(reply);
            btnSubmit = new Command(submit);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public clsAskQuestion ask { get; set; } = new clsAskQuestion();
        public double Amount { get; set; }
        public double Discount { get; set; }
        public List<clsQuestionCategory> Subjects { get; } = new List<clsQuestionCategory>();

        public List<clsQuestion> Questions
        {
            get => questions;
            private set { questions = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Questions))); }
        }

        public clsQuestionCategory selectedQuesCat
        {
            get => quesCat;
            // A null subject gives an empty question list rather than null.
            set { quesCat = value; Questions = value?.topics ?? new List<clsQuestion>(); }
        }

        /// <summary>Choosing a question makes it the message.</summary>
        public clsQuestion selectedQuestion
        {
            get => question;
            set
            {
                question = value;
                // Clearing the selection leaves the message as it was.
                if (value != null)
                {
                    ask.msg = value.topiceng;
                    // The change is raised for ask as a whole, so bindings that go through ask
                    // read msg again.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ask)));
                }
            }
        }

        public ICommand btnSubmit { get; }

        async void submit()
        {
            // A message of only spaces counts as empty and stops the submit.
            if (string.IsNullOrWhiteSpace(ask.msg))
            {
                await Application.Current.MainPage.DisplayAlert(clsGen.appname, "Write your Question", "Ok");
                return;
            }
            // The draft is saved after the token and user id are set, so it includes them.
            ask.token = clsGen.Token;
            ask.uid = clsGen.userid;
            Preferences.Set("savedAskQuestion", JsonConvert.SerializeObject(ask));
            // The amount charged is ask.PaidAmount, not Amount or Discount.
            DependencyService.Get<IPayment>().payemntviaRazorPay(ask, new clsPayment { Amount = ask.PaidAmount });
        }
    }
}
