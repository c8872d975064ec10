// Stand-in for the ZNet client core: one TCP connection to the game server at a time. Received
// messages and connection events wait in a queue until NetLoop runs them on the game's thread.
// A move between servers asks the server where to go (pkMove), and the server answers with the
// address (pkGo); the server may also send pkGo on its own, e.g. when the client enters a room.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace ZNet
{
	public class NetAddress
	{
		public string m_ip;
		public int m_port;
	}

	public class ConnectionInfo
	{
		public NetAddress addr;
		public bool moved;
	}

	public class ResultInfo { }

	public class CoreClientNet
	{
		// The stand-in's own control messages. Their types are negative, so a stub passes them over.
		public const PacketType pkHello = (PacketType)(-1);		// client: session id, empty for a new session
		public const PacketType pkWelcome = (PacketType)(-2);	// server: session id
		public const PacketType pkMove = (PacketType)(-3);		// client: number of the server it wants
		public const PacketType pkGo = (PacketType)(-4);		// server: ip, port (0: no such server)

		public Action<ConnectionInfo> server_join_handler;
		public Action<ConnectionInfo> server_leave_handler;
		public Action move_fail_handler;
		public Action<bool> server_connect_result_handler;
		public Action recovery_start_handler;
		public Action recovery_end_handler;
		public Action<ResultInfo> message_handler;

		// Why a link was opened decides what its join fires: Connect the connect result and join,
		// Move (pkGo, asked for or not) join with moved set, Recovery the recovery end.
		enum Reason { Connect, Move, Recovery }

		class Link
		{
			public TcpClient tcp = new TcpClient();
			public NetAddress addr;
			public Reason reason;
			public bool joined;
		}

		// The engine does not call the game idle while the newest core is busy (CNetwork makes a
		// new core on each reconnect and pumps only that one).
		static CoreClientNet s_current;
		static CoreClientNet() { UnityEngine.EngineLoop.AddBusyCheck(() => s_current != null && s_current.IsBusy()); }
		public CoreClientNet() { s_current = this; }

		PKProxy m_proxy;
		PKStub m_stub;
		Link m_link;
		NetAddress m_last;
		Guid m_session = Guid.Empty;
		List<CMessage> m_waiting = new List<CMessage>();
		ConcurrentQueue<Action> m_queue = new ConcurrentQueue<Action>();
		DateTime m_dtSend;
		bool m_bAnswer = true;

		public void Attach(PKProxy proxy, PKStub stub)
		{
			m_proxy = proxy;
			m_stub = stub;
			m_proxy.m_send = Send;
		}

		public void Connect(string addr, int port, int a, int b, bool c, bool d)
		{
			m_session = Guid.Empty;
			Open(addr, port, Reason.Connect);
		}

		public void ReConnect(string ip, int port)
		{
			Open(ip, port, Reason.Connect);
		}

		public void MoveToServer(int server)
		{
			if (m_link == null || !m_link.joined)
			{
				if (move_fail_handler != null) move_fail_handler();
				return;
			}
			CMessage msg = new CMessage();
			msg.WriteStart(pkMove, CPackOption.Basic);
			Marshaler.Write(msg, server);
			Send(RemoteID.ToServer, msg);
		}

		public void FastRecovery()
		{
			if (m_last == null) return;
			if (recovery_start_handler != null) recovery_start_handler();
			Open(m_last.m_ip, m_last.m_port, Reason.Recovery);
		}

		public void Leave()
		{
			Close();
			m_session = Guid.Empty;
		}

		// Connected, or on the way to another server (messages sent meanwhile wait for it).
		public bool IsNetworkConnect()
		{
			return m_link != null && (m_link.joined || m_link.reason == Reason.Move);
		}

		public void NetLoop()
		{
			Action action;
			while (m_queue.TryDequeue(out action)) action();
		}

		// Busy while events wait for NetLoop, a link is still connecting, or a message went out less
		// than a second ago and nothing has come back since.
		public bool IsBusy()
		{
			if (!m_queue.IsEmpty) return true;
			if (m_link != null && !m_link.joined) return true;
			return !m_bAnswer && (DateTime.Now - m_dtSend).TotalSeconds < 1.0;
		}

		bool Send(RemoteID remote, CMessage msg)
		{
			if (!IsNetworkConnect()) return false;
			m_dtSend = DateTime.Now;
			m_bAnswer = false;
			if (!m_link.joined)
			{
				m_waiting.Add(msg);
				return true;
			}
			try
			{
				msg.Send(m_link.tcp.GetStream());
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		void Open(string ip, int port, Reason reason)
		{
			Close();
			Link link = new Link();
			link.addr = new NetAddress();
			link.addr.m_ip = ip;
			link.addr.m_port = port;
			link.reason = reason;
			m_link = link;
			Guid session = m_session;
			Thread thread = new Thread(() => Run(link, session));
			thread.IsBackground = true;
			thread.Start();
		}

		void Close()
		{
			if (m_link == null) return;
			m_link.tcp.Close();
			m_link = null;
		}

		// The link's own thread: connect, say hello, then queue every message that arrives.
		void Run(Link link, Guid session)
		{
			try
			{
				if (!link.tcp.ConnectAsync(link.addr.m_ip, link.addr.m_port).Wait(5000)) throw new TimeoutException();
				NetworkStream stream = link.tcp.GetStream();
				CMessage hello = new CMessage();
				hello.WriteStart(pkHello, CPackOption.Basic);
				Marshaler.Write(hello, session);
				hello.Send(stream);

				PacketType type;
				CPackOption option;
				CMessage msg;
				while ((msg = CMessage.Receive(stream, out type, out option)) != null)
				{
					CRecvedMsg rm = new CRecvedMsg();
					rm.remote = RemoteID.Server;
					rm.pkop = option;
					rm.msg = msg;
					rm.pkID = type;
					m_queue.Enqueue(() => OnMessage(link, rm));
				}
			}
			catch (Exception)
			{
			}
			m_queue.Enqueue(() => OnClose(link));
		}

		void OnMessage(Link link, CRecvedMsg rm)
		{
			if (link != m_link) return;
			m_bAnswer = true;

			if (rm.pkID == pkWelcome)
			{
				Marshaler.Read(rm.msg, out m_session);
				link.joined = true;
				m_last = link.addr;
				foreach (CMessage msg in m_waiting) Send(RemoteID.ToServer, msg);
				m_waiting.Clear();
				OnJoin(link);
			}
			else if (rm.pkID == pkGo)
			{
				string ip;
				int port;
				Marshaler.Read(rm.msg, out ip);
				Marshaler.Read(rm.msg, out port);
				if (port == 0)
				{
					if (move_fail_handler != null) move_fail_handler();
					return;
				}
				Open(ip, port, Reason.Move);
			}
			else if (m_stub != null)
			{
				m_stub.ProcessMsg(rm);
			}
		}

		void OnJoin(Link link)
		{
			ConnectionInfo info = new ConnectionInfo();
			info.addr = link.addr;
			info.moved = (link.reason == Reason.Move);

			if (link.reason == Reason.Connect)
			{
				if (server_connect_result_handler != null) server_connect_result_handler(true);
				if (server_join_handler != null) server_join_handler(info);
			}
			else if (link.reason == Reason.Move)
			{
				if (server_join_handler != null) server_join_handler(info);
			}
			else if (recovery_end_handler != null)
			{
				recovery_end_handler();
			}
		}

		void OnClose(Link link)
		{
			if (link != m_link) return;
			m_link = null;
			m_waiting.Clear();

			if (!link.joined && link.reason == Reason.Connect)
			{
				if (server_connect_result_handler != null) server_connect_result_handler(false);
				return;
			}
			if (!link.joined && link.reason == Reason.Recovery)
			{
				if (recovery_end_handler != null) recovery_end_handler();
				return;
			}
			if (!link.joined && move_fail_handler != null) move_fail_handler();

			ConnectionInfo info = new ConnectionInfo();
			info.addr = link.addr;
			info.moved = false;
			if (server_leave_handler != null) server_leave_handler(info);
		}
	}
}
