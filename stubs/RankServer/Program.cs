// Stand-in for the game's ranking server: HTTP on 127.0.0.1 (HttpListener), form fields in, JSON answers out.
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
using System.Web;

namespace RankServer
{
	public static class Program
	{
		static readonly JsonSerializerOptions Json =
			new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static int Main(string[] args)
		{
			int port;
			if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
			{
				Console.Error.WriteLine("usage: RankServer PORT [players.json]   (PORT 0 = any free port)");
				return 2;
			}
			RankStore store;
			try
			{
				store = new RankStore(args.Length == 2 ? RankStore.Load(args[1]) : null);
			}
			catch (Exception e) when (e is IOException || e is InvalidDataException || e is JsonException ||
				e is UnauthorizedAccessException)
			{
				Console.Error.WriteLine("RankServer: cannot load " + args[1] + ": " + e.Message);
				return 1;
			}

			var listener = new HttpListener();
			try
			{
				if (port == 0)
				{
					// HttpListener cannot take port 0: ask the system for a free port first
					var free = new TcpListener(IPAddress.Loopback, 0);
					free.Start();
					port = ((IPEndPoint)free.LocalEndpoint).Port;
					free.Stop();
				}
				listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				listener.Start();
			}
			catch (Exception e) when (e is HttpListenerException || e is SocketException)
			{
				Console.Error.WriteLine("RankServer: cannot listen on 127.0.0.1:" + port + ": " + e.Message);
				return 1;
			}
			Console.WriteLine("RankServer listening on http://127.0.0.1:" + port + "/");
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Serve(store, context);
				}
				catch (Exception e) when (e is HttpListenerException || e is IOException)
				{
					// the client went away: nothing to answer
				}
			}
		}

		// The action is the path; the fields come from the query string and then the form body (the body wins).
		static void Serve(RankStore store, HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string action = Uri.UnescapeDataString(request.Url.AbsolutePath.Trim('/'));
			NameValueCollection fields = HttpUtility.ParseQueryString(request.Url.Query);
			string body;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			NameValueCollection form = HttpUtility.ParseQueryString(body);
			foreach (string key in form.AllKeys)
				fields.Set(key, form[key]);

			int status = 200;
			string text;
			try
			{
				text = store.Handle(action, fields).ToJsonString(Json);
			}
			catch (RequestError e)
			{
				status = e.Status;
				text = new JsonObject { ["error"] = e.Message }.ToJsonString(Json);
			}
			string shown = string.Join(" ", fields.AllKeys.Select(k => k + "=" + fields[k]));
			Console.WriteLine(request.HttpMethod + " /" + action + (shown.Length > 0 ? " " + shown : "") + " -> " + status + " " + text);

			byte[] bytes = Encoding.UTF8.GetBytes(text);
			HttpListenerResponse response = context.Response;
			response.StatusCode = status;
			response.ContentType = "application/json; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}
	}
}
