// Stand-in for Unity's WWW and WWWForm: real HTTP, with the game's fixed server addresses mapped
// to this machine by the setting UNITY_URL_MAP ("from=to" URL prefixes, separated by spaces).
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

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Task request;
        private string mText = string.Empty;
        private byte[] mBytes = new byte[0];
        private string mError;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = MapUrl(url);
            request = Send(this.url, form);
        }

        public string url { get; private set; }

        public bool isDone { get { return request.IsCompleted; } }

        public string error { get { Wait(); return mError; } }

        public string text { get { Wait(); return mText; } }

        public byte[] bytes { get { Wait(); return mBytes; } }

        internal void Wait() { request.Wait(); }

        /// <summary>
        /// Dispose does nothing here, so the request runs on; Unity's WWW aborts a download still
        /// in progress when disposed.
        /// </summary>
        public void Dispose() { }

        public static string MapUrl(string url)
        {
            string map = Environment.GetEnvironmentVariable("UNITY_URL_MAP") ?? string.Empty;
            foreach (string pair in map.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0) continue;
                string from = pair.Substring(0, eq);
                if (url.StartsWith(from, StringComparison.Ordinal)) return pair.Substring(eq + 1) + url.Substring(from.Length);
            }
            return url;
        }

        private async Task Send(string target, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null
                    ? await client.GetAsync(target).ConfigureAwait(false)
                    : await client.PostAsync(target, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                mBytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                mText = System.Text.Encoding.UTF8.GetString(mBytes);
                if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                mError = e.GetBaseException().Message;
            }
        }
    }
}
