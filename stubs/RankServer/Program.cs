// Stand-in for the game's ranking server: plain HTTP on 127.0.0.1, one request per connection, JSON answers.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

namespace RankServer
{
    public static class Program
    {
        private const int MaxHeader = 64 * 1024, MaxBody = 1024 * 1024;
        private static readonly object Lock = new object();
        private static readonly JsonSerializerOptions Json =
            new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private static RankStore _store;

        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: RankServer PORT [players.json]   (PORT 0 = any free port)");
                return 2;
            }
            try
            {
                _store = new RankStore(args.Length == 2 ? RankStore.Load(args[1]) : null);
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is JsonException ||
                                      e is UnauthorizedAccessException)
            {
                Console.Error.WriteLine("RankServer: cannot load " + args[1] + ": " + e.Message);
                return 1;
            }

            var listener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                listener.Start();
            }
            catch (SocketException e)
            {
                Console.Error.WriteLine("RankServer: cannot listen on 127.0.0.1:" + port + ": " + e.Message);
                return 1;
            }
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Console.WriteLine("RankServer listening on http://127.0.0.1:" + port + "/");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 10000;
                    Respond(stream);
                }
                catch (Exception e) when (e is IOException || e is SocketException)
                {
                    // the client went away: nothing to answer
                }
            }
        }

        private static void Respond(NetworkStream stream)
        {
            // The head: request line and headers, up to the blank line.
            var buffer = new MemoryStream();
            var chunk = new byte[8192];
            int headEnd;
            while ((headEnd = new ReadOnlySpan<byte>(buffer.GetBuffer(), 0, (int)buffer.Length).IndexOf("\r\n\r\n"u8)) < 0)
            {
                if (buffer.Length > MaxHeader) { Write(stream, 431, Error("request header too large")); return; }
                int n = stream.Read(chunk, 0, chunk.Length);
                if (n == 0) return;
                buffer.Write(chunk, 0, n);
            }
            byte[] data = buffer.GetBuffer();
            string[] lines = Encoding.ASCII.GetString(data, 0, headEnd).Split("\r\n");
            string[] requestLine = lines[0].Split(' ');
            if (requestLine.Length != 3) { Write(stream, 400, Error("bad request line")); return; }
            string method = requestLine[0], target = requestLine[1];

            long contentLength = 0;
            bool expectContinue = false, chunked = false;
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon <= 0) continue;
                string name = lines[i].Substring(0, colon).Trim().ToLowerInvariant();
                string value = lines[i].Substring(colon + 1).Trim();
                if (name == "content-length" && !long.TryParse(value, out contentLength))
                { Write(stream, 400, Error("bad content-length")); return; }
                if (name == "expect" && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase)) expectContinue = true;
                if (name == "transfer-encoding" && value.ToLowerInvariant().Contains("chunked")) chunked = true;
            }
            if (chunked) { Write(stream, 411, Error("send a content-length")); return; }
            if (contentLength < 0 || contentLength > MaxBody) { Write(stream, 413, Error("body too large")); return; }

            // The body: what came with the head, then the rest.
            var body = new MemoryStream();
            body.Write(data, headEnd + 4, (int)Math.Min(buffer.Length - headEnd - 4, contentLength));
            if (body.Length < contentLength && expectContinue)
                stream.Write("HTTP/1.1 100 Continue\r\n\r\n"u8);
            while (body.Length < contentLength)
            {
                int n = stream.Read(chunk, 0, (int)Math.Min(chunk.Length, contentLength - body.Length));
                if (n == 0) return;
                body.Write(chunk, 0, n);
            }
            string bodyText = Encoding.UTF8.GetString(body.ToArray());

            // The action is the path; the fields come from the query string and then the body.
            int q = target.IndexOf('?');
            string path = q < 0 ? target : target.Substring(0, q);
            string query = q < 0 ? "" : target.Substring(q + 1);
            string action = Uri.UnescapeDataString(path.Trim('/'));
            NameValueCollection fields = HttpUtility.ParseQueryString(query);
            if (method == "POST" && bodyText.Length > 0)
            {
                NameValueCollection form = HttpUtility.ParseQueryString(bodyText);
                foreach (string key in form.AllKeys) fields.Set(key, form[key]); // the body wins
            }

            int status = 200;
            string text;
            lock (Lock)
            {
                try
                {
                    if (method != "GET" && method != "POST") throw new RequestError(405, "use GET or POST");
                    text = _store.Handle(action, fields).ToJsonString(Json);
                }
                catch (RequestError e)
                {
                    status = e.Status;
                    text = Error(e.Message);
                }
            }
            string shown = string.Join(" ", fields.AllKeys.Select(k => k + "=" + fields[k]));
            Console.WriteLine(method + " /" + action + (shown.Length > 0 ? " " + shown : "") + " -> " + status + " " + text);
            Write(stream, status, text);
        }

        private static string Error(string message) => new JsonObject { ["error"] = message }.ToJsonString(Json);

        private static void Write(Stream stream, int status, string json)
        {
            string reason = status switch
            {
                200 => "OK", 400 => "Bad Request", 404 => "Not Found", 405 => "Method Not Allowed",
                411 => "Length Required", 413 => "Content Too Large", 431 => "Request Header Fields Too Large",
                _ => "Error",
            };
            byte[] body = Encoding.UTF8.GetBytes(json);
            string head = "HTTP/1.1 " + status + " " + reason + "\r\n" +
                          "Content-Type: application/json; charset=utf-8\r\n" +
                          "Content-Length: " + body.Length + "\r\n" +
                          "Connection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(body);
            stream.Flush();
        }
    }
}
