// Stand-in for Unity's legacy networking (Network, NetworkPeerType, NetworkPlayer, NetworkView,
// RPCMode): one server and its clients over TCP on 127.0.0.1. The socket threads only queue what
// arrives; the frame loop (EngineHost.Step calls Poll) sends the connection messages to all
// scripts and runs each RPC on the [RPC] method of the scripts beside the NetworkView with the
// same path. An RPC travels length-prefixed (BinaryWriter): its route, the view's path, the method
// name and its string/NetworkPlayer arguments. Clients talk only to the server, which
// relays what is meant for other clients.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public enum NetworkPeerType { Disconnected, Server, Client, Connecting }

    public enum RPCMode { Server, Others, All }

    /// A peer of the link: the server is index 0, clients count up from 1 as they join.
    public struct NetworkPlayer
    {
        internal readonly int index;
        readonly string address;
        readonly int portNumber;

        internal NetworkPlayer(int index, string address, int portNumber)
        {
            this.index = index;
            this.address = address;
            this.portNumber = portNumber;
        }

        public string ipAddress { get { return address; } }
        public int port { get { return portNumber; } }
    }

    public class NetworkView : Behaviour
    {
        public void RPC(string name, RPCMode mode, params object[] args) { Network.Send(this, name, (int)mode, false, args); }

        public void RPC(string name, NetworkPlayer target, params object[] args) { Network.Send(this, name, target.index, true, args); }

        internal string Path
        {
            get
            {
                string path = name;
                for (Transform t = transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
                return path;
            }
        }
    }

    public static class Network
    {
        class Peer
        {
            public NetworkPlayer player;
            public TcpClient socket;
            public BinaryWriter writer;
        }

        class Message
        {
            public bool toPlayer;   // route names a player index, else an RPCMode
            public int route;
            public string path;
            public string name;
            public object[] args;
        }

        static readonly ConcurrentQueue<KeyValuePair<int, Action>> arrivals = new ConcurrentQueue<KeyValuePair<int, Action>>();
        static readonly List<Peer> clients = new List<Peer>();
        static Peer server;
        static TcpListener listener;
        static int session;
        static int connectionCount;

        public static NetworkPeerType peerType { get; private set; }

        /// Listens on 127.0.0.1 at the port; OnServerInitialized follows in the next frame.
        public static void InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (peerType != NetworkPeerType.Disconnected) { Debug.LogError("Network already started as " + peerType); return; }
            // The useNat argument is ignored and the listener binds only the loopback address, so
            // unlike Unity no other machine can join.
            TcpListener started = new TcpListener(IPAddress.Loopback, listenPort);
            try { started.Start(); }
            catch (SocketException e) { Debug.LogError("Failed to initialize network interface on port " + listenPort + ": " + e.Message); return; }
            listener = started;
            peerType = NetworkPeerType.Server;
            connectionCount = 0;
            int s = ++session;
            NetworkPlayer self = new NetworkPlayer(0, "127.0.0.1", listenPort);
            Queue(s, () => EngineHost.SendToAll("OnServerInitialized", self));
            new Thread(() => Accept(started, connections, s)) { IsBackground = true }.Start();
        }

        /// Joins a server on this machine; OnConnectedToServer or OnFailedToConnect follows.
        public static void Connect(string IP, int remotePort)
        {
            if (peerType != NetworkPeerType.Disconnected) { Debug.LogError("Network already started as " + peerType); return; }
            int s = ++session;
            // Unity can connect to any address; this stub fails at once for anything but a
            // loopback IP.
            if (!IPAddress.TryParse(IP, out IPAddress address) || !IPAddress.IsLoopback(address))
            {
                Debug.LogError("Network.Connect: only 127.0.0.1 is reachable here, not " + IP);
                // Scripts get null here, where Unity passes a NetworkConnectionError to
                // OnFailedToConnect.
                Queue(s, () => EngineHost.SendToAll("OnFailedToConnect", null));
                return;
            }
            peerType = NetworkPeerType.Connecting;
            new Thread(() =>
            {
                TcpClient socket = new TcpClient();
                try { socket.Connect(address, remotePort); }
                catch (SocketException)
                {
                    Queue(s, () =>
                    {
                        peerType = NetworkPeerType.Disconnected;
                        Debug.Log("Failed to connect to " + IP + ":" + remotePort);
                        EngineHost.SendToAll("OnFailedToConnect", null);
                    });
                    return;
                }
                Peer peer = Open(socket, new NetworkPlayer(0, IP, remotePort));
                Queue(s, () =>
                {
                    server = peer;
                    peerType = NetworkPeerType.Client;
                    EngineHost.SendToAll("OnConnectedToServer", null);
                });
                Read(peer, s, () =>
                {
                    server = null;
                    peerType = NetworkPeerType.Disconnected;
                    // Scripts get null here, where Unity passes a NetworkDisconnection to
                    // OnDisconnectedFromServer.
                    EngineHost.SendToAll("OnDisconnectedFromServer", null);
                });
            }) { IsBackground = true }.Start();
        }

        /// Called by the frame loop: runs on the main thread what the socket threads queued.
        internal static void Poll()
        {
            while (arrivals.TryDequeue(out KeyValuePair<int, Action> arrival))
                if (arrival.Key == session) arrival.Value();
        }

        static void Queue(int s, Action action) { arrivals.Enqueue(new KeyValuePair<int, Action>(s, action)); }

        static void Accept(TcpListener from, int connections, int s)
        {
            int nextIndex = 1;
            while (true)
            {
                TcpClient socket;
                try { socket = from.AcceptTcpClient(); }
                catch (Exception) { return; }
                // A client turned away here has already connected over TCP, so it gets
                // OnConnectedToServer and then OnDisconnectedFromServer, where Unity's refused
                // client gets OnFailedToConnect.
                if (Interlocked.Increment(ref connectionCount) > connections)
                {
                    Interlocked.Decrement(ref connectionCount);
                    socket.Close();
                    continue;
                }
                IPEndPoint remote = (IPEndPoint)socket.Client.RemoteEndPoint;
                Peer peer = Open(socket, new NetworkPlayer(nextIndex++, remote.Address.ToString(), remote.Port));
                Queue(s, () =>
                {
                    clients.Add(peer);
                    EngineHost.SendToAll("OnPlayerConnected", peer.player);
                });
                new Thread(() => Read(peer, s, () =>
                {
                    clients.Remove(peer);
                    Interlocked.Decrement(ref connectionCount);
                    EngineHost.SendToAll("OnPlayerDisconnected", peer.player);
                })) { IsBackground = true }.Start();
            }
        }

        static Peer Open(TcpClient socket, NetworkPlayer player)
        {
            socket.NoDelay = true;
            return new Peer { socket = socket, player = player, writer = new BinaryWriter(socket.GetStream()) };
        }

        /// Reads one peer's messages until its socket closes, then queues the close.
        static void Read(Peer peer, int s, Action closed)
        {
            BinaryReader reader = new BinaryReader(peer.socket.GetStream());
            try
            {
                while (true)
                {
                    Message m = new Message { toPlayer = reader.ReadBoolean(), route = reader.ReadInt32(), path = reader.ReadString(), name = reader.ReadString() };
                    m.args = new object[reader.ReadInt32()];
                    for (int i = 0; i < m.args.Length; i++)
                    {
                        switch (reader.ReadChar())
                        {
                            case 's': m.args[i] = reader.ReadString(); break;
                            default: m.args[i] = new NetworkPlayer(reader.ReadInt32(), reader.ReadString(), reader.ReadInt32()); break;
                        }
                    }
                    Queue(s, () => Received(peer, m));
                }
            }
            catch (Exception) { }
            Queue(s, closed);
        }

        /// An RPC from a peer: a client runs it; the server runs what is meant for it and relays
        /// the rest to the other clients.
        static void Received(Peer from, Message m)
        {
            if (peerType == NetworkPeerType.Client) { Deliver(m); return; }
            if (m.toPlayer)
            {
                if (m.route == 0) Deliver(m);
                foreach (Peer p in clients.ToArray()) if (p.player.index == m.route) Write(p, m);
                return;
            }
            Deliver(m);
            if (m.route != (int)RPCMode.Server)
                foreach (Peer p in clients.ToArray()) if (p != from) Write(p, m);
        }

        internal static void Send(NetworkView view, string name, int route, bool toPlayer, object[] args)
        {
            if (peerType != NetworkPeerType.Server && peerType != NetworkPeerType.Client)
            {
                Debug.LogError("Can't send RPC function '" + name + "': no connection was started");
                return;
            }
            foreach (object a in args)
            {
                // Unity also sends ints, floats, Vector3, Quaternion and NetworkViewID arguments;
                // this stub refuses anything but strings and NetworkPlayers and then sends nothing
                // at all.
                if (!(a is string || a is NetworkPlayer))
                {
                    Debug.LogError("RPC '" + name + "': can't send an argument of type " + (a == null ? "null" : a.GetType().Name));
                    return;
                }
            }
            Message m = new Message { toPlayer = toPlayer, route = route, path = view.Path, name = name, args = args };
            if (peerType == NetworkPeerType.Client)
            {
                if (!toPlayer && route == (int)RPCMode.All) Deliver(m);
                Write(server, m);
            }
            else if (toPlayer)
            {
                if (route == 0) Deliver(m);
                foreach (Peer p in clients.ToArray()) if (p.player.index == route) Write(p, m);
            }
            else
            {
                if (route != (int)RPCMode.Others) Deliver(m);
                if (route != (int)RPCMode.Server) foreach (Peer p in clients.ToArray()) Write(p, m);
            }
        }

        static void Write(Peer peer, Message m)
        {
            BinaryWriter w = peer.writer;
            try
            {
                w.Write(m.toPlayer);
                w.Write(m.route);
                w.Write(m.path);
                w.Write(m.name);
                w.Write(m.args.Length);
                foreach (object a in m.args)
                {
                    if (a is string text) { w.Write('s'); w.Write(text); }
                    else
                    {
                        NetworkPlayer player = (NetworkPlayer)a;
                        w.Write('p');
                        w.Write(player.index);
                        w.Write(player.ipAddress ?? string.Empty);
                        w.Write(player.port);
                    }
                }
                w.Flush();
            }
            catch (IOException) { }       // the reader thread reports the closed link
            catch (ObjectDisposedException) { }
        }

        /// Runs an RPC on the [RPC] methods, private ones too, of the scripts beside the
        /// NetworkView with the message's path.
        static void Deliver(Message m)
        {
            foreach (NetworkView view in (NetworkView[])Object.FindObjectsOfType(typeof(NetworkView)))
            {
                // Views are matched by their hierarchy path, not by a NetworkViewID as in Unity,
                // so only the first view found with that path receives the call.
                if (view.Path != m.path) continue;
                bool received = false;
                foreach (MonoBehaviour b in view.GetComponents<MonoBehaviour>())
                {
                    MethodInfo method = EngineHost.FindMessage(b.GetType(), m.name, m.args.Length > 0);
                    if (method == null || !method.IsDefined(typeof(RPC), true)) continue;
                    received = true;
                    if (method.GetParameters().Length != m.args.Length)
                    {
                        Debug.LogError("RPC '" + m.name + "' takes " + method.GetParameters().Length + " arguments, was sent " + m.args.Length);
                        continue;
                    }
                    try { method.Invoke(b, m.args.Length > 0 ? m.args : null); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
                if (!received) Debug.LogError("RPC '" + m.name + "' has no [RPC] method on the scripts of '" + view.name + "'");
                return;
            }
            Debug.LogError("RPC '" + m.name + "': no NetworkView at '" + m.path + "'");
        }
    }
}
