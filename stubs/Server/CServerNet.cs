// Stands in for the network side of the game's login, lobby and room servers: a TCP listener on
// loopback for each, one session per client that lasts across moves between them, and the ZNet
// stand-in's own control messages (hello/welcome, move/go). Game messages are handed to the
// game's Rmi.Stub, one at a time under one lock; answers go out through the game's Rmi.Proxy.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ZNet;

class CSession
{
	public Guid id = Guid.NewGuid();
	public CConn conn;
	public CUserData user;
	public RemoteClass.CRoom room;
}

class CConn
{
	public RemoteID remote;
	public TcpClient tcp;
	public int port;
	public CSession session;
}

class CServerNet
{
	public const int PORT_LOGIN = 20000, PORT_LOBBY = 22000, PORT_ROOM = 25000;

	public readonly object m_lock = new object();
	public Rmi.Proxy proxy = new Rmi.Proxy();
	public Rmi.Stub stub = new Rmi.Stub();
	public Action<CSession, int> onJoin;		// a session arrived on a port
	public Action<CSession, CConn> onClose;		// one of its connections closed

	Dictionary<RemoteID, CConn> m_conns = new Dictionary<RemoteID, CConn>();
	Dictionary<Guid, CSession> m_sessions = new Dictionary<Guid, CSession>();
	int m_iNext = 100;

	public CServerNet()
	{
		proxy.m_send = (remote, msg) =>
		{
			CConn conn;
			if (!m_conns.TryGetValue(remote, out conn)) return false;
			try { msg.Send(conn.tcp.GetStream()); } catch (Exception) { return false; }
			return true;
		};
	}

	public static string Name(int port)
	{
		return port == PORT_LOGIN ? "login" : port == PORT_LOBBY ? "lobby" : port == PORT_ROOM ? "room" : "?";
	}

	// CNetwork.Server numbers: 1 login, 2 lobby, 3 room.
	public static int PortOf(int server)
	{
		return server == 1 ? PORT_LOGIN : server == 2 ? PORT_LOBBY : server == 3 ? PORT_ROOM : 0;
	}

	public CSession Session(RemoteID remote)
	{
		CConn conn;
		return m_conns.TryGetValue(remote, out conn) ? conn.session : null;
	}

	public IEnumerable<CSession> Sessions()
	{
		return m_sessions.Values;
	}

	public void Listen(int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Thread thread = new Thread(() =>
		{
			while (true)
			{
				TcpClient tcp = listener.AcceptTcpClient();
				Thread reader = new Thread(() => Run(tcp, port));
				reader.IsBackground = true;
				reader.Start();
			}
		});
		thread.IsBackground = true;
		thread.Start();
	}

	// Tells the client to connect to another of the servers (asked for, or the client entering or
	// leaving a room).
	public void Go(CSession session, int port)
	{
		if (session.conn == null) return;
		CMessage msg = new CMessage();
		msg.WriteStart(CoreClientNet.pkGo, CPackOption.Basic);
		Marshaler.Write(msg, ((IPEndPoint)session.conn.tcp.Client.LocalEndPoint).Address.ToString());
		Marshaler.Write(msg, port);
		proxy.PacketSend(session.conn.remote, CPackOption.Basic, msg);
		Console.WriteLine("[" + Name(session.conn.port) + "] move to " + Name(port));
	}

	void Run(TcpClient tcp, int port)
	{
		CConn conn = new CConn();
		conn.tcp = tcp;
		conn.port = port;
		lock (m_lock)
		{
			conn.remote = (RemoteID)(m_iNext++);
			m_conns[conn.remote] = conn;
		}
		try
		{
			PacketType type;
			CPackOption option;
			CMessage msg;
			while ((msg = CMessage.Receive(tcp.GetStream(), out type, out option)) != null)
			{
				lock (m_lock)
				{
					if (type == CoreClientNet.pkHello) Hello(conn, msg);
					else if (type == CoreClientNet.pkMove) Move(conn, msg);
					else if (conn.session != null)
					{
						CRecvedMsg rm = new CRecvedMsg();
						rm.remote = conn.remote;
						rm.pkop = option;
						rm.msg = msg;
						rm.pkID = type;
						if (!stub.ProcessMsg(rm)) Console.WriteLine("[" + Name(port) + "] unknown message " + (int)type);
					}
				}
			}
		}
		catch (Exception e)
		{
			if (!(e is System.IO.IOException)) Console.WriteLine("[" + Name(port) + "] error: " + e);
		}
		lock (m_lock)
		{
			tcp.Close();
			m_conns.Remove(conn.remote);
			if (conn.session != null && onClose != null) onClose(conn.session, conn);
		}
	}

	void Hello(CConn conn, CMessage msg)
	{
		Guid id;
		Marshaler.Read(msg, out id);
		CSession session;
		if (!m_sessions.TryGetValue(id, out session))
		{
			session = new CSession();
			m_sessions[session.id] = session;
		}
		session.conn = conn;
		conn.session = session;

		CMessage welcome = new CMessage();
		welcome.WriteStart(CoreClientNet.pkWelcome, CPackOption.Basic);
		Marshaler.Write(welcome, session.id);
		proxy.PacketSend(conn.remote, CPackOption.Basic, welcome);
		Console.WriteLine("[" + Name(conn.port) + "] join" + (session.user == null ? string.Empty : " " + session.user.info.userNick));
		if (onJoin != null) onJoin(session, conn.port);
	}

	void Move(CConn conn, CMessage msg)
	{
		int server;
		Marshaler.Read(msg, out server);
		if (conn.session == null) return;
		Go(conn.session, PortOf(server));
	}
}
