/*
 * Loads the current user's birth records when the page is built and shows them in a horizontal
 * collection view. The constructor calls data, which posts a JSON body of user id and client
 * credentials from clsSetting to the API and binds the reply only if it is a JSON array.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using birthData.Models;
using Newtonsoft.Json;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class bdList : ContentPage
    {
        public bdList ()
		{
			InitializeComponent ();
            // This must follow InitializeComponent, because data sets
            // collectionViewListHorizontal, which exists only once the XAML is loaded.
            data();
		}

          private string getData_api(string userid)
        {
            bdUserDetails bd = new bdUserDetails();
            bd.Userid= clsSetting.userid;
            bd.apisecretkey = clsSetting.secretkey_bd;
            bd.clientid = clsSetting.clientid_bd;
            string rurl = "https://api.birthrecords.example/" + clsSetting.getAll_bd;
            return clsApi.webResponsePost(JsonConvert.SerializeObject(bd), rurl);
        }

        private void data()
        {
            List<birthdata> bdp = new List<birthdata>();
            string jsonbd = getData_api(clsSetting.userid);
            // If the first element returned by chkErrstatus is "0", the method returns and nothing
            // is bound.
            if(clsApi.chkErrstatus(jsonbd)[0]== "0")
            {
                return;
            }
            // A reply that does not start with "[" leaves ItemsSource unset, so the list stays
            // empty.
            if (jsonbd.StartsWith("["))
            {
                bdp = JsonConvert.DeserializeObject<List<birthdata>>(jsonbd);
                collectionViewListHorizontal.ItemsSource = bdp;
            }


        }

        private void collectionViewListHorizontal_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.CurrentSelection.ToString();
        }
    }
}
