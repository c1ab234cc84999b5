using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Helper class for connections.
	/// </summary>
	public static class ConnectionHelper
	{
		/// <summary>
		/// Binding for the client.
		/// </summary>
		public static Binding Binding
		{
			get
			{
				// A new binding is created on every get, so a caller can change its copy without
				// affecting others.
				NetTcpBinding binding = new NetTcpBinding();
				binding.Security.Mode = SecurityMode.None;
				binding.MaxReceivedMessageSize = int.MaxValue;
				binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
				binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
				binding.MaxConnections = 1000;
				// On the service side, a session with no incoming message is closed after 24 hours
				// instead of the ten-minute WCF default.
				binding.ReceiveTimeout = new TimeSpan(24, 0, 0);
				return binding;
			}
		}

		/// <summary>
		/// Closes the specified channel.
		/// </summary>
		/// <param name="channel">The channel.</param>
		public static void CloseChannel(object channel)
		{
			// Anything that is not an ICommunicationObject becomes null and is ignored.
			CloseChannel(channel as ICommunicationObject);
		}

		/// <summary>
		/// Closes the specified channel.
		/// </summary>
		/// <param name="channel">The channel.</param>
		public static void CloseChannel(ICommunicationObject channel)
		{
			if (channel == null)
				return;

			// Close throws on a faulted channel, so that channel is aborted directly. If Close
			// fails with a communication or timeout error, Abort still releases the channel. Other
			// exceptions propagate.
			if (channel.State != CommunicationState.Faulted)
			{
				try
				{
					channel.Close();
				}
				catch (CommunicationException)
				{
					channel.Abort();
				}
				catch (TimeoutException)
				{
					channel.Abort();
				}
			}
			else
				channel.Abort();
		}
	}
}
