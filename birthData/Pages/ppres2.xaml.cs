/*
 * Fills a grid with the JSON array saved under the app property "ppResult" when the page first
 * appears, placing each element's Pad, NakshatraLord, SubLord and SubSubLord values as labels in
 * that element's row.
 */
using Newtonsoft.Json.Linq;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ppres2 : ContentPage
    {
        /// <summary>
        /// Set after the first full build, so later Appearing events return early instead of adding
        /// duplicate labels.
        /// </summary>
        bool appearing=false;
        public ppres2()
        {
            InitializeComponent();
        }

        private void ContentPage_Appearing(object sender, EventArgs e)
        {
            if (appearing)
                return;
            // The Properties indexer throws if "ppResult" has not been stored.
            string result = Application.Current.Properties["ppResult"].ToString();

            JArray jarray = null;

            jarray = JArray.Parse(result);


            for (int i = 0; i < jarray.Count; i++)
            {
                dynamic jobj = JObject.Parse(jarray[i].ToString());
                if (jobj == null)
                    return;
                // Element i goes to row i+1 and columns 1 to 4, so the first element fills row 1
                // and row 0 and column 0 are not touched.
                setLabel((string)jobj.SelectToken("Pad"), i+1 , 1);
                setLabel((string)jobj.SelectToken("NakshatraLord"), i+1, 2);
                setLabel((string)jobj.SelectToken("SubLord"), i+1, 3);
                setLabel((string)jobj.SelectToken("SubSubLord"), i+1, 4);

            }

            // Only reached after the loop finishes, so an early return or a parse exception leaves
            // the page to rebuild on its next appearance.
            appearing = true;
        }
        private void setLabel(string str, int row, int col)
        {
            Label lbl = new Label();
            lbl.Text = str;
            Grid.SetRow(lbl, row);
            Grid.SetColumn(lbl, col);
            grid.Children.Add(lbl);
        }
    }
}
