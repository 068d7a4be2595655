/*
 * Wraps a TCP client socket with asynchronous connect, receive and send. Connect resolves the host
 * through DNS, then TryConnectNextIP and ConnectCallback walk the resolved addresses in order
 * until one accepts. OnConnectSuccess then raises ConnectedToServer and starts a receive loop in
 * which each OnReceive hands the bytes to the LSProtocolAdapter and posts the next receive. Send
 * takes a pooled SendBuf, and OnSent reposts the remainder until the whole buffer is out, then
 * returns the sender and buffer to their pools. Callbacks run on socket threads, so State and
 * ConnectedIPAddr are read under a lock on this instance, and receive or send failures end in
 * OnDisconnected.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

//! C# 网络socket封装的核心功能实现
//! 封装主要功能:连接处理,关闭连接,异步发送数据包,自动读取数据包
//! 连接参数:ip地址,端口号,加速时间,recvbufSize
public class GameSocket
{
    /// <summary>
    /// Size of the one receive buffer reused by every BeginReceive; a single read returns at most
    /// this many bytes, so one message may arrive over several reads.
    /// </summary>
    private int RECV_BUF_SIZE = 4096;//!< 接受时buf的大小

    /// <summary>
    /// Volatile and also guarded by the State accessor's lock, since it is written from socket
    /// callback threads and read from other threads.
    /// </summary>
    private volatile GameSocketStates state;//!< 全局连接状态
    private IPAddress connectedIPAddr;//!< 连接上的IP地址
    private Socket socket;//!< socket核心
    private string host;//!< ip地址
    private int port;//!< 端口号
    private IPAddress[] ipAddrs;//!< ip地址数组
    /// <summary>
    /// Position in ipAddrs of the next address to try; Connect resets it to 0 and each attempt
    /// advances it before connecting.
    /// </summary>
    private int connectIPIndex;//!< idx
    private byte[] receiveBuf;//!< 接受Buf
    private LSProtocolAdapter lsprotocolAdapter; //!< 核心适配器

    public GameSocket()
    {
        lsprotocolAdapter = new LSProtocolAdapter();
    }

    /*
     * 外部接口,获取连接状态
     */
    public GameSocketStates State
    {
        get
        {
            lock (this)
            {
                return state;
            }
        }
        private set
        {
            lock (this)
            {
                state = value;
            }
        }
    }

    /*
     * 外部接口,连接上的ip地址
     */
    public IPAddress ConnectedIPAddr
    {
        get
        {
            lock (this)
            {
                return connectedIPAddr;
            }
        }
    }

    /// <summary>
    /// 建立连接
    /// </summary>
    /// <param name="host">连接IP地址</param>
    /// <param name="port">端口号</param>
    public void Connect(string host, int port)
    {
        Debug.Log("套接字链接:" + this.state);

        // A Connect call in any state other than Disconnected is ignored, so a second call while
        // Connecting or Connected starts no new lookup.
        if (State != GameSocketStates.Disconnected)
        {
            return;
        }
        Debug.Log("连接成功!");
        State = GameSocketStates.Connecting;

        this.host = host;
        this.port = port;
        connectIPIndex = 0;

        try
        {
            // The lookup finishes in OnGetHostAddresses; this catch only covers errors raised
            // while starting it, such as a null host.
            Dns.BeginGetHostAddresses(host, new AsyncCallback(OnGetHostAddresses), null);
        }
        catch (Exception err)
        {
            Debug.LogFormat("Failed to resolve DNS : {0} ({1})", host, err.Message);
            state = GameSocketStates.Disconnected;
            GameEventManager.RaiseEvent(GameEventTypes.ConnectServerFailed, null);
        }
    }

    private void OnGetHostAddresses(IAsyncResult ar)
    {
        try
        {
            ipAddrs = Dns.EndGetHostAddresses(ar);
            // When DNS returns zero addresses, TryConnectNextIP goes straight to OnConnectFailed.
            TryConnectNextIP();
        }
        catch (Exception err)
        {
            Debug.LogFormat("Failed to resolve DNS : {0} ({1})", host, err.Message);
            State = GameSocketStates.Disconnected;
            GameEventManager.RaiseEvent(GameEventTypes.ConnectServerFailed, null);
        }
    }

    private void TryConnectNextIP()
    {
        if (connectIPIndex < ipAddrs.Length)
        {
            // Post-increment, so a failure here moves on to the next address: with two addresses,
            // indexes 0 then 1 are tried, and a third call sees 2 == Length and fails.
            var addr = ipAddrs[connectIPIndex++];

            try
            {
                socket = new Socket(addr.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                socket.BeginConnect(new IPEndPoint(addr, port), new AsyncCallback(ConnectCallback), null);
            }
            catch
            {
                socket = null;
                // A synchronous failure to create or start the socket falls through to the next
                // address; the recursion depth is bounded by the address count.
                TryConnectNextIP();
            }
        }
        else
        {
            // no connections left and still connection not built, fail to connect
            OnConnectFailed();
        }
    }

    private void ConnectCallback(IAsyncResult ar)
    {
        try
        {
            // Complete the connection.
            socket.EndConnect(ar);
            // Records which resolved address actually answered, for ConnectedIPAddr.
            connectedIPAddr = ((IPEndPoint)socket.RemoteEndPoint).Address;

            OnConnectSuccess();
        }
        catch (Exception err)
        {
            Debug.LogError(err);

            socket = null;
            // An async connect failure retries with the next address; after the last one,
            // OnConnectFailed raises ConnectServerFailed.
            TryConnectNextIP(); // try to connect to next IP address
        }
    }

    private void OnConnectSuccess()
    {
        // State becomes Connected before the event and the receive loop, so OnDisconnected, which
        // only acts in the Connected state, still reports a failure of the first BeginReceive.
        State = GameSocketStates.Connected;

        QuickVarList param = new QuickVarList();
        param.AddString(host);
        param.AddInt(port);


        GameEventManager.RaiseEventSocket(GameEventTypes.ConnectedToServer, param);

        // A fresh buffer per connection, then reused by every OnReceive of that connection.
        receiveBuf = new byte[RECV_BUF_SIZE];

        try
        {
            socket.BeginReceive(
                receiveBuf, 0, RECV_BUF_SIZE,
                SocketFlags.None, new AsyncCallback(OnReceive), null);
        }
        catch (Exception err)
        {
            Debug.LogFormat("Socket =====   Receive failed ({0}) time:{1}", err.Message, DateTime.Now);
            OnDisconnected();
        }
    }

    private void OnConnectFailed()
    {
        socket = null;
        State = GameSocketStates.Disconnected;

        GameEventManager.RaiseEventSocket(GameEventTypes.ConnectServerFailed, (NetReceiver)null);
        Debug.LogError("Failed to connect to server");
    }
    /*
     * 断开连接
     */
    public void Disconnect()
    {

        // Nothing to close when no socket was built or it was cleared after a failed connect.
        if (socket == null)
        {
            return;
        }

        // Shutdown can throw if the link is already down; errors are swallowed so OnDisconnected
        // still runs.
        try
        {
            socket.Shutdown(SocketShutdown.Both);
            socket.Close();
        }
        catch { }

        Debug.LogFormat("Socket =====   disconnect  time:{0}", DateTime.Now);

        // Closing the socket also makes a pending BeginReceive complete with an exception in
        // OnReceive, which calls OnDisconnected again; the Connected check there keeps the event
        // from firing twice.
        OnDisconnected();
    }

    private void OnDisconnected()
    {
        // Holding the lock across check and update makes the test-and-set atomic between receive
        // and send callbacks; the State accessor's lock on the same object is re-entrant.
        lock (this)
        {
            // Only a Connected socket turns Disconnected, so the several failure paths that reach
            // here raise DisconnectedFromServer and reset role info at most once per connection.
            if (State == GameSocketStates.Connected)
            {
                State = GameSocketStates.Disconnected;
                // The event is skipped when the GameEventManager singleton has no instance, while
                // role info is still reset.
                if (MonoBehaviourSingleton<GameEventManager>.Instance != null)
                {
                  GameEventManager.RaiseEventSocket(GameEventTypes.DisconnectedFromServer, (NetReceiver)null);
                    Debug.Log("socket断开连接。。。。");
                }
                NetworkManager.ResetRoleInfo();
            }
        }
    }


    private void OnReceive(IAsyncResult ar)
    {
        try
        {
            int bytesRead = socket.EndReceive(ar);

            // A zero-byte read means the peer closed the connection.
            if (bytesRead == 0)
            {
                Debug.LogFormat("Socket =====   server disconnected  time:{0}", DateTime.Now);
                OnDisconnected();
                return;
            }
            // Data is handed to the adapter before the next receive is posted, so receiveBuf is
            // not overwritten while FeedData runs.
            lsprotocolAdapter.FeedData(receiveBuf, bytesRead);

            socket.BeginReceive(
                receiveBuf, 0, RECV_BUF_SIZE,
                SocketFlags.None, new AsyncCallback(OnReceive), null);
        }
        catch (ObjectDisposedException)
        {
            Debug.Log("异常1.。。");
            OnDisconnected();
        }
        catch (SocketException err)
        {
            Debug.Log("异常2.。。");
            Debug.Log(err.Message);
            OnDisconnected();
            // The two abort codes log only the message above; other codes also log the full
            // exception.
            if (err.SocketErrorCode != SocketError.ConnectionAborted && err.SocketErrorCode != SocketError.OperationAborted)
            {
                Debug.Log(err);
            }
        }
        catch (Exception err)
        {
            Debug.LogFormat("Socket =====   exception3 ({0})   time:{1}", err.Message, DateTime.Now);
            OnDisconnected();
        }
    }


    /// <summary>
    /// Locked on every Fetch and Put because Send and OnSent can run on different threads.
    /// </summary>
    ObjectPool<SendBuf> sendBufPool = new ObjectPool<SendBuf>(20);

    /// <summary>
    /// 数据发送到服务器
    /// </summary>
    /// <param name="msg"></param>
    public void Send(NetSender msg)
    {
        SendBuf sendBuf;
        lock (sendBufPool)
        {
            sendBuf = sendBufPool.Fetch();
        }
        // Transfer runs before GetBuffer and GetBufferLength; the returned array is referenced,
        // not copied, so msg stays in use until OnSent passes it to PutSender.
        msg.Transfer();
        byte[] buf = msg.GetBuffer();
        int count = msg.GetBufferLength();
        sendBuf.offset = 0;
        sendBuf.buf = buf;
        sendBuf.count = count;
        sendBuf.sender = msg;
        SendBytes(sendBuf);
    }

    void SendBytes(SendBuf sendBuf)
    {
        try
        {
            // The SendBuf travels as the async state so OnSent can resume a partial send from its
            // offset.
            socket.BeginSend(sendBuf.buf, sendBuf.offset, sendBuf.count,
                SocketFlags.None, new AsyncCallback(OnSent), sendBuf);
        }
        catch (Exception err)
        {
            Debug.LogFormat("Socket =====   send bytes ({0}) time:{1}", err.Message, DateTime.Now);
            OnDisconnected();
        }
    }


    private void OnSent(IAsyncResult ar)
    {
        try
        {
            SendBuf sb = ar.AsyncState as SendBuf;

            int bytesSent = socket.EndSend(ar);

            // Partial send: with count 100 and 60 bytes sent, offset becomes 60, count 40, and the
            // rest is posted again.
            if (bytesSent < sb.count)
            {
                sb.offset += bytesSent;
                sb.count -= bytesSent;
                SendBytes(sb);
            }
            else
            {
                // Only once the whole buffer is out are the sender and SendBuf handed back for
                // reuse.
                LSProtocolAdapter.PutSender(sb.sender);
                lock (sendBufPool)
                {
                    sendBufPool.Put(sb);
                }
            }

        }
        catch (Exception err)
        {
            Debug.LogFormat("Socket =====   on sent ({0})  time:{1}", err.Message, DateTime.Now);
            OnDisconnected();
        }
    }

    class SendBuf : IPoolableObject
    {
        public byte[] buf;
        public int offset;
        public int count;
        public NetSender sender;

        /// <summary>
        /// Clears every field, dropping the references to the byte array and the sender.
        /// </summary>
        public void Reset()
        {
            offset = 0;  //! 缓冲区从0开始
            count = 0;   //! 缓冲区长度
            sender = null;  //! 此次发送buf码流
            buf = null;
        }
    }
    /// <summary>
    /// Clears the protocol adapter's state; unlike Disconnect it leaves the socket untouched.
    /// </summary>
    public void ClearLSProtocol()
    {
        if (lsprotocolAdapter!=null)
        {
            lsprotocolAdapter.Clear();
        }
    }
}
