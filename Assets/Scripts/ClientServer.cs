/*
 * Links a desktop editor and a device over Unity's legacy networking in debug mode. The device, or
 * an editor flagged imaserver, starts a server that other peers join. When a client joins, the
 * server sends that client its own NetworkPlayer. String messages then travel through
 * SendInfoToServer to ReceiveInfoFromClient on the server, or through SendInfoToClient to
 * ReceiveInfoFromServer on the other peers. Each receiving method raises a static event for
 * subscribers such as MobileToolkit. The static connected flag tracks the client's connection
 * state.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ClientServer : MonoBehaviour
{
    public bool imaserver = false;
    public string serverIP = "127.0.0.1";
    public int port = 25000;
    private int playerCount = 0;
    private NetworkPlayer _myNetworkPlayer;
    
    public bool showGUI = false;
    
    /// <summary>
    /// Set only by the client-side connect and disconnect callbacks below.
    /// </summary>
    public static bool connected = false;
    
    //singleton
    private static GameObject ThisGameObject;
    
    /// <summary>
    /// Cached on first access to Instance.
    /// </summary>
    private static ClientServer instance;

    private Dictionary<int, GameObject> m_instanceMap = new Dictionary<int, GameObject>();
    
    //events
    public static event Action<string> ReceiveInfoFromClientEvent;
    public static event Action<string> ReceiveInfoFromServerEvent;

    //singleton
    public static ClientServer Instance 
    {
       get 
        {
           // ThisGameObject is assigned only in Start, so reading Instance before any ClientServer
           // has started throws.
           if(instance == null)
            {
               instance = ThisGameObject.GetComponent<ClientServer>();
           }
           return instance;
       }
    }
    
    void Start() 
    {
        ThisGameObject = gameObject;
        
        if(GameEngine.StaticDebugMode)
        {
            //initialize server if editor is not running or if more than one instance of the editor is running (probably because one instance of the editor will connect to the device)
            if(Application.isEditor == false || imaserver == true) 
            {
                // The peer-type guard keeps an already running server or client from being
                // initialized again.
                if (Network.peerType == NetworkPeerType.Disconnected)
                {
                    // Allows up to 10 connections without NAT punchthrough.
                    Network.InitializeServer(10, port, false);
                }
            }
            else if (Network.peerType == NetworkPeerType.Disconnected)
            {
                Network.Connect(serverIP, port);
            }
        }
    }

    void OnServerInitialized(NetworkPlayer player)
    {
        Debug.Log("Mobile Toolkit server started: " + player.ipAddress + ":" + player.port);
    }

    void OnPlayerConnected(NetworkPlayer player) 
    {
        //ask mobile device to return unique id
        AskClientForInfo(player);
    }

    void AskClientForInfo(NetworkPlayer player) 
    {
        // Targets only the new player and passes that player's own handle, so the client learns
        // how the server identifies it.
        networkView.RPC("SetPlayerInfo", player, player);
    }

    //this function will be executed by the server
    //Invokes a function in the subscribing game object that wants this information.  Must remember to de-register in OnDestroy
    [RPC]
    private void ReceiveInfoFromClient(string clientMessage)
    {
        Debug.Log("ReceiveInfoFromClient:" + clientMessage);
        // Raising an event with no subscribers would throw, so it is checked first.
        if(ReceiveInfoFromClientEvent != null)
        {
            Debug.Log("Fire Event ReceiveInfoFromClientEvent");
            ReceiveInfoFromClientEvent(clientMessage);
        }
    }
    
    //mobile device server
    //execute the function that is registered
    [RPC]
    void SendInfoToClient(string messageToSend)
    {
        // RPCMode.Others runs the handler on every peer except the caller.
        networkView.RPC("ReceiveInfoFromServer", RPCMode.Others, messageToSend);
    }

    //desktop application fires this function to send info to mobile device
    [RPC]
    public void SendInfoToServer(string messageToSend)
    {
        // RPCMode.Server runs ReceiveInfoFromClient only on the server.
        networkView.RPC("ReceiveInfoFromClient", RPCMode.Server, messageToSend);
    }
    
    [RPC]
    private void SetPlayerInfo(NetworkPlayer player) 
    {
        //the identifier for the device
        _myNetworkPlayer = player;
    }
    
    [RPC]
    private void ReceiveInfoFromServer(string someInfo)
    {
        Debug.Log("ReceiveInfoFromServer:" + someInfo);
        if(ReceiveInfoFromServerEvent != null)
        {
            Debug.Log("Fire Event ReceiveInfoFromServerEvent");
            ReceiveInfoFromServerEvent(someInfo);
        }  
    }
    
    void OnConnectedToServer()
    {
        connected = true;
        Debug.Log("Mobile Toolkit connected to device");
    }
    
    void OnDisconnectedFromServer()
    {
        connected = false;
        Debug.Log("Mobile Toolkit Disconnected from device");
    }
}
