// Stand-in for the game's server, the NIST time server and the ads-and-notice server: a plain HTTP proxy on 127.0.0.1 that answers by host and path.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class StandInServers
{
    public const string GameHost = "www.game-server.example", GamePath = "/carsbattle2/carsbattle2.php";
    public const string TimeHost = "nist.time.gov", TimePath = "/actualtime.cgi";
    public const string AdsHost = "203.0.113.10", AdsPath = "/ads_and_notice.php";
    const string Hash = "hashcode";

    TcpListener listener;
    string version = "1";
    readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
    readonly HashSet<string> issuedIds = new HashSet<string>();
    readonly Random random = new Random();

    public int Port { get; private set; }
    public string ProxyUrl { get { return "http://127.0.0.1:" + Port; } }

    public int Start(int port = 0, string version = "1")
    {
        this.version = version;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Task.Run(AcceptLoop);
        return Port;
    }

    public void Stop()
    {
        if (listener != null) listener.Stop();
        listener = null;
    }

    async Task AcceptLoop()
    {
        TcpListener l = listener;
        while (true)
        {
            TcpClient client;
            try { client = await l.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Serve(client));
        }
    }

    void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                client.ReceiveTimeout = client.SendTimeout = 10000;
                Stream stream = new BufferedStream(client.GetStream());
                string[] requestLine = ReadLine(stream).Split(' ');
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (string line = ReadLine(stream); line != ""; line = ReadLine(stream))
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
                string length;
                byte[] body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
                for (int read = 0, n; read < body.Length; read += n)
                    if ((n = stream.Read(body, read, body.Length - read)) == 0) throw new EndOfStreamException();
                // Chunked request bodies get 411 and are not read, though HTTP/1.1 servers accept
                // them; each connection serves one request and then closes.
                Reply reply = requestLine.Length != 3 ? Text(400, "bad request line")
                    : headers.ContainsKey("Transfer-Encoding") ? Text(411, "send Content-Length")
                    : Answer(requestLine[0], requestLine[1], headers, Encoding.UTF8.GetString(body));
                string head = "HTTP/1.1 " + reply.Status + " " + Reason(reply.Status) + "\r\nContent-Type: " + reply.Type
                    + "\r\nContent-Length: " + reply.Body.Length + "\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(head));
                stream.Write(reply.Body);
                stream.Flush();
            }
            catch (Exception) { }
        }
    }

    static string ReadLine(Stream stream)
    {
        var bytes = new List<byte>();
        for (int b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
        {
            if (b < 0) throw new EndOfStreamException();
            if (bytes.Count > 16384) throw new InvalidDataException("line too long");
            bytes.Add((byte)b);
        }
        return Encoding.ASCII.GetString(bytes.ToArray()).TrimEnd('\r');
    }

    class Reply { public int Status; public string Type; public byte[] Body; }
    static Reply Text(int status, string text) { return new Reply { Status = status, Type = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) }; }
    static string Reason(int status)
    {
        switch (status) { case 200: return "OK"; case 400: return "Bad Request"; case 403: return "Forbidden"; case 404: return "Not Found"; case 405: return "Method Not Allowed"; case 411: return "Length Required"; default: return "Error"; }
    }

    // A proxied request names the host in its absolute URI; a direct one in its Host header.
    Reply Answer(string method, string target, Dictionary<string, string> headers, string body)
    {
        Uri uri;
        string host, path;
        if (Uri.TryCreate(target, UriKind.Absolute, out uri) && uri.Scheme == "http") { host = uri.Host; path = uri.AbsolutePath; }
        else if (target.StartsWith("/") && headers.TryGetValue("Host", out host)) { host = host.Split(':')[0]; path = target.Split('?')[0]; }
        else return Text(405, "only plain http is served");
        host = host.ToLowerInvariant();
        if (host == TimeHost && path == TimePath && method == "GET") return Time();
        if (host == AdsHost && method == "GET" && images.ContainsKey(path)) return new Reply { Status = 200, Type = "image/png", Body = images[path] };
        if (method != "POST" || !(host == GameHost && path == GamePath || host == AdsHost && path == AdsPath))
            return Text(404, "no such page: " + method + " " + host + path);
        var form = ParseForm(body);
        if (Field(form, "hash") != Hash) return Text(403, "error: wrong hash");
        if (host == AdsHost) return Field(form, "method") == "GetAds_and_notice" ? Ads() : Text(400, "error: unknown method");
        switch (Field(form, "method"))
        {
            case "GetServerVersion": return Text(200, version);
            case "GetNewID": return Text(200, NewId());
            case "UpdateKilledEnemyRank": return Rank("killedEnemy", form);
            case "UpdateSurvivedTimesRank": return Rank("survivedTimes", form);
            case "UpdateWeekSurvivedTimesRank": return Rank("weekSurvivedTimes", form);
            default: return Text(400, "error: unknown method");
        }
    }

    static Dictionary<string, string> ParseForm(string body)
    {
        var form = new Dictionary<string, string>();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            form[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return form;
    }

    static string Field(Dictionary<string, string> form, string name) { string v; return form.TryGetValue(name, out v) ? v : null; }

    static Reply Time()
    {
        long micro = (DateTime.UtcNow.Ticks - DateTime.UnixEpoch.Ticks) / 10;
        return new Reply { Status = 200, Type = "text/xml", Body = Encoding.ASCII.GetBytes("<timestamp time=\"" + micro + "\" delay=\"0\"/>") };
    }

    // Digits only, so it holds none of the separators the game splits on ('/', ',', ';').
    string NewId()
    {
        lock (issuedIds)
        {
            string id;
            do id = random.Next(10000000, 100000000).ToString(); while (!issuedIds.Add(id));
            return id;
        }
    }

    // Stores the player's figure on the board named by its field; answers "id,value;..." best first, 50 at most.
    Reply Rank(string board, Dictionary<string, string> form)
    {
        string id = Field(form, "id");
        long value;
        if (string.IsNullOrEmpty(id) || id.IndexOfAny(new[] { ',', ';', '/' }) >= 0 || !long.TryParse(Field(form, board), out value))
            return Text(400, "error: needs id and " + board);
        lock (boards)
        {
            Dictionary<string, long> figures;
            if (!boards.TryGetValue(board, out figures)) boards[board] = figures = new Dictionary<string, long>();
            figures[id] = value;
            return Text(200, string.Join(";", figures.OrderByDescending(e => e.Value).ThenBy(e => e.Key, StringComparer.Ordinal).Take(50).Select(e => e.Key + "," + e.Value)));
        }
    }

    // Read by IxvatixInternalADAndNotice.OpenAD: [0] landscape ad image, [1] portrait, [2] unused,
    // [3] [4] ad link for others and for Chinese, [5] [6] notice image and link for Chinese, [7] [8] for others.
    static Reply Ads()
    {
        string site = "http://" + AdsHost;
        return Text(200, string.Join("|", site + "/ad-landscape.png", site + "/ad-portrait.png", "", site + "/ad-link", site + "/ad-link-cn",
            site + "/notice-cn.png", site + "/notice-link-cn", site + "/notice.png", site + "/notice-link"));
    }

    static readonly Dictionary<string, byte[]> images = new Dictionary<string, byte[]>
    {
        { "/ad-landscape.png", BlankPng(32, 18) }, { "/ad-portrait.png", BlankPng(18, 32) },
        { "/notice-cn.png", BlankPng(16, 16) }, { "/notice.png", BlankPng(16, 16) },
    };

    // A white RGB PNG of the given size.
    static byte[] BlankPng(int width, int height)
    {
        var pixels = new MemoryStream();
        using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            for (int y = 0; y < height; y++) { z.WriteByte(0); z.Write(Enumerable.Repeat((byte)255, width * 3).ToArray()); }
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
        Chunk(png, "IDAT", pixels.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        uint crc = 0xFFFFFFFF;
        foreach (byte b in typed)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
        }
        png.Write(BigEndian(data.Length));
        png.Write(typed);
        png.Write(BigEndian((int)~crc));
    }

    static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
}
