// Stand-in for the game's servers: profile, version, pay, share, download and shop on one port.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace Servers
{
    public class ServerHost
    {
        public int Port;
        public string DataPath = Path.Combine(AppContext.BaseDirectory, "data");
        public int? VerCode;
        public int? EnableAppStore;
        public int PayValidateState = 1;
        public string SharedKey = "SHOP_SECRET_KEY_PLACEHOLDER";

        static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        readonly object gate = new object();
        readonly Dictionary<string, string> tokens = new Dictionary<string, string>();   // usercode -> token
        JsonArray accounts, coupons;
        HttpListener listener;

        public ServerHost(int port) { Port = port; }

        string Host { get { return "127.0.0.1:" + Port; } }

        public void Start()
        {
            accounts = JsonNode.Parse(File.ReadAllText(Path.Combine(DataPath, "accounts.json"))).AsArray();
            coupons = JsonNode.Parse(File.ReadAllText(Path.Combine(DataPath, "coupons.json"))).AsArray();
            listener = new HttpListener();
            listener.Prefixes.Add("http://" + Host + "/");
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "Servers" }.Start();
        }

        public void Stop()
        {
            if (listener == null) return;
            listener.Close();
            listener = null;
        }

        void Loop()
        {
            HttpListener l = listener;
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); } catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            string path = req.Url.AbsolutePath;
            int status = 200;
            string type = "application/json; charset=utf-8";
            byte[] body;
            try
            {
                NameValueCollection form = req.QueryString;
                if (req.HttpMethod == "POST")
                    using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8))
                        form = HttpUtility.ParseQueryString(r.ReadToEnd(), Encoding.UTF8);
                string text = Route(req.HttpMethod, path, form, ref status, ref type);
                body = text != null ? Encoding.UTF8.GetBytes(text) : DownloadBytes(path, ref status, ref type);
            }
            catch (Exception e)
            {
                status = 500;
                type = "text/plain; charset=utf-8";
                body = Encoding.UTF8.GetBytes(e.Message);
            }
            Console.WriteLine(req.HttpMethod + " " + path + " " + status);
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        // Returns the reply text, or null for a download (served as bytes).
        string Route(string method, string path, NameValueCollection form, ref int status, ref string type)
        {
            bool get = method == "GET";
            if (get && path == "/fishhall/lightgame/n1/webserver.json")
                return Json(new JsonObject { ["ipaddress"] = Host });
            if (get && path.StartsWith("/lightgame/app/config/version") && path.EndsWith(".json"))
                return Version(path.Substring("/lightgame/app/config/version".Length).Replace(".json", ""), ref status);
            if (get && path == "/pay/validate")
                return "{\"state\":" + PayValidateState + "}";
            if ((get || method == "POST") && path == "/pay/index")
            {
                type = "text/html; charset=utf-8";
                StringBuilder sb = new StringBuilder("<html><body><h1>Pay</h1><ul>");
                foreach (string k in form.AllKeys)
                    sb.Append("<li>" + WebUtility.HtmlEncode(k) + " = " + WebUtility.HtmlEncode(form[k]) + "</li>");
                return sb.Append("</ul></body></html>").ToString();
            }
            if (get && path == "/share")
            {
                type = "text/html; charset=utf-8";
                return "<html><body><h1>Share</h1></body></html>";
            }
            if (get && path.StartsWith("/download/"))
                return null;
            if (method == "POST" && path == "/manage/shop.php")
                return Json(Shop(form));
            status = 404;
            type = "text/plain; charset=utf-8";
            return "Not Found";
        }

        string Version(string lineID, ref int status)
        {
            string file = Path.Combine(DataPath, "version" + lineID + ".json");
            if (lineID.IndexOfAny(new[] { '/', '\\', '.' }) >= 0 || !File.Exists(file))
            {
                status = 404;
                return "{\"state\":\"0\",\"msg\":\"not found\"}";
            }
            JsonObject v = JsonNode.Parse(File.ReadAllText(file).Replace("{HOST}", Host)).AsObject();
            if (VerCode.HasValue) v["VerCode"] = VerCode.Value;
            if (EnableAppStore.HasValue) v["EnableAppStore"] = EnableAppStore.Value;
            return Json(v);
        }

        byte[] DownloadBytes(string path, ref int status, ref string type)
        {
            string name = Path.GetFileName(Uri.UnescapeDataString(path.Substring("/download/".Length)));
            string file = Path.Combine(DataPath, "download", name);
            if (name.Length == 0 || !File.Exists(file))
            {
                status = 404;
                type = "text/plain; charset=utf-8";
                return Encoding.UTF8.GetBytes("Not Found");
            }
            type = "application/octet-stream";
            return File.ReadAllBytes(file);
        }

        JsonObject Shop(NameValueCollection form)
        {
            if (form["sign"] != Sign(form)) return Fail("签名错误");
            string action = form["action"];
            lock (gate)
            {
                if (action == "login") return Login(form["loginname"], form["passwd"]);
                if (action != "checkcoupon" && action != "usecoupon") return Fail("未知操作");
                string usercode = form["usercode"] ?? "";
                string token;
                if (!tokens.TryGetValue(usercode, out token) || token != form["token"]) return Fail("登录已失效，请重新登录");
                string code = form["couponcode"] ?? "";
                JsonNode c = coupons.FirstOrDefault(n => (string)n["couponcode"] == code);
                bool used = c != null && (string)c["usestate"] == "20";
                if (action == "usecoupon")
                {
                    if (c == null) return Fail("提货券不存在");
                    if (used) return Fail("提货券已使用");
                    c["usestate"] = "20";
                    return new JsonObject { ["state"] = "1", ["msg"] = "提货券使用成功" };
                }
                if (c == null) return new JsonObject { ["state"] = "0", ["msg"] = "提货券不存在", ["couponcode"] = code };
                return new JsonObject
                {
                    ["state"] = "1", ["msg"] = used ? "提货券已使用" : "提货券有效", ["couponcode"] = code,
                    ["receiveinfo"] = Pick(c, "couponreceiveid", "couponid", "usercode", "couponcode", "usestate", "fromshopid"),
                    ["couponinfo"] = Pick(c, "couponid", "couponname", "goodsname", "goodsnum", "endtime")
                };
            }
        }

        JsonObject Login(string loginname, string passwd)
        {
            if (string.IsNullOrEmpty(loginname)) return Fail("账号不能为空");
            JsonNode a = accounts.FirstOrDefault(n => (string)n["loginname"] == loginname);
            if (a == null || (string)a["passwd"] != passwd) return Fail("账号或密码错误");
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            tokens[(string)a["usercode"]] = token;
            JsonObject info = Pick(a, "usercode", "playername", "nickname", "city", "phonenumber", "selfnote");
            info.Insert(0, "token", token);
            return new JsonObject
            {
                ["state"] = "1", ["msg"] = "登录成功", ["ischild"] = (string)a["ischild"], ["loginname"] = (string)a["loginname"],
                ["playerinfo"] = info, ["shopchild"] = a["shopchild"].DeepClone()
            };
        }

        // lowercase hex MD5 of "k=v&k=v...&key=SharedKey" over the fields except sign, keys sorted ordinally
        string Sign(NameValueCollection form)
        {
            IEnumerable<string> pairs = form.AllKeys.Where(k => k != null && k != "sign").OrderBy(k => k, StringComparer.Ordinal).Select(k => k + "=" + form[k]);
            string text = string.Join("&", pairs) + "&key=" + SharedKey;
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        static JsonObject Pick(JsonNode from, params string[] keys)
        {
            JsonObject o = new JsonObject();
            foreach (string k in keys) o[k] = (string)from[k];
            return o;
        }

        static JsonObject Fail(string msg) { return new JsonObject { ["state"] = "0", ["msg"] = msg }; }

        static string Json(JsonNode node) { return node.ToJsonString(JsonOut); }
    }
}
