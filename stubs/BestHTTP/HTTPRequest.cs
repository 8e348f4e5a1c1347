// Stand-in for the BestHTTP client (HTTPRequest, HTTPResponse, HTTPMethods, HTTPManager), doing
// real HTTP with System.Net. Each request runs on a pool thread; its callback is posted to the
// engine's frame loop (UnityEngine.EngineLoop) and runs there exactly once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;

namespace BestHTTP
{
    /// <summary>
    /// This stub has only five methods. BestHTTP's HTTPMethods also includes others, such as Patch
    /// and Options.
    /// </summary>
    public enum HTTPMethods
    {
        Get,
        Head,
        Post,
        Put,
        Delete
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public static class HTTPManager
    {
        /// <summary>Prepares the HTTP layer; calling it again changes nothing.</summary>
        public static void Setup()
        {
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.DefaultConnectionLimit = Math.Max(ServicePointManager.DefaultConnectionLimit, 4);
        }
    }

    /// <summary>
    /// This stub carries only the status code and the body text. BestHTTP's HTTPResponse also
    /// exposes the raw Data bytes, the Headers and IsSuccess.
    /// </summary>
    public class HTTPResponse
    {
        internal HTTPResponse(int statusCode, string dataAsText)
        {
            StatusCode = statusCode;
            DataAsText = dataAsText;
        }

        public int StatusCode { get; }

        /// <summary>The body as UTF-8 text; "" when empty.</summary>
        public string DataAsText { get; }
    }

    public class HTTPRequest
    {
        /// <summary>
        /// This stub uses one fixed 20-second limit for the whole exchange. BestHTTP's request has
        /// settable ConnectTimeout and Timeout properties, which default to 20 and 60 seconds.
        /// </summary>
        private const int TimeoutMs = 20000;
        private readonly Uri uri;
        private readonly HTTPMethods method;
        private readonly bool keepAlive;
        private readonly OnRequestFinishedDelegate callback;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private int sent;

        /// <summary>
        /// This stub ignores disableCache and never caches anything. BestHTTP stores the flag in
        /// the request's DisableCache property.
        /// </summary>
        public HTTPRequest(Uri uri, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            method = methodType;
            keepAlive = isKeepAlive;
            this.callback = callback;
        }

        public byte[] RawData { get; set; }

        /// <summary>The cause of a failed request (the response is then null).</summary>
        public Exception Exception { get; private set; }

        /// <summary>Copies the entries as headers; entries with empty values are skipped.</summary>
        public void SetHeaderList(Dictionary<string, string> headerList)
        {
            lock (headers)
            {
                foreach (KeyValuePair<string, string> pair in headerList)
                {
                    if (!string.IsNullOrEmpty(pair.Value))
                    {
                        headers[pair.Key] = pair.Value;
                    }
                }
            }
        }

        /// <summary>Starts the request and returns at once; a second call does nothing.</summary>
        public void Send()
        {
            // This stub returns nothing, whereas BestHTTP's Send returns the request itself.
            if (Interlocked.Exchange(ref sent, 1) == 0)
            {
                HTTPManager.Setup();
                ThreadPool.QueueUserWorkItem(_ => Run());
            }
        }

        private void Run()
        {
            HTTPResponse response = null;
            try
            {
                response = Fetch();
            }
            catch (Exception e)
            {
                Exception = e;
            }
            EngineLoop.Post(() => callback?.Invoke(this, response));
        }

        private HTTPResponse Fetch()
        {
            HttpWebRequest web = (HttpWebRequest)WebRequest.Create(uri);
            web.Method = method.ToString().ToUpperInvariant();
            web.KeepAlive = keepAlive;
            web.Timeout = TimeoutMs;
            web.ReadWriteTimeout = TimeoutMs;
            web.ServicePoint.Expect100Continue = false;
            web.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            lock (headers)
            {
                foreach (KeyValuePair<string, string> pair in headers)
                {
                    SetHeader(web, pair.Key, pair.Value);
                }
            }
            if (method == HTTPMethods.Post || method == HTTPMethods.Put || RawData != null)
            {
                byte[] body = RawData ?? new byte[0];
                web.ContentLength = body.Length;
                using (Stream stream = web.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            HttpWebResponse answer;
            try
            {
                answer = (HttpWebResponse)web.GetResponse();
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                answer = (HttpWebResponse)e.Response;
            }
            using (answer)
            using (Stream stream = answer.GetResponseStream())
            using (MemoryStream data = new MemoryStream())
            {
                stream.CopyTo(data);
                return new HTTPResponse((int)answer.StatusCode, Encoding.UTF8.GetString(data.ToArray()));
            }
        }

        private static void SetHeader(HttpWebRequest web, string name, string value)
        {
            switch (name.ToLowerInvariant())
            {
                case "user-agent":
                    web.UserAgent = value;
                    break;
                case "content-type":
                    web.ContentType = value;
                    break;
                case "accept":
                    web.Accept = value;
                    break;
                case "referer":
                    web.Referer = value;
                    break;
                default:
                    web.Headers[name] = value;
                    break;
            }
        }
    }
}
