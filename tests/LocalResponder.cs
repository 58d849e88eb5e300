using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>
    /// Plays the face server inside a test: an HTTP responder on a free port of 127.0.0.1 that answers each
    /// request with the headers and body the test gives, and keeps what it received.
    /// </summary>
    public sealed class LocalResponder : IDisposable
    {
        /// <summary>A request as received: path, JSON body and headers.</summary>
        public class Request
        {
            public string Path;
            public string Body;
            public WebHeaderCollection Headers;
        }

        /// <summary>An answer: the X-* headers to send and the body.</summary>
        public class Answer
        {
            public Dictionary<string, string> Headers = new Dictionary<string, string>();
            public string Body = "";
            public byte[] Bytes;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<Request, Answer> _answer;
        public readonly BlockingCollection<Request> Received = new BlockingCollection<Request>();

        public LocalResponder(Func<Request, Answer> answer)
        {
            _answer = answer;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; private set; }

        public string PortText { get { return Port.ToString(); } }

        /// <summary>An OK answer (X-Status 0) with the given body and extra headers ("name", "value", ...).</summary>
        public static Answer Ok(string body, params string[] headers)
        {
            var answer = new Answer { Body = body };
            answer.Headers["X-Status"] = "0";
            for (int i = 0; i + 1 < headers.Length; i += 2)
            {
                answer.Headers[headers[i]] = headers[i + 1];
            }
            return answer;
        }

        /// <summary>An NG answer (X-Status -1) with the given error code.</summary>
        public static Answer Ng(string errorCode)
        {
            var answer = new Answer();
            answer.Headers["X-Status"] = "-1";
            answer.Headers["X-Error-code"] = errorCode;
            return answer;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                var request = new Request { Path = context.Request.Url.AbsolutePath, Headers = (WebHeaderCollection)context.Request.Headers };
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    request.Body = reader.ReadToEnd();
                }
                Received.Add(request);
                Answer answer = _answer(request);
                foreach (var header in answer.Headers)
                {
                    context.Response.AddHeader(header.Key, header.Value);
                }
                byte[] bytes = answer.Bytes ?? Encoding.UTF8.GetBytes(answer.Body);
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
