/*
 * Turns a raw byte stream from the network into pooled NetReceiver messages and raises a game
 * event for each one. FeedData collects bytes into one MemoryStream until two MESSAGE_END bytes
 * arrive in a row. PushReceiverNet then trims the marker and picks a size-classed receiver pool:
 * plain when the first byte is below 200, QuickLZ-compressed otherwise. DispatchMsg maps the
 * message ID to an event through msg2event, which the constructor builds from handlerTable.
 * Receivers and senders go back to the static pools through PutNetReceiver and PutSender, and
 * those pools are shared by every instance under per-queue locks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class LSProtocolAdapter
{
	/// <summary>
	/// Plain size classes, chosen by frame length: a 20-byte frame gets a 32-byte receiver, a
	/// 100-byte frame a 256-byte one, and a 300-byte frame the largest.
	/// </summary>
	private const int RECV_BUF_SIZE_1 = 32;
	private const int RECV_BUF_SIZE_2 = 256;
	private const int RECV_BUF_SIZE_MAX = 10240;

	/// <summary>
	/// Compressed size classes, where both the frame length and the decompressed size must be under
	/// the limit; a 300-byte frame that expands to 1000 bytes falls to the 2048 class.
	/// </summary>
	private const int RECV_BUF_SIZE_ZIP_1 = 512;
	private const int RECV_BUF_SIZE_ZIP_2 = 2048;
	private const int RECV_BUF_SIZE_ZIP_MAX = 256 * 32;

	public class HandlerInfo
	{
		public int opcode;
		public GameEventTypes gameEvent;

		public HandlerInfo(int opcode, GameEventTypes gameEvent)
		{
			this.opcode = opcode;
			this.gameEvent = gameEvent;
		}
	}

	/// <summary>
	/// Several compressed opcodes map to the same event as their plain counterparts, so listeners
	/// see one event type whatever the encoding; InitMsgHandlers accepts such repeats.
	/// </summary>
	static HandlerInfo[] handlerTable =
	{
		new HandlerInfo((int)ProtocolCode.L2C_LOGIN_SUCCESS, GameEventTypes.EngineLoginSuccess),
		new HandlerInfo((int)ProtocolCode.L2C_DECLARE_PROPERTY_TABLE, GameEventTypes.EngineDeclarePropertyTable), // special process
		new HandlerInfo((int)ProtocolCode.L2C_DECLARE_RECORD_TABLE, GameEventTypes.EngineDeclareRecordTable),	// special process
		new HandlerInfo((int)ProtocolCode.L2C_ENTER_SCENE, GameEventTypes.EngineEnterScene),
		new HandlerInfo((int)ProtocolCode.L2C_ADD_SCENE_OBJECT, GameEventTypes.EngineAddSceneObject),
		new HandlerInfo((int)ProtocolCode.L2C_REMOVE_SCENE_OBJECT, GameEventTypes.EngineRemoveSceneObject),
		new HandlerInfo((int)ProtocolCode.L2C_SET_SCENE_PROPERTY, GameEventTypes.EngineSetSceneProperty),
		new HandlerInfo((int)ProtocolCode.L2C_SET_OBJECT_PROPERTY, GameEventTypes.EngineSetObjectProperty),
		new HandlerInfo((int)ProtocolCode.L2C_CREATE_VIEW, GameEventTypes.EngineCreateView),
		new HandlerInfo((int)ProtocolCode.L2C_DELETE_VIEW, GameEventTypes.EngineDeleteView),
		new HandlerInfo((int)ProtocolCode.L2C_SET_VIEW_PROPERTY, GameEventTypes.EngineSetViewPropery),
		new HandlerInfo((int)ProtocolCode.L2C_VIEW_ADD, GameEventTypes.EngineViewAdd),
		new HandlerInfo((int)ProtocolCode.L2C_VIEW_REMOVE, GameEventTypes.EngineViewRemove),
		new HandlerInfo((int)ProtocolCode.L2C_VIEW_CHANGE, GameEventTypes.EngineViewChange),
		new HandlerInfo((int)ProtocolCode.L2C_RECORD_ADD_ROW, GameEventTypes.EngineRecordAddRow),
		new HandlerInfo((int)ProtocolCode.L2C_RECORD_REMOVE_ROW, GameEventTypes.EngineRecordRemoveRow),
		new HandlerInfo((int)ProtocolCode.L2C_RECORD_SET_VALUE, GameEventTypes.EngineRecordSetValue),
		new HandlerInfo((int)ProtocolCode.L2C_RECORD_CLEAR, GameEventTypes.EngineRecordClear),
		new HandlerInfo((int)ProtocolCode.L2C_SERVER_CUSTOM, GameEventTypes.EngineServerCustom),
		new HandlerInfo((int)ProtocolCode.L2C_RELOCATE, GameEventTypes.EngineRelocate),
		new HandlerInfo((int)ProtocolCode.L2C_MOVE, GameEventTypes.EngineMove),
		new HandlerInfo((int)ProtocolCode.L2C_MOVE_MULTI, GameEventTypes.EngineMultiMove),
		new HandlerInfo((int)ProtocolCode.L2C_SET_OBJECT_PROPERTY_MULTI, GameEventTypes.EngineSetMultiObjectProp),
		new HandlerInfo((int)ProtocolCode.L2C_ADD_SCENE_OBJECT_MULTI, GameEventTypes.EngineAddMultiSceneObject),
		new HandlerInfo((int)ProtocolCode.L2C_REMOVE_SCENE_OBJECT_MULTI, GameEventTypes.EngineRemoveMultiSceneObject),
		new HandlerInfo((int)ProtocolCode.L2C_ERROR_CODE, GameEventTypes.EngineServerErrorCode),
		new HandlerInfo((int)ProtocolCode.L2C_IDLE, GameEventTypes.EngineIdle),
		new HandlerInfo((int)ProtocolCode.L2C_LOGIN_QUEUE, GameEventTypes.EngineLoginQueue),

		new HandlerInfo((int)ProtocolCode.L2C_ADD_SCENE_OBJECT_ZIP, GameEventTypes.EngineAddSceneObject),
		new HandlerInfo((int)ProtocolCode.L2C_PLAYER_RECORD_ADD_ROW_ZIP, GameEventTypes.EngineRecordAddRow), // player only
		new HandlerInfo((int)ProtocolCode.L2C_VIEW_ADD_ZIP, GameEventTypes.EngineViewAdd),
		new HandlerInfo((int)ProtocolCode.L2C_SERVER_CUSTOM_ZIP, GameEventTypes.EngineServerCustom),
		new HandlerInfo((int)ProtocolCode.L2C_MOVE_MULTI_ZIP, GameEventTypes.EngineMultiMove),
		new HandlerInfo((int)ProtocolCode.L2C_SET_OBJECT_PROPERTY_MULTI_ZIP, GameEventTypes.EngineSetMultiObjectProp),
		new HandlerInfo((int)ProtocolCode.L2C_ADD_SCENE_OBJECT_MULTI_ZIP, GameEventTypes.EngineAddMultiSceneObject),
	};

	/// <summary>
	/// Static, so a marker pair split across two FeedData calls is still found, but the value is
	/// shared by all instances.
	/// </summary>
	private static byte m_lastByte = 0;

	/// <summary>
	/// Each queue holds receivers of one size class; PushReceiverNet takes from them and
	/// PutNetReceiver refills them.
	/// </summary>
	static private Queue<NetReceiver> m_receiverPool1 = new Queue<NetReceiver>();
	static private Queue<NetReceiver> m_receiverPool2 = new Queue<NetReceiver>();
	static private Queue<NetReceiver> m_receiverPoolMax = new Queue<NetReceiver>();

	static private Queue<NetReceiver> m_receiverPoolZip1 = new Queue<NetReceiver>();
	static private Queue<NetReceiver> m_receiverPoolZip2 = new Queue<NetReceiver>();
	static private Queue<NetReceiver> m_receiverPoolZipMax = new Queue<NetReceiver>();

	static private Queue<NetSender> m_senderPool = new Queue<NetSender>();

	private Dictionary<int, GameEventTypes> msg2event;
	/// <summary>
	/// Holds the bytes of the frame being assembled; it is emptied after each completed or failed
	/// frame.
	/// </summary>
	private MemoryStream m_recvBuffer = new MemoryStream(128 * 1024);
	public LSProtocolAdapter(){
		InitMsgHandlers ();
	}

	/// <summary>
	/// The pools are static, so this empties them for every instance, locking each queue on its
	/// own.
	/// </summary>
	public void Clear()
	{
		lock (m_receiverPoolZip1)
		{
			m_receiverPoolZip1.Clear();
		}

		lock (m_receiverPoolZip2)
		{
			m_receiverPoolZip2.Clear();
		}

		lock (m_receiverPoolZipMax)
		{
			m_receiverPoolZipMax.Clear();
		}

		lock (m_receiverPool1)
		{
			m_receiverPool1.Clear();
		}

		lock (m_receiverPool2)
		{
			m_receiverPool2.Clear();
		}

		lock (m_receiverPoolMax)
		{
			m_receiverPoolMax.Clear();
		}

		lock (m_senderPool)
		{
			m_senderPool.Clear();
		}
	}


	// 网络数据源是流
	// 因为数据要使用0xEE 0x00标记，所以先放到流里面
	public void FeedData(byte[] bytes, int length)
	{
		for (int i = 0; i < length; ++i)
		{
			byte cur = bytes[i];
			// The first MESSAGE_END of the pair was already written into the buffer by the else
			// branch; PushReceiverNet removes it.
			if (m_lastByte == LSNetDefine.MESSAGE_END && cur == LSNetDefine.MESSAGE_END)
			{
				try
				{
					PushReceiverNet();
				}
				catch(Exception e)
				{
					// A failed frame is thrown away and the marker state reset, so the next bytes
					// start a new frame.
					Debug.LogException(e);
					m_recvBuffer.SetLength(0);
					m_lastByte = 0;
				}
			}
			else
			{
				//不丢弃数据
				if (!(m_lastByte == LSNetDefine.MESSAGE_ESCAPE && cur == LSNetDefine.MESSAGE_ESCAPE_ESCAPE))
				{
					// The second byte of an escape pair is skipped, leaving only the
					// MESSAGE_ESCAPE byte in the buffer.
					try
					{
						m_recvBuffer.WriteByte(cur);
					}
					catch(Exception e)
					{
						Debug.LogException(e);
					}
				}

				// Set even when the byte was skipped, so the pair checks always compare against
				// the raw previous byte.
				m_lastByte = cur;
			}
		}
	}

	public static void Print(bool includeRecerver = false)
	{
	}

	void PushReceiverNet()
	{
		NetReceiver receiver = null;
		// Cuts off the trailing MESSAGE_END: a 41-byte buffer gives a 40-byte frame. A marker pair
		// with nothing before it gives length 0, ReadByte then returns -1, and the plain path is
		// taken.
		int bufsize = (int) m_recvBuffer.Length - 1;
		m_recvBuffer.SetLength(bufsize);
		m_recvBuffer.Seek(0, SeekOrigin.Begin);
		int firstbyte = m_recvBuffer.ReadByte();
		// Rewinds so the receiver's Init reads the frame from its first byte.
		m_recvBuffer.Seek(0, SeekOrigin.Begin);
		if (firstbyte < 200)
		{
			if (bufsize < RECV_BUF_SIZE_1)
			{
				receiver = FetchNetReceiver(m_recvBuffer, m_receiverPool1, RECV_BUF_SIZE_1, 0);
			}
			else if (bufsize < RECV_BUF_SIZE_2)
			{
				receiver = FetchNetReceiver(m_recvBuffer, m_receiverPool2, RECV_BUF_SIZE_2, 0);
			}
			else
			{
				receiver = FetchNetReceiver(m_recvBuffer, m_receiverPoolMax, RECV_BUF_SIZE_MAX, 0);
			}
		}
		else
		{
			// Reads the decompressed size from the QuickLZ header starting at offset 1, straight
			// from the stream's backing array.
			int zsize = QuickLZ.sizeDecompressed(m_recvBuffer.GetBuffer(), 1);
			if (bufsize < RECV_BUF_SIZE_ZIP_1 && zsize < RECV_BUF_SIZE_ZIP_1)
			{
				receiver = FetchNetReceiver(m_recvBuffer, m_receiverPoolZip1, RECV_BUF_SIZE_ZIP_1, RECV_BUF_SIZE_ZIP_1);
			}
			else if (bufsize < RECV_BUF_SIZE_ZIP_2 && zsize < RECV_BUF_SIZE_ZIP_2)
			{
				receiver = FetchNetReceiver(m_recvBuffer, m_receiverPoolZip2, RECV_BUF_SIZE_ZIP_2, RECV_BUF_SIZE_ZIP_2);
			}
			else
			{
				receiver = FetchNetReceiver(m_recvBuffer, m_receiverPoolZipMax, RECV_BUF_SIZE_ZIP_MAX, RECV_BUF_SIZE_ZIP_MAX);
			}

			if (receiver != null)
			{
				receiver.CheckDecompress(zsize);
			}
		}

		// Runs on every completed frame, including when no receiver was obtained.
		m_recvBuffer.SetLength(0);
		m_lastByte = 0;

		if (receiver == null)
		{
			return;
		}
		DispatchMsg(receiver);
	}

	/// <summary>
	/// Count is checked outside the lock and again inside it before Dequeue. A receiver whose Init
	/// rejects the frame goes back into the pool and null is returned.
	/// </summary>
	NetReceiver FetchNetReceiver(MemoryStream recvBuffer, Queue<NetReceiver> pool, int buffer_size, int lzbuffer_size)
	{
		try
		{
			NetReceiver receiver = null;
			if (pool.Count > 0)
			{
				lock (pool)
				{
					if (pool.Count > 0)
					{
						receiver = pool.Dequeue();
					}
				}
			}

			if (receiver == null)
			{
				receiver = new NetReceiver(buffer_size, lzbuffer_size);
			}

			if (receiver == null)
			{
				Debug.LogError("new NetReceiver error:" + buffer_size);
				return null;
			}

			if (!receiver.Init(recvBuffer))
			{
				lock (pool)
				{
					pool.Enqueue(receiver);
				}

				// 消息体超出 buffer_size
				Debug.LogError("message is too long:" + buffer_size);

				return null;
			}

			return receiver;
		}
		catch(Exception e)
		{
			Debug.LogException(e);
			return null;
		}
	}

	/// <summary>
	/// Same pooled pattern as FetchNetReceiver; a new NetSender is built when the pool is empty.
	/// </summary>
	public static NetSender FetchSender()
	{
		if (m_senderPool.Count > 0)
		{
			lock (m_senderPool)
			{
				if (m_senderPool.Count > 0)
				{
					return m_senderPool.Dequeue();
				}
			}
		}

		return new NetSender();
	}

	/// <summary>
	/// Reset runs before the sender rejoins the pool, so FetchSender hands out a reset object.
	/// </summary>
	public static void PutSender(NetSender sender)
	{
		sender.Reset();

		lock (m_senderPool)
		{
			m_senderPool.Enqueue(sender);
		}
	}

	public static void PutNetReceiver(NetReceiver msg)
	{
		// ID is read before Reset, and it selects the plain or compressed pool family with the
		// same 200 threshold that PushReceiverNet applies to the first byte.
		int id = msg.ID;
		msg.Reset();
		if (id < 200)
		{
			int bufSize = msg.BufferSize;
			// Uses <= against the buffer size, so a receiver built with exactly 32 bytes returns
			// to the pool it was taken from.
			if (bufSize <= RECV_BUF_SIZE_1)
			{
				lock (m_receiverPool1)
				{
					m_receiverPool1.Enqueue(msg);
				}
			}
			else if (bufSize <= RECV_BUF_SIZE_2)
			{
				lock (m_receiverPool2)
				{
					m_receiverPool2.Enqueue(msg);
				}
			}
			else
			{
				lock (m_receiverPoolMax)
				{
					m_receiverPoolMax.Enqueue(msg);
				}
			}
		}
		else
		{
			if (msg.BufferSize <= RECV_BUF_SIZE_ZIP_1)
			{
				lock (m_receiverPoolZip1)
				{
					m_receiverPoolZip1.Enqueue(msg);
				}
			}
			else if (msg.BufferSize <= RECV_BUF_SIZE_ZIP_2)
			{
				lock (m_receiverPoolZip2)
				{
					m_receiverPoolZip2.Enqueue(msg);
				}
			}
			else
			{
				lock (m_receiverPoolZipMax)
				{
					m_receiverPoolZipMax.Enqueue(msg);
				}
			}
		}
	}

	/// <summary>
	/// Repeated opcodes keep their first mapping; a repeat that maps to a different event is logged
	/// and ignored.
	/// </summary>
	void InitMsgHandlers()
	{
		//message to event mapping
		msg2event = new Dictionary<int, GameEventTypes>();
		for (int i = 0; i < handlerTable.Length; ++i)
		{
			var info = handlerTable[i];
			if (!msg2event.ContainsKey(info.opcode))
			{
				msg2event.Add(info.opcode, info.gameEvent);
			}
			else if (msg2event[info.opcode] != info.gameEvent)
			{
				Debug.LogErrorFormat("Message ({0})mapped to multiple event type", info.opcode);
			}
		}
	}

	//----------------------------------------------------
	private void DispatchMsg(NetReceiver msg)
	{
		if (msg == null)
		{
			return;
		}

		GameEventTypes ev;
		// Unmapped IDs are dropped here without raising an event or returning the receiver to a
		// pool.
		if (!msg2event.TryGetValue(msg.ID, out ev))
		{
			return;
		}

		// The two declare events are raised synchronously; all other events go through
		// RaiseEventSocket.
		if(ev == GameEventTypes.EngineDeclarePropertyTable
			|| ev == GameEventTypes.EngineDeclareRecordTable)
		{
			//execute sync at the same frame
			GameEventManager.RaiseEventSocketSync(ev, msg);	
		}
		else
		{
			GameEventManager.RaiseEventSocket(ev, msg);
		}
	}
}
