// Stand-in for the Arcade Database site (home_page in IxviVan.ini): service_arcade.php, service_mame.php,
// service_mess.php (ajax=...), default.php (game page and images), dettaglio_mess.php and download.php.
// Usage: mono AdbSite.exe <port> [data file]; listens on http://127.0.0.1:<port>/ and writes each request to stdout.
// Every reply comes from the data file (default: site-data.xml beside the exe), read at start; the video snaps
// records that videosnaps_manage changes are kept in memory while it runs. Replies are XML as UtilityADB.Request
// reads them, always HTTP 200; a failure is <message><type>E</type><text>..</text></message>.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml.Linq;

static class AdbSite
{
    class SiteError : Exception { public SiteError(string m) : base(m) { } }

    static XElement data;
    static string dir, baseUrl;
    static int nextId;
    static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
    static NameValueCollection q;

    static void Main(string[] args)
    {
        dir = AppDomain.CurrentDomain.BaseDirectory;
        data = XElement.Load(args.Length > 1 ? args[1] : Path.Combine(dir, "site-data.xml"));
        nextId = data.Elements("videosnaps").Select(v => Int(A(v, "id"))).DefaultIfEmpty(0).Max() + 1;
        baseUrl = "http://127.0.0.1:" + int.Parse(args[0]);
        var listener = new HttpListener();
        listener.Prefixes.Add(baseUrl + "/");
        listener.Start();
        while (true)
        {
            var ctx = listener.GetContext();
            try { Answer(ctx); }
            catch (Exception e) { Console.Error.WriteLine(e); }
            finally { ctx.Response.Close(); }
        }
    }

    static void Answer(HttpListenerContext ctx)
    {
        q = HttpUtility.ParseQueryString(ctx.Request.Url.Query, Encoding.UTF8);
        string path = ctx.Request.Url.AbsolutePath;
        Console.WriteLine(ctx.Request.Url.PathAndQuery);
        if (path.StartsWith("/service_"))
        {
            XElement reply;
            try { reply = new XElement("xml", new XElement("result", Service(path.Substring(9).Replace(".php", ""), q["ajax"]))); }
            catch (Exception e)
            {
                if (!(e is SiteError)) Console.Error.WriteLine(e);
                reply = new XElement("xml", new XElement("message", new XElement("type", "E"), X("text", e.Message)));
            }
            Send(ctx, Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + reply.ToString(SaveOptions.DisableFormatting)), "text/xml; charset=utf-8");
        }
        else if (path == "/download.php" && FileBytes(q["file"] ?? "") is byte[] bytes)
            Send(ctx, bytes, "application/octet-stream");
        else if (path == "/default.php" && q["type"] != null && Item(false, "", q["mame"]) != null)
            Send(ctx, Png(q["mame"] + " " + q["type"]), "image/png");
        else if (path == "/default.php" || path == "/dettaglio_mess.php")
        {
            var item = path == "/default.php" ? Item(false, "", q["mame"]) : Item(true, q["software_list"], q["software_name"]);
            string title = HttpUtility.HtmlEncode(item == null ? "Arcade Database" : A(item, "title") + " (" + A(item, "year") + ")");
            Send(ctx, Encoding.UTF8.GetBytes("<html><head><title>" + title + "</title></head><body><h1>" + title + "</h1></body></html>"), "text/html; charset=utf-8");
        }
        else
        {
            ctx.Response.StatusCode = 404;
            Send(ctx, Encoding.UTF8.GetBytes("not found"), "text/plain");
        }
    }

    static void Send(HttpListenerContext ctx, byte[] bytes, string type)
    {
        ctx.Response.ContentType = type;
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }

    static object Service(string service, string ajax)
    {
        bool mess = service == "mess";
        switch (service + "/" + ajax)
        {
            case "arcade/ixvivan_global_parameters": return GlobalParameters();
            case "arcade/ixvivan_login":
                var user = data.Elements("user").FirstOrDefault(u => A(u, "name") == q["user_name"] && A(u, "token") == q["login_token"]);
                if (user == null) throw Error("Login errato", "Wrong login");
                return new XElement("user", X("username", A(user, "name")), X("videosnaps_nickname", A(user, "nickname")));
            case "arcade/ixvivan_mame_programs":
                return new XElement("programs", data.Elements("program").Where(p => A(p, "type") == q["type"] && A(p, "system") == q["system"])
                    .Select(p => new XElement("program", X("menu", A(p, "menu")), X("version", A(p, "version")), X("url", Abs(A(p, "url"))))));
            case "arcade/videosnaps_uploaded": return null;
            case "mame/ixvivan_play_setup":
            case "mame/ixvivan_conversion_setup":
            case "mess/ixvivan_play_setup":
                string kind = ajax == "ixvivan_play_setup" ? "play" : "conversion";
                var setup = FindItem(mess).Element(kind);
                return new XElement(kind, setup?.Attributes().Select(a => X(a.Name.LocalName, a.Value)));
            case "mame/ixvivan_metadata":
            case "mess/ixvivan_metadata":
                var game = FindItem(mess);
                return new XElement("metadata", X("title", A(game, "title") + " (" + A(game, "year") + ", " + A(game, "manufacturer") + ")"),
                    X("artist", q["author"]), X("genre", A(game, "genre")),
                    X("comments", "Video snap " + q["entity"] + " - " + q["author"] + " " + q["date"] + " - MAME " + q["version"]));
            case "mame/ixvivan_gamelist":
            case "mess/ixvivan_gamelist": return GameList(mess);
            case "mame/videosnaps_manage":
            case "mess/videosnaps_manage": return Manage(mess);
            case "mame/ixvivan_mame_changes":
                int from = Int(q["version_from"]), to = Int(q["version_to"]);
                return new XElement("changes", data.Elements("change").Where(c => Int(A(c, "release")) > to && Int(A(c, "release")) <= from)
                    .Select(c => new XElement("change", Attrs("azione", A(c, "azione"), "game_name", A(c, "game_name"), "old_name", A(c, "old_name")))));
            case "mame/ixvivan_download_list":
            case "mess/ixvivan_download_list":
                int version = Int(q["version"]) == 0 ? Current() : Int(q["version"]);
                var names = Split(q["game_name"]);
                var kinds = Split(q["entity"]);
                return new XElement("files", Media(mess).Where(m => names.Contains(A(m.item, "name")) && kinds.Contains(m.kind) && Present(m.item, version)
                        && (!mess || A(m.item, "list") == q["software_list"]))
                    .Select(m => new XElement("file", Attrs("entity", m.kind, "game_name", A(m.item, "name"), "filename", Path.GetFileName(m.path),
                        "size", FileBytes(m.path).Length, "date", A(m.item, "media_date"), "sha1", Sha1(FileBytes(m.path)), "url", "/download.php?file=" + m.path))));
            case "mess/ixvivan_mess_parameters":
                return new object[] { new XElement("lists", data.Elements("list").Select(Copy)), new XElement("machines", data.Elements("machine").Select(Copy)),
                    new XElement("compatibilities", data.Elements("compatibility").Select(Copy)) };
        }
        throw Error("Azione sconosciuta: " + ajax, "Unknown action: " + ajax);
    }

    static object[] GlobalParameters()
    {
        var current = data.Elements("release").First(r => A(r, "current") == "1");
        var versions = data.Elements("release").Select(r => new XElement("version", Attrs("id", A(r, "id"), "version", A(r, "version"), "videosnaps", A(r, "videosnaps"), "release_date", A(r, "release_date"))));
        var library = data.Elements("libreria").Select(l => new XElement("libreria", new XAttribute("name", A(l, "name")), X("title", A(l, "title")),
            X("crc_sha1", Sha1(FileBytes(A(l, "file")))), X("url_download", Abs("/download.php?file=" + A(l, "file"))), X("home_page", Abs(A(l, "home_page"))), X("check_file", A(l, "check_file"))));
        return new object[] {
            new XElement("setup", data.Element("setup").Elements().Select(e => X(e.Name.LocalName, Abs(e.Value))),
                X("mame_current_version", A(current, "id")), X("mame_current_version_desc", A(current, "version")),
                X("mess_current_version", A(current, "id")), X("mess_current_version_desc", A(current, "version"))),
            new XElement("mame_versions", versions), new XElement("mess_versions", versions),
            new XElement("videosnaps_authors", data.Elements("user").Where(u => A(u, "nickname") != "").Select(u => new XElement("author", new XAttribute("name", E(A(u, "nickname")))))),
            new XElement("librerie", library) };
    }

    // The game (MAME) or software (MESS) list: filtered, sorted and paged as the parameters say; a released record (status 1) is left out.
    static object[] GameList(bool mess)
    {
        string entity = q["videosnaps_entity"] ?? "shortplay";
        string search = (q["ricerca"] ?? "").ToLower().TrimStart('=');
        bool exact = (q["ricerca"] ?? "").StartsWith("=") && search != "";
        var lists = data.Elements("machine").Where(m => A(m, "name") == q["machine"]).Elements("software_lists").Elements("software_list")
            .Select(sl => A(data.Elements("list").First(l => A(l, "id") == A(sl, "id")), "name")).ToList();
        int release = q["emulator_to"] != null ? Int(q["emulator_to"]) : q["current_version"] == "1" ? Current() : 0;
        var items = Items(mess).Where(g =>
        {
            var rec = Record(A(g, "list"), A(g, "name"), entity);
            string name = A(g, "name");
            return (exact ? name == search : name.Contains(search) || A(g, "title").ToLower().Contains(search))
                && A(g, "sourcefile").Contains(q["game_sourcefile"] ?? "")
                && (q["game_name"] == null || Split(q["game_name"]).Contains(name))
                && (q["tipo_emulatore"] == null || A(g, "tipo", "1") == q["tipo_emulatore"])
                && (q["tipo_gioco"] == "parent" ? A(g, "cloneof") == "" : q["tipo_gioco"] != "clone" || A(g, "cloneof") != "")
                && (q["arcade_only"] != "1" || A(g, "arcade", "1") == "1")
                && (release == 0 || Present(g, release))
                && (q["videosnaps_step"] == null || A(g, "step", "1") == q["videosnaps_step"])
                && (q["tag_bacheca_sn"] != "1" || A(g, "bacheca") == "1")
                && (q["videosnaps_status"] == null || (rec == null ? "1" : A(rec, "status")) == q["videosnaps_status"])
                && (q["videosnaps_author"] == null || rec != null && A(rec, "author") == q["videosnaps_author"])
                && (q["videosnaps_notes_only_sn"] != "1" || rec != null && A(rec, "note") != "")
                && (!mess || (q["machine"] ?? "") == "" || lists.Contains(A(g, "list")))
                && (!mess || (q["software_list"] ?? "") == "" || A(g, "list") == q["software_list"])
                && (!mess || (q["compatibilita"] ?? "") == "" || A(g, "compatibility").Split(',').Contains(q["compatibilita"]));
        });
        string column = (q["sort_column"] ?? "").Replace("game_", "").Replace("software_", "");
        Func<XElement, string> key = g => column == "emulator_to" ? To(g).ToString("D6") : A(g, column == "description" ? "title" : column == "cloneof" ? "cloneof" : "name");
        var sorted = (q["sort_mode"] == "desc" ? items.OrderByDescending(key) : items.OrderBy(key)).ThenBy(g => A(g, "name")).ToList();
        int size = Int(A(data, "page_size", "50")), pages = (sorted.Count + size - 1) / size;
        int page = Math.Max(1, Math.Min(Int(q["page_number"]), pages));
        return sorted.Skip((page - 1) * size).Take(size).Select(g => new XElement(mess ? "software" : "game",
                Attrs("name", A(g, "name"), "list", mess ? A(g, "list") : null, "cloneof", A(g, "cloneof"), "video_youtube", A(g, "video_youtube"), "emulator_to", To(g)),
                X("title", A(g, "title")),
                data.Elements("videosnaps").Where(v => A(v, "list") == A(g, "list") && A(v, "game_name") == A(g, "name") && A(v, "status") != "1").Select(Videosnaps)))
            .Cast<object>().Concat(new[] { new XElement("totals", X("pages", pages), X("games", sorted.Count), X("current_page", page)) }).ToArray();
    }

    // videosnaps_manage: verifica reads a record; prenotato / ok / errore with id=0 make or take the record of the
    // game and entity (ok and errore only for the administrator: the import); with an id the others change it.
    static object Manage(bool mess)
    {
        var user = User();
        bool admin = A(user, "name") == "site_admin";
        if (A(user, "nickname") == "") throw Error("Utente senza video snaps", "User without video snaps");
        string list = mess ? q["software_list"] ?? "" : "", name = q[mess ? "software_name" : "game_name"], status = q["status"];
        if (status == "verifica")
        {
            var found = Record(list, name, q["entity"]);
            return found == null ? null : Videosnaps(found);
        }
        XElement rec;
        if (Int(q["id"]) == 0)
        {
            if (status != "prenotato" && (!admin || status != "ok" && status != "errore")) throw Error("Operazione non permessa", "Operation not allowed");
            FindItem(mess);
            rec = Record(list, name, q["entity"]);
            if (status == "prenotato" && rec != null && A(rec, "author") != q["author"] && new[] { "2", "3", "4" }.Contains(A(rec, "status")))
                throw Error("Gioco già prenotato da " + A(rec, "author"), "Game already reserved by " + A(rec, "author"));
            if (rec == null)
                data.Add(rec = new XElement("videosnaps", new XAttribute("id", nextId++), mess ? new XAttribute("list", list) : null, new XAttribute("game_name", name), new XAttribute("entity", q["entity"])));
        }
        else
            rec = data.Elements("videosnaps").FirstOrDefault(v => Int(A(v, "id")) == Int(q["id"])) ?? throw Error("Video snap non trovato", "Video snap not found");
        var codes = new Dictionary<string, string> { ["prenotato"] = "2", ["libero"] = "1", ["errore"] = "8", ["ok"] = "9", ["da_convertire"] = "4", ["note"] = A(rec, "status") };
        if (!codes.ContainsKey(status ?? "")) throw Error("Stato sconosciuto: " + status, "Unknown status: " + status);
        rec.SetAttributeValue("status", codes[status]);
        if (status == "libero") { rec.SetAttributeValue("author", ""); rec.SetAttributeValue("date_gameplay", ""); }
        else if (status != "note" && (status != "errore" || Int(q["id"]) == 0))
        {
            if (q["author"] != null) rec.SetAttributeValue("author", q["author"]);
            rec.SetAttributeValue("date_gameplay", (q["date"] ?? "").Replace("-", "") is string d && d != "" ? d : DateTime.Now.ToString("yyyyMMdd"));
        }
        foreach (string field in new[] { "note", "version", "nome_file" })
            if (q[field] != null) rec.SetAttributeValue(field, q[field]);
        return X("videosnaps_id", A(rec, "id"));
    }

    static XElement Videosnaps(XElement v) => new XElement("videosnaps", Attrs("entity", A(v, "entity"), "id", A(v, "id")),
        new[] { "author", "status", "note", "date_gameplay", "video_mp4", "multi_screen" }.Select(f => X(f, f == "video_mp4" && A(v, f) != "" ? Abs(A(v, f)) : A(v, f))));

    static IEnumerable<XElement> Items(bool mess) => data.Elements(mess ? "software" : "game");

    static XElement Item(bool mess, string list, string name) => Items(mess).FirstOrDefault(g => A(g, "list") == (list ?? "") && A(g, "name") == name);

    static XElement FindItem(bool mess) => Item(mess, mess ? q["software_list"] : "", q[mess ? "software_name" : "game_name"])
        ?? throw Error("Gioco non trovato", "Game not found");

    static XElement Record(string list, string name, string entity) =>
        data.Elements("videosnaps").FirstOrDefault(v => A(v, "list") == list && A(v, "game_name") == name && A(v, "entity") == entity);

    static XElement User() => data.Elements("user").FirstOrDefault(u => A(u, "token") == q["login_token"] && A(u, "token") != "")
        ?? throw Error("Utente non riconosciuto", "Unknown user");

    static int Current() => Int(A(data.Elements("release").First(r => A(r, "current") == "1"), "id"));

    static int To(XElement g) => Int(A(g, "to", Current().ToString()));

    static bool Present(XElement g, int release) => Int(A(g, "from", "0")) <= release && release <= To(g);

    // Media files of the download list: <kind>/<name>.png (videosnaps .mp4), for MESS under <list>/.
    static IEnumerable<(XElement item, string kind, string path)> Media(bool mess) =>
        Items(mess).SelectMany(g => Split(A(g, "media")).Select(k => (g, k, (mess ? A(g, "list") + "/" : "") + k + "/" + A(g, "name") + (k == "videosnaps" ? ".mp4" : ".png"))));

    // The bytes served at download.php?file=<path>: a file of the data (a zip built from its entries) or a media file.
    static byte[] FileBytes(string path)
    {
        if (cache.TryGetValue(path, out var bytes)) return bytes;
        var file = data.Elements("file").FirstOrDefault(f => A(f, "name") == path);
        if (file != null)
        {
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create))
                foreach (var entry in file.Elements("entry"))
                {
                    byte[] content = entry.Attribute("src") != null ? File.ReadAllBytes(Path.Combine(dir, A(entry, "src")))
                        : entry.Attribute("size") != null ? new byte[Int(A(entry, "size"))] : Encoding.UTF8.GetBytes(A(entry, "text"));
                    if (entry.Attribute("size") != null) new Random(1).NextBytes(content);
                    using (var s = archive.CreateEntry(A(entry, "name"), CompressionLevel.NoCompression).Open()) s.Write(content, 0, content.Length);
                }
            bytes = zip.ToArray();
        }
        else if (Media(false).Concat(Media(true)).Any(m => m.path == path))
            bytes = path.EndsWith(".png") ? Png(path) : Encoding.UTF8.GetBytes("video snap stand-in " + path);
        else return null;
        return cache[path] = bytes;
    }

    static byte[] Png(string text)
    {
        if (cache.TryGetValue("png:" + text, out var bytes)) return bytes;
        using (var bmp = new Bitmap(160, 120))
        using (var g = Graphics.FromImage(bmp))
        using (var ms = new MemoryStream())
        {
            g.Clear(Color.FromArgb(40 + text.Length * 7 % 150, 60 + text.Sum(c => c) % 150, 120));
            g.DrawString(text, SystemFonts.DefaultFont, Brushes.White, 4, 50);
            bmp.Save(ms, ImageFormat.Png);
            return cache["png:" + text] = ms.ToArray();
        }
    }

    static XElement Copy(XElement e) => new XElement(e.Name, e.Attributes().Select(a => new XAttribute(a.Name, E(a.Value))), e.Elements().Select(Copy));

    static object[] Attrs(params object[] pairs) =>
        Enumerable.Range(0, pairs.Length / 2).Where(i => pairs[2 * i + 1] != null).Select(i => new XAttribute((string)pairs[2 * i], E(pairs[2 * i + 1]))).ToArray();

    static XElement X(string name, object value) => new XElement(name, E(value));

    static string E(object value) => HttpUtility.UrlEncode(HttpUtility.HtmlEncode(Convert.ToString(value)));

    static string A(XElement e, string name, string def = "") => (string)e.Attribute(name) ?? def;

    static string Abs(string url) => url.StartsWith("/") ? baseUrl + url : url;

    static int Int(string s) => int.TryParse(s, out int i) ? i : 0;

    static string[] Split(string s) => (s ?? "").Split(new[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);

    static string Sha1(byte[] bytes)
    {
        using (var sha = SHA1.Create()) return string.Concat(sha.ComputeHash(bytes).Select(b => b.ToString("x2")));
    }

    static SiteError Error(string it, string en) => new SiteError(q["lang"] == "en" ? en : it);
}
