// Stand-in for Unity's engine: WWW and WWWForm as real HTTP (HttpClient), asynchronous; a coroutine yielding a WWW resumes once it is done.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        /// <summary>application/x-www-form-urlencoded</summary>
        public byte[] data
        {
            get
            {
                var parts = fields.ConvertAll(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
                return Encoding.UTF8.GetBytes(string.Join("&", parts));
            }
        }
    }

    /// <summary>POST with a form. error is null on success, else a message (also for a status outside 2xx);
    /// a request gives up after 10 s. While requests are in flight the host paces its frames in real time (at most 1/60 s
    /// of waiting a frame), as the player would, so a local server's answer arrives within a frame or two.</summary>
    public class WWW
    {
        sealed class Result { public byte[] bytes = new byte[0]; public string error; }

        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static readonly List<WWW> pending = new List<WWW>();
        readonly Task<Result> task;

        public WWW(string url, WWWForm form)
        {
            task = Fetch(url, form.data);
            pending.Add(this);
        }

        static async Task<Result> Fetch(string url, byte[] post)
        {
            var r = new Result();
            try
            {
                using var req = new HttpRequestMessage(HttpMethod.Post, url);
                req.Content = new ByteArrayContent(post);
                req.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                using var resp = await client.SendAsync(req).ConfigureAwait(false);
                r.bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!resp.IsSuccessStatusCode) r.error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (TaskCanceledException) { r.error = "Request timed out"; }
            catch (Exception e) { r.error = e.Message; }
            return r;
        }

        Result Done => task.IsCompleted ? task.Result : null;
        public bool isDone => task.IsCompleted;
        public string error => Done?.error;
        public string text => Done == null ? "" : Encoding.UTF8.GetString(Done.bytes);

        /// <summary>Waits (at most the given real seconds in all) for requests still in flight.</summary>
        internal static void AwaitPending(float seconds)
        {
            pending.RemoveAll(w => w.isDone);
            if (pending.Count == 0) return;
            var clock = Stopwatch.StartNew();
            foreach (var w in pending.ToArray())
            {
                int left = (int)(seconds * 1000) - (int)clock.ElapsedMilliseconds;
                if (left <= 0) break;
                w.task.Wait(left);
            }
            pending.RemoveAll(w => w.isDone);
        }

        internal static void Reset() => pending.Clear();
    }
}
