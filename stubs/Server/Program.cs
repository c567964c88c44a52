// Stand-in for the game's server (not the real one): answers the client's URLs with the codes the
// client expects, keeps its data in memory and prints one line per request. The "SMS" code is
// printed instead of sent. Port from config.txt; usage: Server [--version X]
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

var config = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "config.txt"))
    .Select(l => l.Split('=')).Where(p => p.Length >= 2).ToDictionary(p => p[0].Trim(), p => p[1].Trim());
int i = Array.IndexOf(args, "--version");
string version = i >= 0 && i + 1 < args.Length ? args[i + 1] : "1.0";

var users = new Dictionary<long, Account>();
long nextUuid = 10000;

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{config["port"]}/btl/");
listener.Start();
Console.WriteLine($"server listening on http://127.0.0.1:{config["port"]}/btl/ (version {version})");

while (true)
{
    var ctx = listener.GetContext();
    var req = ctx.Request;
    string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
    string path = req.Url!.AbsolutePath.Substring("/btl/".Length);
    string answer;
    lock (users) answer = Answer(path, req.QueryString, body);
    Console.WriteLine($"{req.HttpMethod} {req.Url.PathAndQuery} -> {(answer.Length > 200 ? answer[..200] + "..." : answer)}");
    var bytes = Encoding.UTF8.GetBytes(answer);
    ctx.Response.ContentType = "text/plain; charset=utf-8";
    ctx.Response.OutputStream.Write(bytes);
    ctx.Response.Close();
}

string Answer(string path, System.Collections.Specialized.NameValueCollection q, string body)
{
    Account? user = long.TryParse(q["uuid"], out long uuid) && users.TryGetValue(uuid, out var u) ? u : null;
    string pnumber = q["pnumber"] ?? "";
    switch (path)
    {
        case "testping": return "OK";
        case "appinfo/version": return version;
        case "register":
            var bound = users.Values.FirstOrDefault(a => pnumber != "" && a.PNumber == pnumber);
            if (bound != null) return $"REG_SYN_FROM_SERVER:{bound.Uuid}";
            var acc = new Account { Uuid = nextUuid++, PNumber = pnumber, LastLoginDate = q["datetime"] ?? "" };
            users[acc.Uuid] = acc;
            return $"REG_SUCCESS:{acc.Uuid}";
        case "login":
            if (user == null) return "LOGIN_FAIL#unknown account";
            string last = user.LastLoginDate;
            user.LastLoginDate = q["datetime"] ?? "";
            return $"LOGIN_SUCCESS#{last}";
        case "bind":
            if (user == null) return "BIND_FAIL#unknown account";
            if (user.PNumber != "") return "BIND_ILLEGAL";
            var other = users.Values.FirstOrDefault(a => a.PNumber == pnumber);
            if (other != null) return $"BIND_PNUMBER_EXIST:{other.Uuid}";
            user.PNumber = pnumber;
            return "BIND_SYN_TO_SERVER";
        case "quit": return user != null ? "QUIT_SUCCESS" : "QUIT_FAIL";
        case "readsave":
            if (user == null) return "{}";
            var save = user.Save ?? new JObject();
            save["uuid"] = user.Uuid;
            save["pNumber"] = user.PNumber;
            save["lastLoginDate"] = user.LastLoginDate;
            return save.ToString(Formatting.None);
        case "writesave":
            var info = JObject.Parse(body);
            if (!users.TryGetValue((long)info["uuid"]!, out var owner)) return "WRITESAVE_FAIL:unknown account";
            owner.Save = info;
            return "WRITESAVE_SUCCESS";
        case "msg/send":
            string code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
            string datetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Console.WriteLine($"SMS to {pnumber}: code {code}");
            return JsonConvert.SerializeObject(new { pnumber, datetime, md5 = Md5(pnumber + code + datetime) });
        case "msg/identify":
            var idf = JObject.Parse(body);
            string sent = (string?)idf["datetime"] ?? "";
            if (Md5($"{idf["pnumber"]}{idf["code"]}{sent}") != (string?)idf["md5"]) return "IDF_FAIL";
            return DateTime.TryParse(sent, out var at) && DateTime.Now - at <= TimeSpan.FromMinutes(5) ? "IDF_SUCCESS" : "IDF_TIMEOUT";
        case "rank": return JsonConvert.SerializeObject(Rank(user));
        case "feedback": case "qstnaire": case "dep/base": case "dep/game":
            Console.WriteLine($"stored {path}: {body}");
            return "OK";
        default: return "UNKNOWN";
    }
}

// Chapter times (chtime, untime) rank ascending among accounts that finished the chapter; the
// ninja game ranks by its best time (njmaxtime), descending. Entries are "uuid:time".
object Rank(Account? me)
{
    float Get(Account a, string key) => (float?)a.Save?["achievement"]?[key] ?? 0;
    bool Done(Account a, string key) => (bool?)a.Save?["achievement"]?[key] ?? false;
    List<Account> Order(string flag, string time, bool desc)
    {
        var l = users.Values.Where(a => flag == "" ? Get(a, time) > 0 : Done(a, flag));
        return (desc ? l.OrderByDescending(a => Get(a, time)) : l.OrderBy(a => Get(a, time))).ToList();
    }
    var l1 = Order("childhood", "chtime", false);
    var l2 = Order("university", "untime", false);
    var ln = Order("", "njmaxtime", true);
    return new
    {
        order1 = l1.FindIndex(a => a == me) + 1, list1 = l1.Select(a => $"{a.Uuid}:{Get(a, "chtime")}"),
        order2 = l2.FindIndex(a => a == me) + 1, list2 = l2.Select(a => $"{a.Uuid}:{Get(a, "untime")}"),
        orderNinjia = ln.FindIndex(a => a == me) + 1, timeNinjia = me == null ? "0" : Get(me, "njmaxtime").ToString(),
        listNinjia = ln.Select(a => $"{a.Uuid}:{Get(a, "njmaxtime")}"),
    };
}

static string Md5(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();

class Account
{
    public long Uuid;
    public string PNumber = "";
    public string LastLoginDate = "";
    public JObject? Save;
}
