// Stand-in for Unity's WWW and WWWForm: a real HTTP GET, or a form-encoded POST, made synchronously
// when the WWW is created. When the environment variable WWW_BASE is set (e.g. http://127.0.0.1:8033),
// every request goes to that scheme, host and port, keeping the URL's path and query.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        // The body as text (also on an HTTP error status); "" when no answer came.
        public string text { get; private set; } = "";
        // null on success; the failure's message, or the status such as "404 Not Found".
        public string error { get; private set; }
        // Always true: the request has finished by the time the constructor returns.
        public bool isDone { get; private set; }
        public int bytesDownloaded { get; private set; }

        public WWW(string url)
        {
            Fetch(url, null);
        }

        public WWW(string url, WWWForm form)
        {
            Fetch(url, form);
        }

        private void Fetch(string url, WWWForm form)
        {
            try
            {
                using var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, Target(url));
                if (form != null)
                    request.Content = new FormUrlEncodedContent(form.fields);
                using HttpResponseMessage response = client.Send(request);
                byte[] bytes = response.Content.ReadAsByteArrayAsync().Result;
                text = Encoding.UTF8.GetString(bytes);
                bytesDownloaded = bytes.Length;
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                text = "";
                bytesDownloaded = 0;
                error = e.Message;
            }
            isDone = true;
        }

        // The address actually requested: url itself, or its path and query on WWW_BASE.
        private static Uri Target(string url)
        {
            string setting = Environment.GetEnvironmentVariable("WWW_BASE");
            bool absolute = Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
            if (string.IsNullOrEmpty(setting))
            {
                if (!absolute)
                    throw new ArgumentException("Malformed URL: " + url);
                return uri;
            }
            var baseUri = new Uri(setting);
            string pathAndQuery = absolute ? uri.PathAndQuery : "/" + url.TrimStart('/');
            return new Uri(baseUri.GetLeftPart(UriPartial.Authority) + pathAndQuery);
        }
    }
}
