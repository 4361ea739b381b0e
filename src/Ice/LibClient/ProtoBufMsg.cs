/*
 * Frames protobuf messages on a byte stream with an 8-byte header, a 32-bit total length and then
 * a 32-bit message id, followed by the serialized body. EncodeMessage builds one frame, while
 * DecodeMessage takes one complete frame at a time out of a MessageBlock and leaves a partial
 * frame buffered until more bytes arrive.
 */
using System;
using ProtoBuf;
using System.IO;

namespace Ice.LibClient
{
	/// <summary>
	/// ProtoConst.
	/// </summary>
	public class ProtoConst
	{
		/// <summary>
		/// A frame must be shorter than this, and the encode buffer has exactly this size.
		/// </summary>
		public const int MAX_PACKAGE_LENGTH = 65536;
	}

	/// <summary>
	/// ProtoException.
	/// </summary>
	public class ProtoException : System.Exception
	{
		public ProtoException(string sDesc)
			: base(sDesc)
		{
		}
	}

	/// <summary>
	/// ProtoHelper
	/// </summary>
	public static class ProtoHelper
	{

		public static object DecodeMessage(MessageBlock rCache, Protocol.IProtoProvider protoProvider)
		{
			object objRet = null;
			if (rCache.Length < sizeof(int) * 2)
				return null;

			int nTotalLen = rCache.ReadInt32();
			int nMessageId = rCache.ReadInt32();

			Type msgType = protoProvider.GetTypeById(nMessageId);
			// The total length includes the 8 header bytes, so any value below 8, or at or above
			// the maximum, is rejected.
			if (nTotalLen < sizeof(int) * 2 || nTotalLen >= ProtoConst.MAX_PACKAGE_LENGTH)
			{
				throw new ProtoException(
							string.Format("Hack stream, TotalLength={0}", nTotalLen)
						);
			}
			else if (msgType == null)
			{
				throw new ProtoException(
					 string.Format("Hack stream, MessageId={0}", nMessageId)
				 );
			}

			int nBodyLength = nTotalLen - sizeof(int) * 2;
			// If the body is incomplete (for example, a total length of 20 needs 12 body bytes but
			// only 10 are buffered), the read pointer moves back over the header so the next call
			// re-reads it, and this call returns null.
			if (rCache.Length < nBodyLength)
			{
				//重新复位
				rCache.ReadPtr(-(sizeof(int) * 2));
				return null;
			}

			objRet = Activator.CreateInstance(msgType);
			var msgStream = rCache.GetStream(nBodyLength);
			ProtoBuf.Meta.RuntimeTypeModel.Default.Deserialize(msgStream, objRet, msgType);

			return objRet;
		}

		public static ArraySegment<byte> EncodeMessage(object vMsg, Protocol.IProtoProvider protoProvider)
		{
			// A MemoryStream over a fixed array cannot grow, so a frame longer than 65536 bytes
			// fails during serialization.
			byte[] buffer = new byte[ProtoConst.MAX_PACKAGE_LENGTH];
			MemoryStream ms = new MemoryStream(buffer);
			BinaryWriter bw = new BinaryWriter(ms);

			//Total Length
			bw.Write((int)(0));
			//Message Id
			int nMessageId = protoProvider.GetIdByType(vMsg.GetType());
			bw.Write(nMessageId);

			//Message Body
			ProtoBuf.Meta.RuntimeTypeModel.Default.Serialize(ms, vMsg);


			//Total Length
			int nTotalLen = (int)ms.Position;
			// The total length is only known once the body is written, so the zero placeholder at
			// offset 0 is overwritten here with the final stream position.
			bw.Seek(0, SeekOrigin.Begin);
			bw.Write(nTotalLen);

			return new ArraySegment<byte>(buffer, 0, nTotalLen);
		}
	}
}
