/*
 * Keeps clsGen.NetConnected in step with the platform network state: the constructor checks once
 * and subscribes to ConnectivityChanged, and each check without internet access clears the flag
 * and shows a toast.
 */
using birthData.Gen_Classes;
using birthData.Interfaces;
using birthData.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace birthData
{
    public  class clsConnectivity
    {
        public clsConnectivity()
        {
            chkInternet();
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            chkInternet();

        }

        private void chkInternet()
        {
            // Anything other than NetworkAccess.Internet, including ConstrainedInternet, counts as
            // offline.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                clsGen.NetConnected = false;
                displayAlert();
            }
            else
            {
                clsGen.NetConnected = true;
            }
        }
        public void displayAlert()
        {
            DependencyService.Get<IToastMessage>().Show("No Internet Connection");

        }

    }
}
