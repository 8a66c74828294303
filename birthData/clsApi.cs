/*
 * Static HTTP helpers for two services, the birth-data and login service at rootUrl_bd and the
 * chart and atlas service at rootUrl_KPS. Most calls block until the reply arrives and hand back
 * its text instead of throwing: a failure becomes an empty string or text starting with
 * "Exception". chkErrstatus turns such a reply into a status flag and a message. serializeData_bd
 * and serializeData copy ids and keys from clsSetting onto the payload before posting it through
 * webResponsePost, which the login, session and authentication calls also use.
 */
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Supremes;
using Supremes.Nodes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static System.Net.Mime.MediaTypeNames;
using Application = Xamarin.Forms.Application;

namespace birthData
{
    public class clsApi
    {
        public const string rootUrl_KPS = "https://astro.horoscope-service.example/";
        
        public const string rootUrl_bd = "https://api.horoscope-service.example/";
        public const string appkey = "YOUR_APP_KEY";
        public static string MyAPIKey = "YOUR_MY_API_KEY";
        public static string clientid_bd = "YOUR_CLIENT_ID";
        public static string apiKey = "YOUR_API_KEY";
        public static string secretKey = "YOUR_SECRET_KEY";
        public static string secretkey_bd = "YOUR_SECRET_KEY_BD";

        /// <summary>
        /// Appended to rootUrl_bd by the start-up login check; the query string travels as part of
        /// the route.
        /// </summary>
        public const string loginCheck = "loginregister/login?makelogEntry=true";
      
        /// <summary>
        /// Expects a non-empty list: only the first record receives the user id, secret key and
        /// client id, then the whole list is posted as one JSON array; an empty list throws before
        /// any request is sent.
        /// </summary>
        public static string serializeData_bd(string route, List<birthdata> bd)
        {
            bd[0].Userid = clsSetting.userid;
            bd[0].apisecretkey = clsSetting.secretkey_bd;
            bd[0].clientid = clsSetting.clientid_bd;

            return webResponsePost(JsonConvert.SerializeObject(bd), rootUrl_bd + route);
        }
        

        /// <summary>
        /// Writes the key into the caller's object, so tc keeps it after the call.
        /// </summary>
        public static string serializeData(string route, bdshort tc)
        {
            tc.MyAPIKey = clsSetting.MyAPIKey;
            return webResponsePost(JsonConvert.SerializeObject(tc), rootUrl_KPS + route);
        }

        /// <summary>
        /// Reads the version shown on the app's store page: it selects the div whose own text
        /// contains "Current Version" and walks to the first child of the first child of its first
        /// sibling. Any failure, including no match or a changed page layout, is caught and gives
        /// null.
        /// </summary>
        public static string GetAndroidStoreAppVersion()
        {
            string response = null;
            try
            {
                // Create new HttpClient instance
                using (var client = new System.Net.Http.HttpClient())
                {
                    var httpResponse = client.GetAsync("https://play.google.com/store/apps/details?id=" + Xamarin.Essentials.AppInfo.PackageName + "&hl=en_CA").Result;

                    //Extract html text we want to parse
                   var elements= Dcsoup.Parse(httpResponse.Content.ReadAsStringAsync().Result).Select("div:containsOwn(Current Version)");
                    response = elements.Text;


                    response = elements[0].SiblingElements.First.Children.First.Children.First.Text;
                }
            }
            catch (Exception ex)
            {
            }
            return response;

        }

        /// <summary>Posts a form (name=value pairs) to a route of the atlas service; the reply text as it comes.</summary>
        public static string PostApi(string route, string formData)
        {
            // Every exception gives "", so an empty reply and a failed request look the same to
            // the caller.
            try
            {
                using (var client = new HttpClient())
                {
                    var content = new StringContent(formData, Encoding.UTF8, "application/x-www-form-urlencoded");
                    return client.PostAsync(rootUrl_KPS + route, content).Result.Content.ReadAsStringAsync().Result;
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>The countries of the atlas.</summary>
        public static Task<List<string>> getCountryList() => Task.Run(() =>
            JsonConvert.DeserializeObject<List<string>>(PostApijson("atlas/getcountries", "{}", rootUrl_KPS)) ?? new List<string>());

        /// <summary>
        /// Reports a session change for the session id held in clsGen; the logout time is cut to
        /// whole seconds and the server's reply text is returned unchanged.
        /// </summary>
        public static string ChangeLoginSession(bool blnAppState,bool blnExitType)
        {
            clsUserDetails login = new clsUserDetails();
            DateTime dt = DateTime.Now;
            login.loginStatus = blnAppState;
            login.logoutdate = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
            login.sessionid = clsGen.sessionid;
            login.exitType = blnExitType;
            return webResponsePost(JsonConvert.SerializeObject(login), rootUrl_bd + "loginregister/changeSessionStatus");
        }

        /// <summary>
        /// Unlike the other helpers this one is asynchronous and catches nothing, so network and
        /// JSON errors reach the awaiting caller; url is relative to rootUrl_bd through
        /// BaseAddress.
        /// </summary>
        public static async Task<List<birthdata>> post2(string data, string url)
        {

            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri(clsApi.rootUrl_bd);
            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var result = await client.PostAsync(url, content);
            string resultContent = await result.Content.ReadAsStringAsync();
            List<birthdata> data1 = JsonConvert.DeserializeObject<List<birthdata>>(resultContent);
            return data1;
        }
        /// <summary>
        /// Same request as webResponsePost but with a selectable root, rootUrl_bd by default, and
        /// different failure values: every WebException other than an error status with a JSON body
        /// leaves resp as "".
        /// </summary>
        public static string PostApijson(string url, string postData, string rooturl= rootUrl_bd)
        {
            string resp = "";
            try
            {
                WebRequest requestObjPost = WebRequest.Create(rooturl + url);

                requestObjPost.Method = "POST";
                requestObjPost.ContentType = "application/Json";

                byte[] arr = Encoding.UTF8.GetBytes(postData);
                requestObjPost.ContentLength = arr.Length;

                requestObjPost.GetRequestStream().Write(arr, 0, arr.Length);

                var respon = requestObjPost.GetResponse();
                var streamdata = respon.GetResponseStream();
                StreamReader sr = new StreamReader(streamdata);
                resp = sr.ReadToEnd();
                
                streamdata.Dispose();
                sr.Dispose();
                return resp;
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    using (StreamReader rd = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        try
                        {
                            // The error body is parsed and printed back, so an object comes back
                            // reformatted and a JSON string comes back without its quotes.
                            resp = JsonConvert.DeserializeObject(rd.ReadToEnd()).ToString();
                        }
                        catch (JsonReaderException)
                        {
                        }
                    }
                }
                else
                {
                    if (ex.Status == WebExceptionStatus.Timeout)
                        resp = "";
                }
            }
            return resp;
        }

        /// <summary>
        /// Returns { flag, message }, where "0" marks an empty reply or an error and "1" usable
        /// text. Traces: "" gives { "0", "" }; {"Message":"Bad key"} gives { "0", "Bad key" }; an
        /// object without Message gives { "1", the whole reply }; any text containing "Exception"
        /// gives { "0", "Server Error" }; other text gives { "1", the text after
        /// removeSpecialCharacter }.
        /// </summary>
        public static string[] chkErrstatus(string res)
        {
            string[] errobj = new string[2] { "1", "" };
            if (res == "")
            {
                errobj[0] = "0";
                return errobj;
            }
            else if (res.Substring(0, 1) == "{" || res.Contains("Exception"))
            {
                if (!res.Contains("Exception"))
                {
                    var o = JObject.Parse(res);
                    string m1 = (string)o.SelectToken("Message");
                    if (m1 != null)
                        errobj[1] = m1;
                    else
                    {
                        errobj[1] = res;
                        return errobj;
                    }
                    errobj[0] = "0";
                }
                else
                {
                    errobj[1] = "Server Error";
                    errobj[0] = "0";
                }
            }
            else
            {
                errobj[1] = clsGen.removeSpecialCharacter(res);
            }
            return errobj;
        }
        /// <summary>
        /// Posts JSON and returns the body; failures become text. An error status returns the body
        /// reparsed by Json.NET, or "Exception Server Error" if that fails. A timeout, refused
        /// connection, failed name lookup or any other WebException gives a string starting with
        /// "Exception", which chkErrstatus and the start-up login test look for. Exceptions that
        /// are not WebException are not caught.
        /// </summary>
        public static string webResponsePost(string postData, string url)
        {
            string stringResult = "";
            try
            {
                WebRequest requestObjPost = WebRequest.Create(url);
                requestObjPost.Method = "POST";
                requestObjPost.ContentType = "application/Json";
                byte[] arr = Encoding.UTF8.GetBytes(postData);
                requestObjPost.ContentLength = arr.Length;

                // ContentLength has to be set before the request stream is obtained, which is why
                // it is assigned first.
                requestObjPost.GetRequestStream().Write(arr, 0, arr.Length);

                var respon = requestObjPost.GetResponse();
                var streamdata = respon.GetResponseStream();
                StreamReader sr = new StreamReader(streamdata);
                stringResult = sr.ReadToEnd();
          
                streamdata.Dispose();
                sr.Dispose();
                return stringResult;
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    try
                    {
                        stringResult = JsonConvert.DeserializeObject(new StreamReader(ex.Response.GetResponseStream()).ReadToEnd()).ToString();
                    }
                    catch (Exception e)
                    {
                        stringResult = "Exception Server Error";

                    }
                }
                else if (ex.Status == WebExceptionStatus.Timeout)
                {
                    stringResult = "Exception Time Out";
                }
                else if (ex.Status == WebExceptionStatus.ConnectFailure)
                {
                    stringResult = "Exception Connection Failed";
                }
                else if(ex.Status== WebExceptionStatus.NameResolutionFailure)
                {
                    stringResult = "Exception " + ex.Message;
                }
                else
                {
                    stringResult = "Exception";
                }

                return stringResult;
            }
        }
        /// <summary>
        /// Posts the app key and a crypto key to auth/authapp and returns the message half of
        /// chkErrstatus on every branch, so the caller gets the reply text, the server's Message or
        /// "Server Error" with no flag telling them apart.
        /// </summary>
        public static string authenticateApplication()
        {
            var requestObj = new { appKey = appkey, cryptoKey = "YOUR_CRYPTO_KEY" };
            string postData = JsonConvert.SerializeObject(requestObj);
            string response = webResponsePost(postData, rootUrl_bd + "auth/authapp");

            string[] erobj = chkErrstatus(response);
            if (erobj[0] == "1")
            {
                return erobj[1];
            }
            else
            {
                if (response.Contains("Exception"))
                {
                   
                    return erobj[1];
                }
                else
                {
                    return erobj[1];
                }
            }
        }
        /// <summary>
        /// Plain GET returning the body. An error status returns the reparsed body, a timeout
        /// returns "Time Out" without the "Exception" prefix used by webResponsePost, and any other
        /// WebException returns "".
        /// </summary>
        public static string webResponseGet(string url)
        {
            try
            {
                WebRequest requestObjGet = WebRequest.Create(url);
                
                HttpWebResponse responseObjGet = (HttpWebResponse)requestObjGet.GetResponse();
                return new StreamReader(responseObjGet.GetResponseStream()).ReadToEnd();
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    // An error body that is not JSON, or is empty, gives "".
                    try
                    {
                        return JsonConvert.DeserializeObject(new StreamReader(ex.Response.GetResponseStream()).ReadToEnd()).ToString();
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (ex.Status == WebExceptionStatus.Timeout)
                {
                    return "Time Out";
                }
            }
            return "";
        }
    }
}
