// A plain stand-in of the game's HTTP server: JSON-RPC 2.0 on POST to the root path, served by
// System.Net.HttpListener on 127.0.0.1. No auth, no hardening.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	/// <summary>
	/// var server = new GameServerStandIn(port); server.Start(); ... server.Stop();
	/// Request: {"jsonrpc":"2.0","method":cmd,"params":{...},"id":n}; answer {"jsonrpc":"2.0","result":{cmd,status,...},"id":n},
	/// or "error" {code -32601} for an unknown method, -32700 for a body that is not JSON.
	/// </summary>
	public class GameServerStandIn : IDisposable
	{
		public const int DefaultPort = 8787;

		HttpListener listener;
		Task loop;
		readonly object gate = new object();

		public int Port { get; }
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }
		public GameState State { get; private set; }
		public GameCommands Commands { get; private set; }
		/// <summary>When set, the state is saved to this file after each request.</summary>
		public string StateFile { get; set; }
		/// <summary>Every request handled, as (method, params), for tests to read.</summary>
		public List<KeyValuePair<string, JsonObject>> Requests { get; } = new List<KeyValuePair<string, JsonObject>>();

		/// <summary>
		/// seedFile: a seed to load; "" looks for GameServer.seed.json next to the program, then seed.json in the current
		/// folder; null loads none. The env SPADES_SERVER_STATE names a state file, loaded when present.
		/// </summary>
		public GameServerStandIn(int port = DefaultPort, string seedFile = "", string stateFile = null)
		{
			Port = port;
			StateFile = stateFile ?? Environment.GetEnvironmentVariable("SPADES_SERVER_STATE");
			State = !string.IsNullOrEmpty(StateFile) && File.Exists(StateFile) ? GameState.Load(StateFile) : new GameState();
			if (seedFile == "") seedFile = FindSeed();
			if (!string.IsNullOrEmpty(seedFile) && File.Exists(seedFile)) State.LoadSeed(seedFile);
			Commands = new GameCommands(State);
		}

		/// <summary>The build copies seed.json next to the program as GameServer.seed.json (Photon's stand-in has a seed.json too).</summary>
		static string FindSeed()
		{
			foreach (string path in new[] { Path.Combine(AppContext.BaseDirectory, "GameServer.seed.json"), Path.Combine(Directory.GetCurrentDirectory(), "seed.json") })
				if (File.Exists(path)) return path;
			return null;
		}

		/// <summary>A free local port, for tests that start several servers.</summary>
		public static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		public void Start()
		{
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			loop = Task.Run(Loop);
		}

		public void Stop()
		{
			if (listener == null) return;
			try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) {}
			try { loop?.Wait(2000); } catch (AggregateException) {}
			listener = null;
		}

		public void Dispose() { Stop(); }

		async Task Loop()
		{
			while (listener != null && listener.IsListening) {
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Serve(ctx));
			}
		}

		void Serve(HttpListenerContext ctx)
		{
			string answer;
			int code = 200;
			try {
				if (ctx.Request.HttpMethod != "POST") { code = 405; answer = "POST a JSON-RPC 2.0 body to /"; }
				else {
					string body;
					using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
					answer = HandleJson(body);
				}
			}
			catch (Exception e) {
				code = 500;
				answer = e.ToString();
			}
			try {
				byte[] bytes = Encoding.UTF8.GetBytes(answer);
				ctx.Response.StatusCode = code;
				ctx.Response.ContentType = code == 200 ? "application/json" : "text/plain";
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
			catch (Exception) {}
		}

		/// <summary>One JSON-RPC exchange without HTTP: request text in, answer text out.</summary>
		public string HandleJson(string body)
		{
			JsonObject req;
			try { req = JsonNode.Parse(body) as JsonObject; }
			catch (JsonException) { req = null; }
			if (req == null) return RpcError(null, -32700, "Parse error");
			JsonNode id = req["id"]?.DeepClone();
			string method = req["method"] is JsonValue m && m.TryGetValue(out string s) ? s : null;
			if (method == null) return RpcError(id, -32600, "Invalid Request");
			JsonObject result = Call(method, req["params"] as JsonObject);
			if (result == null) return RpcError(id, -32601, "Method not found: " + method);
			return new JsonObject { ["jsonrpc"] = "2.0", ["result"] = result, ["id"] = id }.ToJsonString();
		}

		/// <summary>One call without HTTP or JSON-RPC: the result object, or null for an unknown method.</summary>
		public JsonObject Call(string method, JsonObject parameters)
		{
			lock (gate) {
				parameters = (JsonObject)(parameters?.DeepClone() ?? new JsonObject());
				Requests.Add(new KeyValuePair<string, JsonObject>(method, parameters));
				JsonObject result = Commands.Handle(method, parameters);
				if (!string.IsNullOrEmpty(StateFile)) State.Save(StateFile);
				return result;
			}
		}

		static string RpcError(JsonNode id, int code, string message)
		{
			return new JsonObject { ["jsonrpc"] = "2.0", ["error"] = new JsonObject { ["code"] = code, ["message"] = message }, ["id"] = id }.ToJsonString();
		}
	}
}
