// Stand-in for the ZNet library's message types: a message is a byte buffer that starts with its
// packet type and pack option, and Marshaler writes and reads the primitive values in it.
using System;
using System.IO;
using System.Text;

namespace ZNet
{
	public enum PacketType { }

	public enum CPackOption { Basic }

	// Who a message is sent to or came from: the server, or (on the server) one client's number.
	public enum RemoteID { Server = 1, ToServer = 1 }

	public class CMessage
	{
		MemoryStream m_stream = new MemoryStream();
		public BinaryWriter writer;
		public BinaryReader reader;

		public CMessage()
		{
			writer = new BinaryWriter(m_stream, Encoding.UTF8);
			reader = new BinaryReader(m_stream, Encoding.UTF8);
		}

		public void WriteStart(PacketType type, CPackOption option)
		{
			m_stream.SetLength(0);
			writer.Write((int)type);
			writer.Write((byte)option);
		}

		// On the wire a message is its length (int32) and then its bytes.
		public void Send(Stream stream)
		{
			byte[] data = m_stream.ToArray();
			byte[] frame = new byte[4 + data.Length];
			BitConverter.GetBytes(data.Length).CopyTo(frame, 0);
			data.CopyTo(frame, 4);
			stream.Write(frame, 0, frame.Length);
		}

		// Reads one message from the stream, positioned after its type and option; null at the end.
		public static CMessage Receive(Stream stream, out PacketType type, out CPackOption option)
		{
			type = 0;
			option = CPackOption.Basic;
			byte[] head = ReadBytes(stream, 4);
			if (head == null) return null;
			byte[] data = ReadBytes(stream, BitConverter.ToInt32(head, 0));
			if (data == null) return null;

			CMessage msg = new CMessage();
			msg.m_stream.Write(data, 0, data.Length);
			msg.m_stream.Position = 0;
			type = (PacketType)msg.reader.ReadInt32();
			option = (CPackOption)msg.reader.ReadByte();
			return msg;
		}

		static byte[] ReadBytes(Stream stream, int count)
		{
			byte[] data = new byte[count];
			for (int done = 0; done < count; )
			{
				int n = stream.Read(data, done, count - done);
				if (n <= 0) return null;
				done += n;
			}
			return data;
		}
	}

	public static class Marshaler
	{
		public static void Write(CMessage msg, Guid value) { msg.writer.Write(value.ToByteArray()); }
		public static void Write(CMessage msg, string value) { msg.writer.Write(value ?? string.Empty); }
		public static void Write(CMessage msg, int value) { msg.writer.Write(value); }
		public static void Write(CMessage msg, byte value) { msg.writer.Write(value); }
		public static void Write(CMessage msg, bool value) { msg.writer.Write(value); }
		public static void Write(CMessage msg, short value) { msg.writer.Write(value); }
		public static void Write(CMessage msg, float value) { msg.writer.Write(value); }
		public static void Write(CMessage msg, long value) { msg.writer.Write(value); }

		public static void Read(CMessage msg, out Guid value) { value = new Guid(msg.reader.ReadBytes(16)); }
		public static void Read(CMessage msg, out string value) { value = msg.reader.ReadString(); }
		public static void Read(CMessage msg, out int value) { value = msg.reader.ReadInt32(); }
		public static void Read(CMessage msg, out byte value) { value = msg.reader.ReadByte(); }
		public static void Read(CMessage msg, out bool value) { value = msg.reader.ReadBoolean(); }
		public static void Read(CMessage msg, out short value) { value = msg.reader.ReadInt16(); }
		public static void Read(CMessage msg, out float value) { value = msg.reader.ReadSingle(); }
		public static void Read(CMessage msg, out long value) { value = msg.reader.ReadInt64(); }
	}
}
