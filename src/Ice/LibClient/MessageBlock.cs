using System;
using System.Diagnostics;
using System.IO;

namespace Ice.LibClient
{
	/// <summary>
	/// MessageBlock
	/// </summary>
	public class MessageBlock
	{
		/// <summary>
		/// Bytes from _rdPtr up to _wrPtr are unread, with 0 &lt;= _rdPtr &lt;= _wrPtr &lt;=
		/// _cache.Length.
		/// </summary>
		byte[] _cache;
		int _rdPtr;
		int _wrPtr;

		public MessageBlock(int maxLength)
		{
			_cache = new byte[maxLength];
			_rdPtr = 0;
			_wrPtr = 0;
		}

		/// <summary>
		/// Obtains the length of the cached data.
		/// </summary>
		public int Length
		{
			get
			{
				return _wrPtr - _rdPtr;
			}
		}

		/// <summary>
		/// Obtains the length of unused space in the cache block.
		/// </summary>
		public int Space
		{
			get
			{
				// Only the tail after _wrPtr counts, so space freed by reads comes back only
				// through Crunch.
				return _cache.Length - _wrPtr;
			}
		}

		/// <summary>
		/// Fills the data after the end of the block.
		/// </summary>
		/// <param name="dataBlock">The data block to be filled into the block.</param>
		/// <param name="dataLen">The data length.</param>
		/// <returns>Length of the data filled into the block.</returns>
		public int Write(byte[] dataBlock, int dataLen)
		{
			Debug.Assert(dataBlock != null);
			Debug.Assert(dataLen > 0);
			Debug.Assert(dataBlock.Length >= dataLen);

			// A block that does not fit is rejected whole: nothing is copied and 0 is returned.
			if (dataLen > Space)
			{
				//MessageBuffer is full
				return 0;
			}

			Array.Copy(dataBlock, 0, _cache, _wrPtr, dataLen);
			_wrPtr += dataLen;

			return dataLen;
		}

		/// <summary>
		/// There is no length check here, unlike PeekInt32, so the caller must know four bytes are
		/// buffered. BitConverter reads in machine byte order.
		/// </summary>
		public int ReadInt32()
		{
			int nRet = BitConverter.ToInt32(_cache, _rdPtr);
			_rdPtr += sizeof(int);
			return nRet;
		}

		public int PeekInt32()
		{
			Debug.Assert(Length >= sizeof(int));
			int nRet = BitConverter.ToInt32(_cache, _rdPtr);
			return nRet;
		}

		/// <summary>
		/// The offset may be negative to step back over bytes already read.
		/// </summary>
		public int ReadPtr(int ahOffset)
		{
			_rdPtr += ahOffset;
			Debug.Assert(_rdPtr >= 0 && _rdPtr <= _wrPtr);
			return _rdPtr;
		}

		public MemoryStream GetStream(int dataLen)
		{
			Debug.Assert(dataLen <= Length);
			// The stream shares _cache without copying, so it must be read before Crunch moves
			// data over those bytes.
			MemoryStream ms = new MemoryStream(_cache, _rdPtr, dataLen, false);
			_rdPtr += dataLen;
			return ms;
		}

		public void Crunch()
		{
			if (_rdPtr == 0)
				return;

			// Compacts only after at least a fifth has been read: 65536 / 5 = 13107 bytes, which
			// keeps copies rare.
			if (_rdPtr < _cache.Length / 5)
				return;

			if (Length == 0)
			{
				_rdPtr = 0;
				_wrPtr = 0;
			}
			else
			{
				int copyLen = Length;
				Array.Copy(_cache, this._rdPtr, this._cache, 0, copyLen);
				_rdPtr = 0;
				_wrPtr = copyLen;

			}
		}
	}

}
