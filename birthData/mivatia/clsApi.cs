/*
 * Sends JSON bodies to two remote HTTP services and returns the raw response text. The serialize
 * methods copy credentials from clsSetting into the payload, serialize it with Json.NET and pass
 * it to webResponsePost with a base URL plus route. webResponsePost, PostApijson and
 * webResponseGet turn web failures into strings instead of throwing, and chkErrstatus checks such
 * a response for a JSON Message. post2 is the asynchronous path and deserializes the reply
 * straight into birthdata records.
 */
namespace mivatia
{
    using birthData.Models;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;

    internal class clsApi
    {
        /// <summary>
        /// The methods shown do not read these key and credential fields; the serialize methods
        /// take their values from clsSetting instead.
        /// </summary>
        public static string MyAPIKey = "YOUR_API_KEY";
        public const string rootUrl_KPS = "https://astro-service.example/";
        private const string rootUrl = "https://api-service.example/";
        public static string clientid_bd = "YOUR_CLIENT_ID";
        public static string secretkey_bd = "YOUR_SECRET_KEY";

        /// <summary>
        /// Only the first record receives the user id and credentials, so the list must hold at
        /// least one item or the indexer throws; the whole list is then posted as a JSON array to
        /// rootUrl plus route.
        /// </summary>
        public static string serializeData_bd(string route, List<birthdata> bd)
        {
            bd[0].Userid = clsSetting.userid;
            bd[0].apisecretkey = clsSetting.secretkey_bd;
            bd[0].clientid = clsSetting.clientid_bd;
            string url = rootUrl + route;
            return webResponsePost(JsonConvert.SerializeObject(bd), url);
        }

        /// <summary>
        /// The key is set on the object before serializing so it travels inside the JSON body,
        /// which is posted to the other service root.
        /// </summary>
        public static string serializeData(string route, bdshort tc)
        {
            tc.MyAPIKey = clsSetting.MyAPIKey;
            string url = rootUrl_KPS + route;
            return webResponsePost(JsonConvert.SerializeObject(tc), url);
        }

        public static async Task<List<birthdata>> post2(string data, string url)
        {
            HttpClient client = new HttpClient();
            // With a base address set, a relative url resolves against rootUrl, while an absolute
            // url replaces it.
            client.BaseAddress = new Uri(rootUrl);
            StringContent httpContent = new StringContent(data, Encoding.UTF8, "application/json");
            return JsonConvert.DeserializeObject<List<birthdata>>(await (await client.PostAsync(url, httpContent)).Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Sends the same POST as webResponsePost, but the host can be chosen per call. Failures
        /// yield an empty string, except a protocol error whose body is valid JSON, which is
        /// returned re-serialized; exceptions other than WebException propagate.
        /// </summary>
        public static string PostApijson(string url, string postData, string rooturl = "https://api-service.example/")
        {
            string responseFromServer = "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(rooturl + url);
                request.Method = "POST";
                request.ContentType = "application/Json";
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                request.ContentLength = byteArray.Length;
                request.GetRequestStream().Write(byteArray, 0, byteArray.Length);
                Stream dataStream = request.GetResponse().GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                responseFromServer = reader.ReadToEnd();
                dataStream.Dispose();
                reader.Dispose();
                return responseFromServer;
            }
            catch (WebException webex)
            {
                if (webex.Status == WebExceptionStatus.ProtocolError)
                {
                    using (StreamReader sr = new StreamReader(webex.Response.GetResponseStream()))
                    {
                        try
                        {
                            object objToken = JsonConvert.DeserializeObject(sr.ReadToEnd());
                            responseFromServer = objToken.ToString();
                        }
                        catch (JsonReaderException)
                        {
                        }
                    }
                }
                else if (webex.Status == WebExceptionStatus.Timeout)
                {
                    responseFromServer = "";
                }
            }
            return responseFromServer;
        }

        /// <summary>
        /// Returns a status pair that stays {"1", ""} for an empty or non-object response and
        /// becomes {"0", Message} when the text starts with '{'. For example, {"Message":"Not
        /// found"} gives {"0","Not found"}, and a missing Message key gives {"0", null}; a '{' text
        /// that is not valid JSON makes JObject.Parse throw.
        /// </summary>
        public static string[] chkErrstatus(string res)
        {
            string[] myerr = new string[] { "1", "" };
            if (res != "")
            {
                if (res.Substring(0, 1) == "{")
                {
                    JObject p = JObject.Parse(res);
                    myerr[0] = "0";
                    myerr[1] = (string)p.SelectToken("Message");
                }
            }
            return myerr;
        }

        /// <summary>
        /// Errors come back as text rather than exceptions. A protocol error returns the error
        /// body's JSON as a string, or "Server Error" if it cannot be read or parsed; a timeout
        /// gives "Time Out", a failed connection "Connection Failed", and any other web failure an
        /// empty string.
        /// </summary>
        public static string webResponsePost(string postData, string url)
        {
            string responseFromServer = "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/Json";
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                request.ContentLength = byteArray.Length;
                request.GetRequestStream().Write(byteArray, 0, byteArray.Length);
                Stream dataStream = request.GetResponse().GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                responseFromServer = reader.ReadToEnd();
                dataStream.Dispose();
                reader.Dispose();
                return responseFromServer;
            }
            catch (WebException webex)
            {
                if (webex.Status == WebExceptionStatus.ProtocolError)
                {
                    try
                    {
                        StreamReader sr = new StreamReader(webex.Response.GetResponseStream());
                        responseFromServer = JsonConvert.DeserializeObject(sr.ReadToEnd()).ToString();
                    }
                    catch (Exception)
                    {
                        responseFromServer = "Server Error";
                    }
                }
                else if (webex.Status == WebExceptionStatus.Timeout)
                {
                    responseFromServer = "Time Out";
                }
                else if (webex.Status == WebExceptionStatus.ConnectFailure)
                {
                    responseFromServer = "Connection Failed";
                }
                return responseFromServer;
            }
        }

        /// <summary>
        /// Sends a plain GET and returns the body text. A timeout returns "Time Out" and other web
        /// failures return an empty string, but on a protocol error the body is still parsed, so a
        /// JSON parse failure propagates.
        /// </summary>
        public static string webResponseGet(string url)
        {
            string responseFromServer = "";
            try
            {
                WebResponse response = WebRequest.Create(url).GetResponse();
                Stream dataStream = response.GetResponseStream();
                return new StreamReader(dataStream).ReadToEnd();
            }
            catch (WebException webex)
            {
                if (webex.Status == WebExceptionStatus.ProtocolError)
                {
                    object objToken = JsonConvert.DeserializeObject(new StreamReader(webex.Response.GetResponseStream()).ReadToEnd());
                }
                else if (webex.Status == WebExceptionStatus.Timeout)
                {
                    return "Time Out";
                }
            }
            return responseFromServer;
        }
    }
}
