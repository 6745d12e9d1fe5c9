// Stand-in of the Unity engine (WWW, WWWForm), written from the project's callers: real HTTP (GET, or POST of a form)
// or a file read (file:// URLs and plain paths), done in the background; isDone turns true when it ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>
    /// Starts the fetch on a background task from the constructor, reading a local file or sending
    /// a GET or form POST through one shared client; isDone is set last, after the bytes and error.
    /// </summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly string _url;
        private volatile bool _isDone;
        private byte[] _bytes;
        private string _error;

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            _url = url;
            Task.Run(() => Fetch(form));
        }

        private async Task Fetch(WWWForm form)
        {
            try
            {
                if (_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || !_url.Contains("://"))
                {
                    string path = _url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(_url).LocalPath : _url;
                    _bytes = File.ReadAllBytes(path);
                }
                else
                {
                    HttpResponseMessage resp = form == null
                        ? await _http.GetAsync(_url)
                        : await _http.PostAsync(_url, new FormUrlEncodedContent(form._fields));
                    _bytes = await resp.Content.ReadAsByteArrayAsync();
                    if (!resp.IsSuccessStatusCode) _error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _error = e.InnerException != null ? e.InnerException.Message : e.Message;
                _bytes = new byte[0];
            }
            _isDone = true;
        }

        public string url { get { return _url; } }
        public bool isDone { get { return _isDone; } }
        /// <summary>
        /// Jumps from 0 to 1, unlike Unity, which reports partial progress.
        /// </summary>
        public float progress { get { return _isDone ? 1f : 0f; } }
        public string error { get { return _isDone ? _error : null; } }
        public byte[] bytes { get { return _isDone ? _bytes : new byte[0]; } }
        public string text { get { return _isDone ? TextAsset.Utf8(_bytes) : ""; } }

        public void Dispose() { }
    }
}
