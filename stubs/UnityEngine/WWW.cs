// Stand-in for the engine's WWW and WWWForm: a real HTTP POST through System.Net.Http. The client
// honours the standard http_proxy setting, which is how a run points a fixed server address at a
// server on this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW
    {
        internal static int inFlight;
        static HttpClient client;

        Task<string> request;
        string answer;
        string failure;

        public WWW(string url, WWWForm form)
        {
            if (client == null)
            {
                // Requests give up after 30 seconds and report the timeout through error, while
                // the engine's WWW sets no time limit of its own.
                client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
            }
            Interlocked.Increment(ref inFlight);
            request = Post(url, form);
        }

        async Task<string> Post(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                }
                return body;
            }
            finally
            {
                Interlocked.Decrement(ref inFlight);
            }
        }

        public bool isDone
        {
            get
            {
                if (!request.IsCompleted)
                {
                    return false;
                }
                if (answer == null && failure == null)
                {
                    if (request.IsFaulted)
                    {
                        failure = request.Exception.GetBaseException().Message;
                    }
                    else
                    {
                        answer = request.Result;
                    }
                }
                return true;
            }
        }

        public string data
        {
            get { return isDone && answer != null ? answer : string.Empty; }
        }

        public string error
        {
            get { return isDone ? failure : null; }
        }
    }
}
