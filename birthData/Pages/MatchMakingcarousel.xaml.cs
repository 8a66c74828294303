using System.Collections.Generic;
using birthData.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>
    /// The match of the pair in Properties["bdMM"]: both charts and planet tables (Matchmakingres1), then their
    /// compatibility (matchCompatible). The charts are fetched once, into Properties["MatchMakinResult"].
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatchMakingcarousel : CarouselPage
    {
        public MatchMakingcarousel(List<birthdata> birthdataVals, birthdata bd1)
        {
            Application.Current.Properties["MatchMakinResult"] = clsApi.PostApijson("match/getMatchMaking", Application.Current.Properties["bdMM"].ToString(), "https://api.example/");
            InitializeComponent();
        }
    }
}
