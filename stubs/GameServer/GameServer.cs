// Stand-in for the game server: speaks the game's frame protocol on loopback (cFlag, cCate, dwID and
// payload length, then the protobuf payload), keeps each player by Uid in memory for the life of the
// object and answers every request the client sends, computed from the requests.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Dollmachine;
using Google.Protobuf;
using Google.Protobuf.Reflection;

public class GameServer
{
    private const int HEAD_LENGTH = 10;
    // The client's packet limit (ProtoPackageLength.MAX_CLIENT_PACKET_LENGTH).
    private const int MAX_PACKET_LENGTH = 2048;
    private const int FLAG = 47;
    private const int LOGIN = 22;
    private const int LOGIN_REPLY = 3;
    private const int HEART_BEAT = 1;
    private const int ERROR = 1;

    private static readonly Dictionary<int, MessageParser> Requests = new Dictionary<int, MessageParser>
    {
        { LOGIN, MsgReqPlayerLogin.Parser },
        { 1003, MsgReqLikeDoll.Parser },
        { 1005, MsgReqCatchDoll.Parser },
        { 1007, MsgReqHatchDoll.Parser },
        { 1009, MsgReqHatchEnd.Parser },
        { 1013, MsgReqLayToHomeland.Parser },
        { 1019, MsgReqRefreshMachineDoll.Parser },
        { 1021, MsgReqClickDollAtHatchery.Parser },
        { 1023, MsgReqClickDollAtWarehouse.Parser },
        { 1025, MsgReqGetDollTypeListAtWarehouse.Parser }
    };

    private readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    private readonly List<TcpClient> connections = new List<TcpClient>();
    private TcpListener listener;
    private int lastDollId;

    public void Start(int port)
    {
        TcpListener own = new TcpListener(IPAddress.Loopback, port);
        own.Start();
        listener = own;
        Thread thread = new Thread(() => Accept(own));
        thread.IsBackground = true;
        thread.Start();
    }

    /// <summary>
    /// Stops listening and drops every connection (reset, as a lost network would).
    /// </summary>
    public void Stop()
    {
        listener.Stop();
        lock (connections)
        {
            foreach (TcpClient connection in connections)
            {
                connection.Client.Close(0);
            }
            connections.Clear();
        }
    }

    private void Accept(TcpListener own)
    {
        try
        {
            while (true)
            {
                TcpClient connection = own.AcceptTcpClient();
                lock (connections)
                {
                    connections.Add(connection);
                }
                Thread thread = new Thread(() => Serve(connection));
                thread.IsBackground = true;
                thread.Start();
            }
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
        {
            // Stop closed the listener.
        }
    }

    private void Serve(TcpClient connection)
    {
        try
        {
            NetworkStream stream = connection.GetStream();
            byte[] head = new byte[HEAD_LENGTH];
            while (Read(stream, head))
            {
                int id = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(head, 2, 4));
                int length = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(head, 6, 4));
                if (length < 0 || HEAD_LENGTH + length > MAX_PACKET_LENGTH)
                {
                    break;
                }
                byte[] payload = new byte[length];
                if (!Read(stream, payload))
                {
                    break;
                }
                byte[] reply = Answer(id, payload);
                if (reply != null)
                {
                    stream.Write(reply, 0, reply.Length);
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("connection closed: {0}", e.Message);
        }
        lock (connections)
        {
            connections.Remove(connection);
        }
        connection.Close();
    }

    private static bool Read(NetworkStream stream, byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n == 0)
            {
                return false;
            }
            read += n;
        }
        return true;
    }

    private byte[] Answer(int id, byte[] payload)
    {
        if (id == HEART_BEAT)
        {
            Console.WriteLine("1 heartbeat -> 2");
            return Frame(1, HEART_BEAT + 1, new byte[0]);
        }
        MessageParser parser;
        if (!Requests.TryGetValue(id, out parser))
        {
            Console.WriteLine("{0} unknown request, not answered", id);
            return null;
        }
        IMessage request = parser.ParseFrom(payload);
        IMessage reply;
        lock (players)
        {
            reply = Reply(id, request);
        }
        int replyId = id == LOGIN ? LOGIN_REPLY : id + 1;
        Console.WriteLine("{0} {1} {2} -> {3} {4}", id, request.Descriptor.Name, request, replyId, reply);
        return Frame(0, replyId, reply.ToByteArray());
    }

    private static byte[] Frame(int cate, int id, byte[] payload)
    {
        byte[] frame = new byte[HEAD_LENGTH + payload.Length];
        frame[0] = FLAG;
        frame[1] = (byte)cate;
        BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(2), id);
        BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(6), payload.Length);
        Buffer.BlockCopy(payload, 0, frame, HEAD_LENGTH, payload.Length);
        return frame;
    }

    private IMessage Reply(int id, IMessage request)
    {
        string uid = (string)request.Descriptor.FindFieldByName("uid").Accessor.GetValue(request);
        if (id == LOGIN && uid.Length > 0 && !players.ContainsKey(uid))
        {
            players.Add(uid, new Player());
        }
        Player player;
        if (!players.TryGetValue(uid, out player))
        {
            // An empty Uid, or a player who never logged in.
            return Error(request);
        }
        switch (id)
        {
            case LOGIN:
                return new MsgResPlayerLogin
                {
                    Flag = player.Likelist != null,
                    Likelist = player.Likelist ?? "",
                    MachineDollList = player.MachineDollList,
                    HatcheryDollList = player.HatcheryDollList(),
                    WarehouseDollList = player.WarehouseDollList(),
                    HomeDollList = player.HomeDollList()
                };
            case 1003:
                player.Likelist = ((MsgReqLikeDoll)request).Likelist;
                return new MsgResLikeDoll();
            case 1005:
            {
                MsgReqCatchDoll req = (MsgReqCatchDoll)request;
                if (req.Flag)
                {
                    player.Unhatched.Add(new Doll(req.Name));
                    // The caught doll leaves the machine, as it does on the client.
                    List<string> machine = new List<string>(player.MachineDollList.Split(','));
                    machine.Remove(req.Name);
                    player.MachineDollList = string.Join(",", machine);
                }
                return new MsgResCatchDoll { Flag = req.Flag, DollName = req.Name };
            }
            case 1007:
            {
                MsgReqHatchDoll req = (MsgReqHatchDoll)request;
                Doll doll = player.Hatching.Count < Player.HatcheryCount ? Take(player.Unhatched, req.Name, -1) : null;
                if (doll == null)
                {
                    return Error(request);
                }
                doll.Id = ++lastDollId;
                doll.HatchEnd = DateTime.Now.AddSeconds(req.Time);
                player.Hatching.Add(doll);
                return new MsgResHatchDoll { DollName = doll.Name, DollID = doll.Id };
            }
            case 1009:
            {
                MsgReqHatchEnd req = (MsgReqHatchEnd)request;
                Doll doll = Take(player.Hatching, req.DollName, req.DollID);
                if (doll == null)
                {
                    return Error(request);
                }
                doll.IsNew = true;
                player.Warehouse.Add(doll);
                return new MsgResHatchEnd { DollName = req.DollName, DollID = req.DollID };
            }
            case 1013:
            {
                MsgReqLayToHomeland req = (MsgReqLayToHomeland)request;
                Doll doll = Take(player.Warehouse, req.DollName, req.DollID);
                if (doll == null)
                {
                    return Error(request);
                }
                player.Home.Add(doll);
                return new MsgResLayToHomeland { DollName = req.DollName, DollID = req.DollID };
            }
            case 1019:
                player.MachineDollList = ((MsgReqRefreshMachineDoll)request).DollList;
                return new MsgResRefreshMachineDoll();
            case 1021:
            {
                MsgReqClickDollAtHatchery req = (MsgReqClickDollAtHatchery)request;
                List<Doll> dolls = player.Unhatched.FindAll(d => d.Name == req.DollName);
                dolls.ForEach(d => d.IsNew = false);
                return dolls.Count == 0 ? Error(request) : new MsgResClickDollAtHatchery { DollName = req.DollName };
            }
            case 1025:
            {
                // "name,id,isNew,id,isNew...": each warehouse copy of the name.
                string name = ((MsgReqGetDollTypeListAtWarehouse)request).DollName;
                List<Doll> dolls = player.Warehouse.FindAll(d => d.Name == name);
                return dolls.Count == 0 ? Error(request) : new MsgResGetDollTypeListAtWarehouse
                {
                    TypeList = name + string.Concat(dolls.Select(d => "," + d.Id + "," + (d.IsNew ? 1 : 0)))
                };
            }
            default:
            {
                MsgReqClickDollAtWarehouse req = (MsgReqClickDollAtWarehouse)request;
                List<Doll> dolls = player.Warehouse.FindAll(d => d.Is(req.DollName, req.DollID));
                dolls.ForEach(d => d.IsNew = false);
                return dolls.Count == 0 ? Error(request) : new MsgResClickDollAtWarehouse { DollName = req.DollName, DollID = req.DollID };
            }
        }
    }

    private static Doll Take(List<Doll> dolls, string name, int id)
    {
        Doll doll = dolls.Find(d => d.Is(name, id));
        dolls.Remove(doll);
        return doll;
    }

    /// <summary>
    /// The reply type follows its request in logon.proto; its Errcode is set, the rest left empty.
    /// </summary>
    private static IMessage Error(IMessage request)
    {
        MessageDescriptor replyType = LogonReflection.Descriptor.MessageTypes[request.Descriptor.Index + 1];
        IMessage reply = replyType.Parser.ParseFrom(new byte[0]);
        replyType.FindFieldByName("errcode").Accessor.SetValue(reply, ERROR);
        return reply;
    }
}
