using System.IO;
using birthData.Droid;
using birthData.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(AppFiles))]
namespace birthData.Droid
{
    /// <summary>Reads the text of a file of the app's Assets folder.</summary>
    class AppFiles : IAppFiles
    {
        public string readassets(string path)
        {
            using (var reader = new StreamReader(Android.App.Application.Context.Assets.Open(path)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
