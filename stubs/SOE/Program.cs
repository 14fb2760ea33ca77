// Replacement of the SOE web service, answering the api/v5 endpoints as the program's
// CRACMethods calls them, on http://127.0.0.1:<port>/.
//   usage: SOEServer.exe <port> <data folder>
// Users, sites and document types come from soe.json beside this program. What it receives is
// written into the data folder: patients/<PatientID>.json, documents/<DocumentID>.json and
// files/<DocumentID>/<file name>. A wrong login gets no token, and a request with an unknown
// token is refused (401).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SOEServer
{
    public static class Program
    {
        private static JObject _settings;
        private static string _data;
        private static readonly HashSet<string> Tokens = new HashSet<string>();

        public static void Main(string[] args)
        {
            _settings = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "soe.json")));
            _data = Directory.CreateDirectory(args[1]).FullName;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("SOE replacement on http://127.0.0.1:" + args[0] + "/, data in " + _data);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    Reply(context, 500, new { Error = ex.Message });
                }
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            // api/v5/<endpoint>/<token>[/<id>]
            string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery);
            if (path.Length < 3 || path[0] != "api" || path[1] != "v5")
            {
                Reply(context, 404, null);
                return;
            }
            string endpoint = path[2];
            if (endpoint == "auth")
            {
                Reply(context, 200, Login(ReadJson(context)));
                return;
            }
            if (path.Length < 4 || !Tokens.Contains(path[3]))
            {
                Reply(context, 401, null);
                return;
            }
            switch (endpoint)
            {
                case "sites":
                    Reply(context, 200, _settings["Sites"]);
                    break;
                case "documenttypes":
                    Reply(context, 200, _settings["DocumentTypes"]);
                    break;
                case "patients":
                    Reply(context, 200, CreatePatient(ReadJson(context)));
                    break;
                case "documents":
                    Reply(context, 200, CreateDocument(ReadJson(context)));
                    break;
                case "upload":
                    Reply(context, 200, Upload(int.Parse(path[4]), context.Request));
                    break;
                default:
                    Reply(context, 404, null);
                    break;
            }
        }

        private static object Login(JObject request)
        {
            JToken user = _settings["Users"].FirstOrDefault(u => (string)u["Username"] == (string)request["Username"]
                                                              && (string)u["Password"] == (string)request["Password"]);
            if (user == null)
                return new { UserID = 0, AuthToken = (string)null, HitServer = true };
            string token = Guid.NewGuid().ToString("N");
            Tokens.Add(token);
            return new { UserID = (int)user["UserID"], AuthToken = token, HitServer = true };
        }

        /// <summary>
        /// One patient for each SOP folder: a folder sent again keeps its PatientID. The patient's
        /// site is the parent site it was sent under.
        /// </summary>
        private static object CreatePatient(JObject request)
        {
            int siteId = (int)request["ParentSiteID"];
            if (!_settings["Sites"].Any(s => (int)s["SiteID"] == siteId))
                return new { PatientID = 0, SiteID = 0 };
            int patientId = Store("patients", request, r => (string)r["SOClientFolderID"] == (string)request["SOClientFolderID"]);
            return new { PatientID = patientId, SiteID = siteId };
        }

        private static object CreateDocument(JObject request)
        {
            int documentId = Store("documents", request, r => (string)r["SODocId"] == (string)request["SODocId"]
                                                          && (string)r["SOClientFolderID"] == (string)request["SOClientFolderID"]);
            return new { DocumentID = documentId, DocumentFileExists = FileFolder(documentId).GetFiles().Length > 0 };
        }

        /// <summary>
        /// Stores the file parts of a multipart body under the document; DocumentID -1 when the
        /// document already has its file.
        /// </summary>
        private static object Upload(int documentId, HttpListenerRequest request)
        {
            if (!File.Exists(Path.Combine(_data, "documents", documentId + ".json")))
                return new { DocumentID = 0, DocumentFileExists = false };
            DirectoryInfo folder = FileFolder(documentId);
            if (folder.GetFiles().Length > 0)
                return new { DocumentID = -1, DocumentFileExists = true };
            byte[] body;
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            string boundary = request.ContentType.Split(';').Select(p => p.Trim())
                .First(p => p.StartsWith("boundary=")).Substring("boundary=".Length).Trim('"');
            foreach (KeyValuePair<string, byte[]> file in MultipartFiles(body, boundary))
                File.WriteAllBytes(Path.Combine(folder.FullName, Path.GetFileName(file.Key)), file.Value);
            return new { DocumentID = documentId, DocumentFileExists = true };
        }

        private static IEnumerable<KeyValuePair<string, byte[]>> MultipartFiles(byte[] body, string boundary)
        {
            byte[] delimiter = Encoding.ASCII.GetBytes("\r\n--" + boundary);
            byte[] headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
            int start = IndexOf(body, Encoding.ASCII.GetBytes("--" + boundary), 0);
            while (start >= 0)
            {
                int headersStart = start + delimiter.Length;
                int contentStart = IndexOf(body, headerEnd, headersStart);
                int next = IndexOf(body, delimiter, headersStart);
                if (contentStart < 0 || next < 0)
                    yield break;
                string headers = Encoding.UTF8.GetString(body, headersStart, contentStart - headersStart);
                string fileName = headers.Split(new[] { ";", "\r\n" }, StringSplitOptions.None).Select(p => p.Trim()).Where(p => p.StartsWith("filename="))
                    .Select(p => p.Substring("filename=".Length).Trim('"')).FirstOrDefault();
                contentStart += headerEnd.Length;
                if (fileName != null)
                    yield return new KeyValuePair<string, byte[]>(fileName, body.Skip(contentStart).Take(next - contentStart).ToArray());
                start = next + 2;
            }
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Writes the request as <kind>/<id>.json, reusing the id of a stored one that matches.
        /// </summary>
        private static int Store(string kind, JObject request, Func<JObject, bool> same)
        {
            DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(_data, kind));
            var stored = folder.GetFiles("*.json").ToDictionary(f => int.Parse(Path.GetFileNameWithoutExtension(f.Name)),
                                                                f => JObject.Parse(File.ReadAllText(f.FullName)));
            int id = stored.Where(s => same(s.Value)).Select(s => s.Key).DefaultIfEmpty(stored.Keys.DefaultIfEmpty(0).Max() + 1).First();
            File.WriteAllText(Path.Combine(folder.FullName, id + ".json"), request.ToString());
            return id;
        }

        private static DirectoryInfo FileFolder(int documentId)
        {
            return Directory.CreateDirectory(Path.Combine(_data, "files", documentId.ToString()));
        }

        private static JObject ReadJson(HttpListenerContext context)
        {
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                return JObject.Parse(reader.ReadToEnd());
        }

        private static void Reply(HttpListenerContext context, int status, object body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body == null ? "" : JsonConvert.SerializeObject(body));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
