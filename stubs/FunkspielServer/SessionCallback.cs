// Stand-in server (see Program.cs): sends the callback operations of one session.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Xml;
using QUAREFEN.Funkspiel.Common;

namespace FunkspielServer
{
    /// <summary>
    /// Mono's callback proxy for a callback contract made of several base contracts knows only the
    /// first one's operations, under a wrong action. This sends each callback as a message of its
    /// own, with the action and parameters the service contract describes, on the session's channel.
    /// </summary>
    public class SessionCallback : IRemoteCommonCallback
    {
        private readonly IDuplexSessionChannel channel;
        private readonly ContractDescription contract;
        private readonly MessageVersion version;
        private readonly List<Type> knownTypes;

        public SessionCallback(OperationContext context)
        {
            channel = Transport(context);
            contract = context.Host.Description.Endpoints.First(endpoint => endpoint.Contract.ContractType == typeof(IRemoteCommonService)).Contract;
            version = context.IncomingMessageVersion;
            knownTypes = contract.Operations.SelectMany(item => item.KnownTypes).Distinct().ToList();
        }

        /// <summary>
        /// Finds the session's transport channel behind the context's proxy and ends it with its session:
        /// Mono accepts no further connection while a dropped session's channel is still listed, nor does it
        /// read a new session on the connection of an ended one, which a client may take from its pool.
        /// </summary>
        public static IDuplexSessionChannel Transport(OperationContext context)
        {
            IDuplexSessionChannel channel = null;
            object current = RemotingServices.IsTransparentProxy(context.Channel) ? RemotingServices.GetRealProxy(context.Channel) : (object)context.Channel;
            while (channel == null && current != null)
            {
                channel = current as IDuplexSessionChannel;
                FieldInfo field = null;
                for (Type type = current.GetType(); field == null && type != null; type = type.BaseType)
                {
                    field = type.GetField("channel", BindingFlags.Instance | BindingFlags.NonPublic);
                }
                current = field == null ? null : field.GetValue(current);
            }
            if (channel == null)
            {
                return null;
            }
            channel.Faulted += (sender, e) => channel.Abort();
            channel.Closed += (sender, e) => ((TcpClient)channel.GetType().GetProperty("TcpClient", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(channel, null)).Close();
            return channel;
        }

        public bool IsOpen
        {
            get { return channel != null && channel.State == CommunicationState.Opened; }
        }

        private void Send(string operationName, params object[] parameters)
        {
            OperationDescription operation = contract.Operations.Find(operationName);
            MessageDescription description = operation.Messages[0];
            channel.Send(Message.CreateMessage(version, description.Action, new ParametersWriter(description, parameters, knownTypes)));
        }

        private class ParametersWriter : BodyWriter
        {
            private readonly MessageDescription description;
            private readonly object[] parameters;
            private readonly List<Type> knownTypes;

            public ParametersWriter(MessageDescription description, object[] parameters, List<Type> knownTypes) : base(true)
            {
                this.description = description;
                this.parameters = parameters;
                this.knownTypes = knownTypes;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                writer.WriteStartElement(description.Body.WrapperName, description.Body.WrapperNamespace);
                for (int i = 0; i < parameters.Length; i++)
                {
                    MessagePartDescription part = description.Body.Parts[i];
                    new DataContractSerializer(part.Type, part.Name, part.Namespace, knownTypes).WriteObject(writer, parameters[i]);
                }
                writer.WriteEndElement();
            }
        }

        public void OnCollectionChanged(CollectionChangedInfo info, GenericServiceType type)
        {
            Send("OnCollectionChanged", info, type);
        }

        public void Inform(string message)
        {
            Send("Inform", message);
        }

        public void PartSuccessfull(byte[] part, int partNumber)
        {
            Send("PartSuccessfull", part, partNumber);
        }

        public void Part(byte[] part)
        {
            Send("Part", part);
        }

        public void Finished(string fileName, bool isLastFile)
        {
            Send("Finished", fileName, isLastFile);
        }
    }
}
