// A small replacement for the catalog server at catalog.example, serving the apps in the data file apps.txt and their icons.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class Program {
    // Each app: language, id, store link, icon path, name, description.
    private static List<string[]> apps = new List<string[]>();

    public static void Main(string[] args) {
        int port = args.Length > 0 ? int.Parse(args[0]) : 0;
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "apps.txt"))) {
            string[] fields = line.Split('|');
            if (fields.Length == 6) {
                apps.Add(fields);
            }
        }

        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("catalog server listening on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        // Serves until the process is killed.
        while (true) {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client));
        }
    }

    // One request per connection. The target may be relative ("/?CODE=...") or, when the server is
    // used as an HTTP proxy, absolute ("http://catalog.example/?CODE=...").
    private static void Serve(TcpClient client) {
        using (client) {
            try {
                client.ReceiveTimeout = 5000;
                client.SendTimeout = 5000;
                NetworkStream stream = client.GetStream();
                string[] request = ReadHead(stream).Split("\r\n")[0].Split(' ');
                Uri uri = null;
                if (request.Length != 3 || !Uri.TryCreate(request[1].StartsWith("/") ? "http://catalog.example" + request[1] : request[1], UriKind.Absolute, out uri)) {
                    Reply(stream, "400 Bad Request", "text/plain", Encoding.UTF8.GetBytes("bad request"));
                } else if (request[0] != "GET") {
                    Reply(stream, "405 Method Not Allowed", "text/plain", Encoding.UTF8.GetBytes("only GET"));
                } else if (uri.Scheme != "http" || uri.Host != "catalog.example") {
                    Reply(stream, "404 Not Found", "text/plain", Encoding.UTF8.GetBytes("unknown host"));
                } else if (uri.AbsolutePath == "/") {
                    Reply(stream, "200 OK", "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(Catalog(uri.Query)));
                } else {
                    string file = IconFile(Uri.UnescapeDataString(uri.AbsolutePath.Substring(1)));
                    if (file != null) {
                        Reply(stream, "200 OK", "image/png", File.ReadAllBytes(file));
                    } else {
                        Reply(stream, "404 Not Found", "text/plain", Encoding.UTF8.GetBytes("not found"));
                    }
                }
            } catch (Exception e) {
                Console.Error.WriteLine("catalog server: " + e.Message);
            }
        }
    }

    // The records for LANG, leaving out the asking app (CODE): "6|id|store|icon|name|desc|6|...".
    private static string Catalog(string query) {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        foreach (string pair in query.TrimStart('?').Split('&')) {
            string[] parts = pair.Split('=', 2);
            parameters[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "";
        }
        string lang = parameters.GetValueOrDefault("LANG", "");
        string code = parameters.GetValueOrDefault("CODE", "");

        List<string> records = new List<string>();
        foreach (string[] app in apps) {
            if (app[0] == lang && app[1] != code) {
                records.Add("6|" + string.Join("|", app, 1, 5));
            }
        }
        return string.Join("|", records);
    }

    // Only the icon paths named in the data file are served.
    private static string IconFile(string path) {
        foreach (string[] app in apps) {
            if (app[3] == path) {
                string file = Path.Combine(AppContext.BaseDirectory, path);
                return File.Exists(file) ? file : null;
            }
        }
        return null;
    }

    // Reads the request line and headers, up to the blank line; a GET has no body.
    private static string ReadHead(NetworkStream stream) {
        List<byte> head = new List<byte>();
        while (head.Count < 16384) {
            int b = stream.ReadByte();
            if (b < 0) {
                break;
            }
            head.Add((byte)b);
            int n = head.Count;
            if (n >= 4 && head[n - 4] == '\r' && head[n - 3] == '\n' && head[n - 2] == '\r' && head[n - 1] == '\n') {
                break;
            }
        }
        return Encoding.ASCII.GetString(head.ToArray());
    }

    private static void Reply(NetworkStream stream, string status, string contentType, byte[] body) {
        string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + contentType + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
        stream.Write(Encoding.ASCII.GetBytes(head));
        stream.Write(body);
        stream.Flush();
    }
}
