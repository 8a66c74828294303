using System.Collections.Generic;
using System.Threading.Tasks;
using birthData.Gen_Classes;
using Newtonsoft.Json;

namespace birthData
{
    /// <summary>The panchang data of the current birth record, as the Panchang page shows it.</summary>
    public static class Common
    {
        public static Task<string> GetPanchangDataUrl() => Task.FromResult(clsApi.rootUrl_KPS + clsSetting.panchang);

        /// <summary>The panchang reply for the current birth data: label name to text.</summary>
        public static Task<Dictionary<string, string>> GetData(string url) => Task.Run(() =>
            JsonConvert.DeserializeObject<Dictionary<string, string>>(
                clsApi.webResponsePost(JsonConvert.SerializeObject(clsGen.getCurrnetbirthdata()), url)));
    }
}
