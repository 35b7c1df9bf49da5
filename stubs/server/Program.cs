// Stands in for the game's content server. It serves the files of a web root (LevelPacks.txt,
// GameSettings.txt, level bundles, billboard images) at the paths the game builds from "Web Root",
// and answers the mailing-list sign-up (GET /Mailinglist/Addnew.php?FirstName=&LastName=&Email=)
// with "Success" or an error text, as ClientInteraction.AddEmailViaPHPScript expects. Every reply
// is HTTP/1.1 with Content-Length and Connection: close, which the game's Downloader needs.
// Usage: Server [--port N (80)] [--root DIR (www beside the project)] [--data DIR (data beside it)]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

/// <summary>
/// Main reads its arguments in pairs, listens on the loopback address only and gives each accepted
/// connection its own task, so sign-ups from parallel connections share one lock around the list
/// file. Handle reads the request head one byte at a time up to the blank line or 65536 bytes, cuts
/// an absolute target down to its path and unescapes it. The sign-up path is answered whatever the
/// method, any other non-GET request gets 405, and a file that is missing or lies outside the root
/// gets 404. Every answer goes through Reply, which writes the head and body and logs one console
/// line.
/// </summary>
public static class Program
{
    static string root, dataDir;
    static readonly object fileLock = new object();

    public static int Main(string[] args)
    {
        int port = 80;
        string projectDir = FindProjectDir();
        root = Path.Combine(projectDir, "www");
        dataDir = Path.Combine(projectDir, "data");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--root") root = args[i + 1];
            else if (args[i] == "--data") dataDir = args[i + 1];
            else { Console.Error.WriteLine("unknown argument " + args[i]); return 2; }
        }
        root = Path.GetFullPath(root);
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("Content server listening on http://127.0.0.1:" + port + "/ root " + root);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Handle(client));
        }
    }

    static string FindProjectDir()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (File.Exists(Path.Combine(d.FullName, "Server.csproj"))) return d.FullName;
        return Directory.GetCurrentDirectory();
    }

    static void Handle(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                // Request head, up to the blank line.
                List<byte> head = new List<byte>();
                while (head.Count < 65536 && !(head.Count >= 4 && head[head.Count - 4] == '\r' && head[head.Count - 3] == '\n' && head[head.Count - 2] == '\r' && head[head.Count - 1] == '\n'))
                {
                    int b = stream.ReadByte();
                    if (b < 0) return;
                    head.Add((byte)b);
                }
                string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
                string[] requestLine = lines[0].Split(' ');
                if (requestLine.Length < 2) { Reply(stream, "?", "?", 400, "Bad Request", "text/plain", Encoding.ASCII.GetBytes("Bad Request")); return; }
                string method = requestLine[0], target = requestLine[1];
                // An absolute-form target ("http://host/path") is reduced to its path.
                int scheme = target.IndexOf("://");
                if (scheme >= 0) { int slash = target.IndexOf('/', scheme + 3); target = slash < 0 ? "/" : target.Substring(slash); }
                int q = target.IndexOf('?');
                string path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
                string query = q < 0 ? string.Empty : target.Substring(q + 1);

                if (path.Equals("/Mailinglist/Addnew.php", StringComparison.OrdinalIgnoreCase))
                {
                    Reply(stream, method, target, 200, "OK", "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(SignUp(ParseForm(query))));
                    return;
                }
                if (method != "GET") { Reply(stream, method, target, 405, "Method Not Allowed", "text/plain", Encoding.ASCII.GetBytes("Method Not Allowed")); return; }
                string file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
                if (!file.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(file))
                {
                    Reply(stream, method, target, 404, "Not Found", "text/plain", Encoding.ASCII.GetBytes("Not Found"));
                    return;
                }
                Reply(stream, method, target, 200, "OK", ContentType(file), File.ReadAllBytes(file));
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException || ex is FormatException)
            {
                Console.WriteLine("connection error: " + ex.Message);
            }
        }
    }

    /// <summary>Stores a valid address and answers "Success"; any other reply is shown by the game as an error.</summary>
    static string SignUp(Dictionary<string, string> fields)
    {
        string email, firstName, lastName;
        fields.TryGetValue("Email", out email);
        fields.TryGetValue("FirstName", out firstName);
        fields.TryGetValue("LastName", out lastName);
        email = (email ?? string.Empty).Trim();
        if (!Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) return "Invalid email address";
        lock (fileLock)
        {
            Directory.CreateDirectory(dataDir);
            File.AppendAllText(Path.Combine(dataDir, "mailinglist.txt"), DateTime.UtcNow.ToString("u") + "\t" + (firstName ?? string.Empty).Trim() + "\t" + (lastName ?? string.Empty).Trim() + "\t" + email + "\n");
        }
        return "Success";
    }

    static Dictionary<string, string> ParseForm(string text)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = eq < 0 ? pair : pair.Substring(0, eq);
            string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
            fields[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
        }
        return fields;
    }

    static string ContentType(string file)
    {
        switch (Path.GetExtension(file).ToLowerInvariant())
        {
            case ".txt": return "text/plain; charset=utf-8";
            case ".png": return "image/png";
            case ".jpg": return "image/jpeg";
            default: return "application/octet-stream";
        }
    }

    static void Reply(NetworkStream stream, string method, string target, int status, string reason, string contentType, byte[] body)
    {
        string head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + contentType + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
        stream.Write(Encoding.ASCII.GetBytes(head));
        stream.Write(body);
        stream.Flush();
        Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + method + " " + target + " -> " + status + " (" + body.Length + " bytes)");
    }
}
