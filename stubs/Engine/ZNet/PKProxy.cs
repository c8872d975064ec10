// Stand-in for the ZNet library's proxy and stub bases: the generated Rmi.Proxy sends through
// PKProxy.PacketSend, and a received message is handed to the attached PKStub.ProcessMsg.
using System;

namespace ZNet
{
	public class PKProxy
	{
		// Set by whoever carries the messages: CoreClientNet.Attach, or the server stand-in.
		public Func<RemoteID, CMessage, bool> m_send;

		public bool PacketSend(RemoteID remote, CPackOption pkOption, CMessage msg)
		{
			return m_send != null && m_send(remote, msg);
		}
	}

	public abstract class PKStub
	{
		public abstract bool ProcessMsg(CRecvedMsg rm);

		public void NeedImplement(string name)
		{
			Console.WriteLine("ZNet: no handler for " + name);
		}
	}

	public class CRecvedMsg
	{
		public RemoteID remote;
		public CPackOption pkop;
		public CMessage msg;
		public PacketType pkID;
	}
}
