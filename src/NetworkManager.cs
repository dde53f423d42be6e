/*
 * Owns one TCP connection at a time. Connect replaces the current client and starts a background
 * thread that runs Receive, and that thread reads frames and queues one action per reply or status
 * change. Update, called each frame on the main thread, runs those actions, and Dispatch then
 * calls whatever is registered for the id. The queue object is also the lock that guards client
 * and stream, and each reader thread compares its own client against the shared one so that a
 * replaced connection goes quiet. Send writes on the caller's thread straight to the current
 * stream.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Google.Protobuf;
using UnityEngine;

/// <summary>
/// TCP client of the game server. Frame: cFlag (1 byte), cCate (1 byte), dwID (4 bytes LE),
/// payload length (4 bytes LE), protobuf payload. A background thread connects and reads; replies
/// and status changes are queued and handed out on the main thread by Update.
/// </summary>
public class NetworkManager
{
    /// <summary>
    /// The 10 bytes are 1 + 1 + 4 + 4: the flag, the category, the id at offset 2 and the payload
    /// length at offset 6.
    /// </summary>
    private const int HEAD_LENGTH = 10;

    /// <summary>
    /// Only the Instance getter creates this object, because the constructor is private.
    /// </summary>
    private static NetworkManager instance;

    /// <summary>
    /// Maps a message id to a multicast delegate. It is touched only by Register, Unregister and
    /// Dispatch, which runs inside Update, and never under the lock.
    /// </summary>
    private readonly Dictionary<int, MessageProcessor> messageProcessors = new Dictionary<int, MessageProcessor>();
    private Action<byte> networkStatusProcessor;
    // 后台线程收到的消息和状态，主线程在Update中派发
    private readonly Queue<Action> received = new Queue<Action>();
    /// <summary>
    /// client marks the live connection. It and stream are written only while the lock on received
    /// is held.
    /// </summary>
    private TcpClient client;
    /// <summary>
    /// Stays null until the background connect succeeds, and goes back to null when the connection
    /// ends or is dropped.
    /// </summary>
    private NetworkStream stream;

    private NetworkManager()
    {
    }

    public static NetworkManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NetworkManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Drops any current connection and connects anew; CONNECTED or NEED_RECONNECT follows.
    /// </summary>
    public void Connect(string remote, int port, string a, string b)
    {
        // Disconnecting first means the old reader thread no longer matches client, so it queues
        // nothing more.
        Disconnect();
        TcpClient newClient = new TcpClient();
        lock (received)
        {
            // The new client is published before the thread starts, so Receive can recognise
            // itself as the current connection.
            client = newClient;
        }
        // The lambda captures newClient, so each thread knows its own connection without reading
        // the shared field.
        Thread thread = new Thread(() => Receive(newClient, remote, port));
        // A background thread does not keep the process alive while it is blocked in Read.
        thread.IsBackground = true;
        thread.Start();
    }

    /// <summary>
    /// Closes the connection without a status change; what it still had queued is dropped.
    /// </summary>
    public void Disconnect()
    {
        TcpClient oldClient;
        lock (received)
        {
            oldClient = client;
            client = null;
            stream = null;
            // Clearing under the same lock drops replies and statuses that Update has not yet
            // delivered, including a pending CONNECTED.
            received.Clear();
        }
        if (oldClient != null)
        {
            // Closing makes a blocked Read on the reader thread fail. Because client no longer
            // matches that thread, it reports no status.
            oldClient.Close();
        }
    }

    public void SendMessage<T>(HeadStruct head, T message) where T : IMessage<T>
    {
        // Serialises the protobuf message; Send builds the header and its length field.
        Send(head, message.ToByteArray());
    }

    public void SendHeartBeatMessage(HeadStruct head)
    {
        // A heartbeat frame is a header alone, with a payload length of 0.
        Send(head, new byte[0]);
    }

    public T ParseMessage<T>(byte[] sequence) where T : IMessage<T>, new()
    {
        // Dispatch always passes the whole array with offset 0, so the full array is parsed.
        T message = new T();
        message.MergeFrom(sequence);
        return message;
    }

    public void RegisterMessageProcessor(int id, MessageProcessor processor)
    {
        MessageProcessor processors;
        messageProcessors.TryGetValue(id, out processors);
        // For a new id TryGetValue leaves processors null, and null + processor gives processor
        // alone. Registering the same handler twice makes it run twice.
        messageProcessors[id] = processors + processor;
    }

    public void UnregisterMessageProcessor(int id, MessageProcessor processor)
    {
        MessageProcessor processors;
        if (messageProcessors.TryGetValue(id, out processors))
        {
            // When the last handler is removed the entry becomes null, and Dispatch skips null
            // entries.
            messageProcessors[id] = processors - processor;
        }
    }

    public void RegisterNetworkStatusProcessor(Action<byte> processor)
    {
        networkStatusProcessor += processor;
    }

    /// <summary>
    /// 主线程每帧调用：派发收到的消息和连接状态
    /// </summary>
    public void Update()
    {
        // Each action is taken out under the lock but run outside it, so a handler may call Send,
        // Connect or Disconnect. If a handler calls Disconnect, the rest of the queue is cleared
        // and the loop ends.
        while (true)
        {
            Action action;
            lock (received)
            {
                if (received.Count == 0)
                {
                    return;
                }
                action = received.Dequeue();
            }
            action();
        }
    }

    private void Send(HeadStruct head, byte[] payload)
    {
        // For example, a 30-byte payload makes a 40-byte frame. A frame over
        // MAX_CLIENT_PACKET_LENGTH is logged and not sent.
        int length = HEAD_LENGTH + payload.Length;
        if (length > ProtoPackageLength.MAX_CLIENT_PACKET_LENGTH)
        {
            Debug.LogErrorFormat("消息过长，未发送! message id: {0}, length: {1}", head.dwID, length);
            return;
        }
        byte[] frame = new byte[length];
        frame[0] = (byte)head.cFlag;
        frame[1] = (byte)head.cCate;
        BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(2), head.dwID);
        BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(6), payload.Length);
        Buffer.BlockCopy(payload, 0, frame, HEAD_LENGTH, payload.Length);

        // The stream is read into a local once, so a Disconnect on another thread cannot null it
        // between the check and the write.
        NetworkStream current = stream;
        if (current == null)
        {
            Debug.LogWarningFormat("未连接，消息未发送! message id: {0}", head.dwID);
            return;
        }
        try
        {
            current.Write(frame, 0, length);
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException)
        {
            // The receiving thread sees the broken connection and reports it.
            Debug.LogWarningFormat("消息发送失败! message id: {0}, {1}", head.dwID, e.Message);
        }
    }

    /// <summary>
    /// Runs on the background thread of one connection. A close by the server between frames ends
    /// the session (NEED_RELOGIN); a failed connect, a network error or a broken frame asks for a
    /// reconnect.
    /// </summary>
    private void Receive(TcpClient owner, string remote, int port)
    {
        // This is the default outcome; only a clean close at a frame boundary changes it to
        // NEED_RELOGIN.
        EConnectionState end = EConnectionState.NEED_RECONNECT;
        try
        {
            // A blocking connect. If it fails, it throws into the catch below, which ends with
            // NEED_RECONNECT.
            owner.Connect(remote, port);
            NetworkStream ownerStream = owner.GetStream();
            lock (received)
            {
                // If a Connect or Disconnect replaced this client during the connect, that call
                // has already closed it, so the thread leaves without a status.
                if (owner != client)
                {
                    return;
                }
                stream = ownerStream;
            }
            // Goes through Enqueue, so CONNECTED reaches the handlers on the main thread inside
            // Update.
            Enqueue(owner, ReportStatus(EConnectionState.CONNECTED));

            byte[] head = new byte[HEAD_LENGTH];
            while (true)
            {
                int headRead = ReadFully(ownerStream, head, HEAD_LENGTH);
                // Zero bytes at the very start of a header means the server closed the connection
                // between frames.
                if (headRead == 0)
                {
                    end = EConnectionState.NEED_RELOGIN;
                    break;
                }
                int length = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(head, 6, 4));
                // The length is checked before the payload array is allocated. A partial header, a
                // negative length or a length over MAX_PACKAGE_LENGTH minus the 10 header bytes
                // ends the session with NEED_RECONNECT.
                if (headRead < HEAD_LENGTH || length < 0 || length > ProtoPackageLength.MAX_PACKAGE_LENGTH - HEAD_LENGTH)
                {
                    break;
                }
                // The id is read from offset 2; the cFlag and cCate bytes are not checked.
                int id = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(head, 2, 4));
                // A length of 0 gives an empty payload, which is still dispatched.
                byte[] payload = new byte[length];
                if (ReadFully(ownerStream, payload, length) < length)
                {
                    break;
                }
                // id and payload are fresh locals on each pass, so each queued lambda keeps its
                // own frame.
                Enqueue(owner, () => Dispatch(id, payload));
            }
        }
        catch (Exception e)
        {
            // Catches every exception, including the one raised when Disconnect closes the client
            // under a blocked read.
            Debug.LogWarningFormat("网络连接失败: {0}", e.Message);
        }
        lock (received)
        {
            // Only the current connection reports its end and clears the shared fields; a replaced
            // thread ends silently. The status goes straight into the queue because the lock is
            // already held here.
            if (owner == client)
            {
                received.Enqueue(ReportStatus(end));
                client = null;
                stream = null;
            }
        }
        owner.Close();
    }

    private static int ReadFully(NetworkStream from, byte[] buffer, int count)
    {
        int read = 0;
        // Loops because Read may return fewer bytes than asked. The result is below count only
        // when the stream ends first, for example 4 of 10 header bytes.
        while (read < count)
        {
            int n = from.Read(buffer, read, count - read);
            if (n == 0)
            {
                break;
            }
            read += n;
        }
        return read;
    }

    /// <summary>
    /// Queues only while owner is the current connection, so a replaced or closed one stays quiet.
    /// </summary>
    private void Enqueue(TcpClient owner, Action action)
    {
        lock (received)
        {
            if (owner == client)
            {
                received.Enqueue(action);
            }
        }
    }

    private Action ReportStatus(EConnectionState status)
    {
        // The status handler is looked up when the action runs, not when it is queued, so a
        // handler registered later still gets the status.
        return () =>
        {
            if (networkStatusProcessor != null)
            {
                networkStatusProcessor((byte)status);
            }
        };
    }

    private void Dispatch(int id, byte[] payload)
    {
        MessageProcessor processors;
        // A reply whose id has no registered handler is dropped without notice.
        if (messageProcessors.TryGetValue(id, out processors) && processors != null)
        {
            processors(id, payload, 0);
        }
    }
}
