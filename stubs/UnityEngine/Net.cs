// Stand-in for the Unity engine's WWW (a real HTTP POST of the form) and its Android bridge
// (no Android activity runs in this process, so there is no current activity).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient();
        volatile bool m_done;
        volatile string m_error;
        byte[] m_bytes;

        public WWW(string url, WWWForm form)
        {
            post(url, form);
        }

        async void post(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage response = await s_http.PostAsync(url, new FormUrlEncodedContent(form.m_fields)))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
            m_done = true;
        }

        public bool isDone { get { return m_done; } }
        public string error { get { return m_error; } }
        public byte[] bytes { get { return m_done ? m_bytes : null; } }
        public string text { get { return m_done && m_bytes != null ? Encoding.UTF8.GetString(m_bytes) : ""; } }

        /// <summary>
        /// Nothing is aborted or freed: the POST goes on and still sets its result, unlike Unity,
        /// where Dispose aborts an unfinished download.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaObject
    {
        protected string m_className;

        public AndroidJavaObject(string className, params object[] args)
        {
            // Only the class name is kept and the arguments are ignored, unlike Unity, which
            // creates the Java object here.
            m_className = className;
        }

        // No Java VM runs here: no static field has a value.
        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            throw new NotSupportedException("No Java VM to call " + m_className + "." + methodName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw new NotSupportedException("No Java VM to call " + m_className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
