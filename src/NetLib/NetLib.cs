using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NetLib
{
	/// <summary>
	/// 네트워크 로그 알림 (sender, 메시지, 레벨)
	/// </summary>
	public delegate void NetworkNotifier(object sender, string msg, int level);

	/// <summary>
	/// PVP/채팅 서버와 주고받는 패킷 하나. m_SUB 는 PVPPacket.SUB / ChatPacket.SUB 값,
	/// m_Message 는 JsonMapper.ToPacketJson 이 만든 문자열.
	/// 전송 형식: [본문 길이 int32 LE][SUB int32 LE][본문 UTF-8 바이트]
	/// </summary>
	public class Packet
	{
		public const int HEADER_SIZE = 8;
		public const int MAX_BODY_SIZE = 1024 * 1024;

		public int m_SUB;
		public string m_Message = string.Empty;

		public Packet(int sub)
		{
			m_SUB = sub;
		}

		public byte[] ToBytes()
		{
			byte[] body = Encoding.UTF8.GetBytes(m_Message ?? string.Empty);
			byte[] buff = new byte[HEADER_SIZE + body.Length];
			BitConverter.GetBytes(body.Length).CopyTo(buff, 0);
			BitConverter.GetBytes(m_SUB).CopyTo(buff, 4);
			body.CopyTo(buff, HEADER_SIZE);
			return buff;
		}
	}

	/// <summary>
	/// 접속된 소켓 하나. Listen 후 수신 스레드가 패킷을 읽어 Client.ProcessPacket 으로 넘긴다.
	/// </summary>
	public class Connection
	{
		public Socket m_Socket;
		public string m_LastError = string.Empty;
		public event NetworkNotifier NotiEvent;

		private Client m_Client;
		private Action m_OnConnected;
		private Action m_OnDisconnected;
		private Thread m_RecvThread;
		private readonly object m_SendLock = new object();
		private volatile bool m_Closed;

		public Connection(Socket socket, Client client, Action onConnected, Action onDisconnected)
		{
			m_Socket = socket;
			m_Client = client;
			m_OnConnected = onConnected;
			m_OnDisconnected = onDisconnected;
		}

		public bool IsAlive
		{
			get { return !m_Closed && m_Socket != null && m_Socket.Connected; }
		}

		public void Start()
		{
			if (m_OnConnected != null)
				m_OnConnected();

			m_RecvThread = new Thread(RecvLoop);
			m_RecvThread.IsBackground = true;
			m_RecvThread.Start();
		}

		public bool Send(Packet packet)
		{
			if (!IsAlive)
			{
				m_LastError = "not connected";
				return false;
			}

			try
			{
				byte[] buff = packet.ToBytes();
				lock (m_SendLock)
				{
					int sent = 0;
					while (sent < buff.Length)
						sent += m_Socket.Send(buff, sent, buff.Length - sent, SocketFlags.None);
				}
				return true;
			}
			catch (Exception e)
			{
				m_LastError = e.Message;
				Notify("Send failed: " + e.Message, 2);
				return false;
			}
		}

		/// <summary>
		/// 소켓을 닫는다. notify 가 true 이면 접속 종료 콜백을 부른다.
		/// </summary>
		public void Close(bool notify)
		{
			if (m_Closed)
				return;
			m_Closed = true;

			try
			{
				if (m_Socket.Connected)
					m_Socket.Shutdown(SocketShutdown.Both);
			}
			catch (Exception) { }
			m_Socket.Close();

			if (notify && m_OnDisconnected != null)
				m_OnDisconnected();
		}

		private void RecvLoop()
		{
			byte[] header = new byte[Packet.HEADER_SIZE];
			try
			{
				while (!m_Closed)
				{
					if (!ReadFully(header, header.Length))
						break;

					int length = BitConverter.ToInt32(header, 0);
					int sub = BitConverter.ToInt32(header, 4);
					if (length < 0 || length > Packet.MAX_BODY_SIZE)
					{
						m_LastError = "bad packet length " + length;
						break;
					}

					byte[] body = new byte[length];
					if (!ReadFully(body, length))
						break;

					Packet packet = new Packet(sub);
					packet.m_Message = Encoding.UTF8.GetString(body);
					m_Client.Dispatch(packet);
				}
			}
			catch (Exception e)
			{
				if (!m_Closed)
				{
					m_LastError = e.Message;
					Notify("Receive failed: " + e.Message, 2);
				}
			}

			Close(true);
		}

		private bool ReadFully(byte[] buff, int length)
		{
			int read = 0;
			while (read < length)
			{
				int n = m_Socket.Receive(buff, read, length - read, SocketFlags.None);
				if (n <= 0)
					return false;
				read += n;
			}
			return true;
		}

		private void Notify(string msg, int level)
		{
			if (NotiEvent != null)
				NotiEvent(this, msg, level);
		}
	}

	/// <summary>
	/// PVPClient, ChatClient 의 베이스. 받은 패킷은 수신 스레드에서 ProcessPacket 으로 들어온다.
	/// </summary>
	public class Client
	{
		protected Connection m_Connection;

		public Client()
		{
		}

		public void SetConnection(Connection connection)
		{
			m_Connection = connection;
		}

		/// <summary>
		/// 수신을 시작한다.
		/// </summary>
		public void Listen()
		{
			if (m_Connection != null)
				m_Connection.Start();
		}

		/// <summary>
		/// 접속을 끊는다. notify 가 true 이면 접속 종료 콜백이 불린다.
		/// </summary>
		public void Disconnect(bool notify)
		{
			Connection connection = m_Connection;
			if (connection != null)
				connection.Close(notify);
		}

		internal void Dispatch(Packet packet)
		{
			ProcessPacket(packet);
		}

		protected virtual void ProcessPacket(Packet packet)
		{
		}
	}
}
