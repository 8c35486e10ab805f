// Stand-in for the Unity engine's WWW and WWWForm: real HTTP sent to the game-server stand-in
// (EngineSettings.ServerUrl replaces the scheme and host of every game URL; unset, nothing goes out).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
	}

	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<HttpResponseMessage> request;
		readonly DateTime deadline = DateTime.UtcNow.AddSeconds(10);
		readonly int startFrame = Time.frameCount;
		bool done;
		string _text = string.Empty, _error;

		public string url { get; private set; }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string server = EngineSettings.ServerUrl;
			if (string.IsNullOrEmpty(server)) { Finish(null, "Cannot resolve destination host (network unreachable)"); return; }
			Uri target;
			try { target = new Uri(server.TrimEnd('/') + new Uri(url).PathAndQuery); }
			catch (UriFormatException) { Finish(null, "Malformed URL"); return; }
			request = form == null ? client.GetAsync(target) : client.PostAsync(target, new FormUrlEncodedContent(form.fields));
		}

		void Finish(string text, string error) { _text = text ?? string.Empty; _error = error; done = true; }

		// Waits (bounded by the deadline) for the reply to come in.
		void Complete()
		{
			if (done) return;
			TimeSpan left = deadline - DateTime.UtcNow;
			try
			{
				if (!request.Wait(left > TimeSpan.Zero ? left : TimeSpan.Zero)) { Finish(null, "Request timeout"); return; }
				HttpResponseMessage reply = request.Result;
				string body = reply.Content.ReadAsStringAsync().Result;
				Finish(body, reply.IsSuccessStatusCode ? null : (int)reply.StatusCode + " " + reply.ReasonPhrase);
			}
			catch (AggregateException ex) { Finish(null, ex.InnerException?.Message ?? ex.Message); }
		}

		public bool isDone { get { Complete(); return done; } }
		public string text { get { Complete(); return _text; } }
		public string error { get { Complete(); return _error; } }

		// As in the engine, a yielded request takes at least one frame; the next frame has the reply.
		public override bool keepWaiting { get { return Time.frameCount == startFrame || !isDone; } }
	}
}
