// Stand-in for the exercise's server (WCF over net.tcp), the gateway servers and the news server
// (HTTP), which can't be had here. Run with mono; see README, stubs/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text;
using System.Threading;
using System.Xml;
using QUAREFEN.Funkspiel.Common;

namespace FunkspielServer
{
    public static class Program
    {
        public static string DataFolder { get; private set; }

        public static Guid FunkspielId { get; private set; }

        public static string FunkspielName { get; private set; }

        private static int tcpPort = 8090;

        public static void Main(string[] args)
        {
            int httpPort = 8091;
            DataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "data");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--tcp-port": tcpPort = int.Parse(args[i + 1]); break;
                    case "--http-port": httpPort = int.Parse(args[i + 1]); break;
                    case "--data": DataFolder = Path.GetFullPath(args[i + 1]); break;
                }
            }

            var config = new XmlDocument();
            config.Load(Path.Combine(DataFolder, "server.config"));
            FunkspielId = new Guid(config.SelectSingleNode("Configuration/Id").InnerText);
            FunkspielName = config.SelectSingleNode("Configuration/Name").InnerText;
            Store.Load(DataFolder);

            var host = new ServiceHost(typeof(FunkspielService), new Uri("net.tcp://127.0.0.1:" + tcpPort + "/"));
            // Both endpoints share one listener: Mono's net.tcp opens one socket per listen address.
            var listenUri = new Uri("net.tcp://127.0.0.1:" + tcpPort + "/");
            var binding = ConnectionHelper.Binding;
            host.AddServiceEndpoint(typeof(IRemoteCommonService), binding, "CommonService", listenUri);
            host.AddServiceEndpoint(typeof(IRemoteErrorService), binding, "ErrorService", listenUri);
            foreach (ServiceEndpoint endpoint in host.Description.Endpoints)
            {
                foreach (OperationDescription operation in endpoint.Contract.Operations)
                {
                    var old = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                    if (old != null)
                    {
                        operation.Behaviors.Remove(old);
                    }
                    operation.Behaviors.Add(new KnownTypesBehavior(operation));
                }
            }
            // Mono's default throttle (ten sessions) would stop accepting clients that reconnect often.
            host.Description.Behaviors.Add(new ServiceThrottlingBehavior { MaxConcurrentCalls = 1000, MaxConcurrentSessions = 1000, MaxConcurrentInstances = 1000 });
            host.Open();
            object channelListener = host.ChannelDispatchers[0].Listener;
            channelListener = Field(channelListener, "inner_listener") ?? channelListener;
            channelListener.GetType().GetField("accepted_channels", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(channelListener, new NoChannels());

            var listener = new TcpListener(IPAddress.Loopback, httpPort);
            listener.Start();
            new Thread(() => Serve(listener)) { IsBackground = true }.Start();

            Log("ready");
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Log(string line)
        {
            Console.WriteLine(line);
            Console.Out.Flush();
        }

        /// <summary>
        /// Mono's WCF adds known types only to asynchronous operations: this serializer gets them for every one.
        /// </summary>
        private class KnownTypesBehavior : DataContractSerializerOperationBehavior
        {
            private readonly OperationDescription operation;

            public KnownTypesBehavior(OperationDescription operation) : base(operation)
            {
                this.operation = operation;
            }

            public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
            {
                return new DataContractSerializer(type, name, ns, knownTypes.Concat(operation.KnownTypes));
            }

            public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
            {
                return new DataContractSerializer(type, name, ns, knownTypes.Concat(operation.KnownTypes));
            }
        }

        private static object Field(object target, string name)
        {
            FieldInfo field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            return field == null ? null : field.GetValue(target);
        }

        /// <summary>
        /// Mono's net.tcp listener walks its list of accepted channels on each accept, unlocked, while
        /// ending sessions take their channels out of it. When the two meet, the accept throws and drops
        /// the connection it took, and that client waits out its open timeout. The list serves only that
        /// walk, so the stand-in keeps it empty.
        /// </summary>
        private class NoChannels : SynchronizedCollection<IDuplexSessionChannel>
        {
            protected override void InsertItem(int index, IDuplexSessionChannel item)
            {
            }
        }

        /// <summary>
        /// Answers the client's HTTP requests, which reach it as their proxy, by path and query.
        /// </summary>
        private static void Serve(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Answer(client)) { IsBackground = true }.Start();
            }
        }

        private static void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine() ?? string.Empty;
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }

                string[] parts = requestLine.Split(' ');
                string target = parts.Length > 1 ? parts[1] : "/";
                Uri uri = target.StartsWith("/") ? new Uri("http://localhost" + target) : new Uri(target);
                Dictionary<string, string> query = uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(pair => pair.Split(new[] { '=' }, 2))
                    .ToDictionary(pair => pair[0], pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : string.Empty);
                Log("HTTP " + uri);

                int status = 200;
                string body = string.Empty;
                string action;
                Guid id;
                if (query.TryGetValue("action", out action) && action == "get2")
                {
                    if (query.ContainsKey("id") && Guid.TryParse(query["id"], out id) && id == FunkspielId)
                    {
                        body = GatewayXml();
                    }
                }
                else if (action == "getall")
                {
                    body = "<Configuration><Gateways>" + GatewayXml() + "</Gateways></Configuration>";
                }
                else if (uri.AbsolutePath.StartsWith("/News/Plain", StringComparison.OrdinalIgnoreCase) && query.ContainsKey("category")
                    && File.Exists(Path.Combine(DataFolder, "news", Path.GetFileName(query["category"]) + ".txt")))
                {
                    body = File.ReadAllText(Path.Combine(DataFolder, "news", Path.GetFileName(query["category"]) + ".txt"));
                }
                else
                {
                    status = 404;
                }

                byte[] content = Encoding.UTF8.GetBytes(body);
                byte[] head = Encoding.ASCII.GetBytes(string.Format(
                    "HTTP/1.1 {0} {1}\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n",
                    status, status == 200 ? "OK" : "Not Found", content.Length));
                stream.Write(head, 0, head.Length);
                stream.Write(content, 0, content.Length);
            }
        }

        private static string GatewayXml()
        {
            return "<Gateway><Name>" + System.Security.SecurityElement.Escape(FunkspielName) + "</Name><Id>" + FunkspielId + "</Id><Status>Online</Status>"
                + "<Message></Message><ForwardTo>net.tcp://127.0.0.1:" + tcpPort + "/</ForwardTo></Gateway>";
        }
    }
}
