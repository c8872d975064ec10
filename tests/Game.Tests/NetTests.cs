/*
 * Plays both ends of a loopback connection in one process. A thread stands in for the server: it
 * reads the client's first message, answers with a welcome and passes the next message to an
 * Rmi.Stub. The client side connects a CoreClientNet and pumps NetLoop until the join handler
 * fires. It then sends request_room_start through the Proxy, waits for the server thread to finish
 * and compares the fields the handler captured.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RemoteClass;
using Xunit;
using ZNet;

public class NetTests
{
	// A request the client sends with the game's Rmi.Proxy through the ZNet core (as CNetwork
	// does) is read back by an Rmi.Stub handler on the other end of a loopback connection with
	// the same field values: the message codes, the ZNet framing and RemoteClass.Marshaler agree.
	[Fact]
	public void RequestSentByProxyReachesStubWithSameFields()
	{
		// Port 0 lets the system choose a free port, which is read back for the client.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;

		Guid gotRoom = Guid.Empty;
		byte gotStatus = 0;
		List<RoomDataSync> gotSync = null;
		Rmi.Stub server = new Rmi.Stub();
		server.request_room_start = (remote, pkOption, roomID, status, syncdata) =>
		{
			gotRoom = roomID;
			gotStatus = status;
			gotSync = syncdata;
			return true;
		};
		Thread thread = new Thread(() =>
		{
			using (TcpClient tcp = listener.AcceptTcpClient())
			{
				NetworkStream stream = tcp.GetStream();
				PacketType type;
				CPackOption option;
				// The client's first message is read and not inspected; the welcome carrying a new
				// Guid is what the join wait below depends on.
				CMessage.Receive(stream, out type, out option);
				CMessage welcome = new CMessage();
				welcome.WriteStart(CoreClientNet.pkWelcome, CPackOption.Basic);
				ZNet.Marshaler.Write(welcome, Guid.NewGuid());
				welcome.Send(stream);

				CRecvedMsg rm = new CRecvedMsg();
				rm.msg = CMessage.Receive(stream, out rm.pkID, out rm.pkop);
				server.ProcessMsg(rm);
			}
		});
		thread.Start();

		CoreClientNet core = new CoreClientNet();
		Rmi.Proxy proxy = new Rmi.Proxy();
		core.Attach(proxy, new Rmi.Stub());
		bool joined = false;
		core.server_join_handler = (ConnectionInfo info) => { joined = true; };
		core.Connect("127.0.0.1", port, 0, 0, true, false);
		// Up to 500 passes of 10 ms (about 5 s); the core handles incoming messages only when
		// NetLoop is called here.
		for (int i = 0; i < 500 && !joined; i++)
		{
			core.NetLoop();
			Thread.Sleep(10);
		}
		Assert.True(joined);

		Guid room = Guid.NewGuid(), user = Guid.NewGuid(), other = Guid.NewGuid();
		RoomDataSync seat = new RoomDataSync();
		seat.userid = user;
		seat.username = "Alice";
		seat.usericon = 102;
		seat.background = 3;
		seat.autobot = true;
		seat.equip = new List<int> { 801, 1102 };
		seat.score[other] = 7;
		Assert.True(proxy.request_room_start(RemoteID.ToServer, CPackOption.Basic, room, 2, new List<RoomDataSync> { seat }));
		// The captured values are written on the server thread, so they are read only after Join
		// shows that the thread has finished.
		Assert.True(thread.Join(5000));
		core.Leave();
		listener.Stop();

		Assert.Equal(room, gotRoom);
		Assert.Equal(2, gotStatus);
		Assert.Single(gotSync);
		Assert.Equal(user, gotSync[0].userid);
		Assert.Equal("Alice", gotSync[0].username);
		Assert.Equal(102, gotSync[0].usericon);
		Assert.Equal(3, gotSync[0].background);
		Assert.True(gotSync[0].autobot);
		Assert.Equal(new List<int> { 801, 1102 }, gotSync[0].equip);
		Assert.Equal(7, gotSync[0].score[other]);
	}
}
