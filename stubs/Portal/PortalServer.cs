// Stand-in for the management portal: the SOAP 1.1 document/literal service "managementsvc"
// (urn:managementsvc) with real sessions. Each message it is sent is decoded with the
// replacement message library and kept and printed as one line: the class name and the
// message as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using message;
using Newtonsoft.Json;

namespace PortalStandIn
{
    public class ReceivedMessage
    {
        public string MessageClass;
        public object Message;
        public string Json;
    }

    public class PortalServer : IDisposable
    {
        private const string Namespace = "urn:managementsvc";
        private readonly HttpListener m_listener = new HttpListener();
        private readonly HashSet<string> m_sessions = new HashSet<string>();
        private readonly List<ReceivedMessage> m_received = new List<ReceivedMessage>();
        private readonly Thread m_thread;

        /// <summary>
        /// Prints each line it would keep; the console program sets it to Console.WriteLine.
        /// </summary>
        public Action<string> Print = line => { };

        public PortalServer(string url)
        {
            Uri uri = new Uri(url);
            m_listener.Prefixes.Add(uri.Scheme + "://" + uri.Host + ":" + uri.Port + "/");
            m_listener.Start();
            m_thread = new Thread(Serve) { IsBackground = true };
            m_thread.Start();
        }

        /// <summary>
        /// A copy of every message decoded so far, oldest first.
        /// </summary>
        public List<ReceivedMessage> Received
        {
            get { lock (m_received) return new List<ReceivedMessage>(m_received); }
        }

        /// <summary>
        /// Ends every session, as if each had been stopped, so that the next message is refused.
        /// </summary>
        public void EndSessions()
        {
            lock (m_sessions) m_sessions.Clear();
        }

        public void Dispose()
        {
            m_listener.Close();
        }

        private void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    XmlDocument request = new XmlDocument();
                    request.Load(context.Request.InputStream);
                    XmlElement call = (XmlElement)request.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0].FirstChild;
                    Reply(context, call.LocalName + "Response", Answer(call));
                }
                catch (Exception exception)
                {
                    Print("bad request: " + exception.Message);
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
            }
        }

        private string[] Answer(XmlElement call)
        {
            string sessionId = Field(call, "SessionID");
            switch (call.LocalName)
            {
                case "StartSession":
                    string newSession = Guid.NewGuid().ToString("N");
                    lock (m_sessions) m_sessions.Add(newSession);
                    Print("StartSession " + newSession);
                    return new[] { "ErrorCode", ((int)EnumReturnValues.Success).ToString(), "SessionID", newSession };
                case "StopSession":
                    bool known;
                    lock (m_sessions) known = m_sessions.Remove(sessionId ?? "");
                    Print("StopSession " + sessionId);
                    return new[] { "ErrorCode", ((int)(known ? EnumInterfaceErrorCodes.IEC_Success : EnumInterfaceErrorCodes.IEC_SessionNotFound)).ToString() };
                case "SendMessage":
                    return new[] { "ErrorCode", ((int)Receive(sessionId, Field(call, "MessageClass"), Field(call, "MessageInput"))).ToString(), "MessageOutput", "" };
                default:
                    throw new InvalidOperationException("unknown operation " + call.LocalName);
            }
        }

        private EnumInterfaceErrorCodes Receive(string sessionId, string messageClass, string messageInput)
        {
            lock (m_sessions)
            {
                if (sessionId == null || !m_sessions.Contains(sessionId))
                {
                    Print("SendMessage refused: session not found");
                    return EnumInterfaceErrorCodes.IEC_SessionNotFound;
                }
            }
            Type type = messageClass == null ? null : typeof(EnumReturnValues).Assembly.GetType(messageClass);
            if (type == null)
            {
                Print("SendMessage refused: unknown message class " + messageClass);
                return EnumInterfaceErrorCodes.IEC_UnknownMessageClass;
            }
            object message;
            try
            {
                message = ProtoBuf.Serializer.NonGeneric.Deserialize(type, new MemoryStream(Convert.FromBase64String(messageInput ?? "")));
            }
            catch (Exception exception)
            {
                Print("SendMessage refused: " + exception.Message);
                return EnumInterfaceErrorCodes.IEC_InvalidMessage;
            }
            ReceivedMessage received = new ReceivedMessage { MessageClass = messageClass, Message = message, Json = JsonConvert.SerializeObject(message) };
            lock (m_received) m_received.Add(received);
            Print(received.MessageClass + " " + received.Json);
            return EnumInterfaceErrorCodes.IEC_Success;
        }

        private static string Field(XmlElement call, string name)
        {
            XmlNodeList nodes = call.GetElementsByTagName(name, Namespace);
            return nodes.Count == 0 || ((XmlElement)nodes[0]).GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance") == "true" ? null : nodes[0].InnerText;
        }

        private static void Reply(HttpListenerContext context, string element, string[] fields)
        {
            StringBuilder body = new StringBuilder();
            for (int i = 0; i < fields.Length; i += 2)
                body.AppendFormat("<{0}>{1}</{0}>", fields[i], System.Security.SecurityElement.Escape(fields[i + 1]));
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
                + element + " xmlns=\"" + Namespace + "\">" + body + "</" + element + "></soap:Body></soap:Envelope>");
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
