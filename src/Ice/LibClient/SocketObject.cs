using System.Net.Sockets;

namespace Ice.LibClient
{	
	/// <summary>
	/// The buffer holds one maximum-size package of 65536 bytes.
	/// </summary>
	public class RecvStateObject
	{
		// Client Socket
		public Socket workSocket = null;
		// Size of receive buffer.
		public const int BufferSize = ProtoConst.MAX_PACKAGE_LENGTH;
		// Receive buffer.
		public byte[] buffer = new byte[BufferSize];

	}

	public class SendStateObject
	{
		// Socket to send on.
		public Socket workSocket = null;
		public int messageSize;
	}

}
