/*
 * Network manager subclass that logs each host, server and client lifecycle callback under an
 * underscore-prefixed name. Each override then defers to the base implementation, so the built-in
 * connection, scene and player-spawning behaviour stays the same. The base calls matter: removing
 * one drops that default step.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MyNetworkManager : NetworkManager {

	public GameStatus gameStatus;

	// Use this for initialization
	void Start () {
		
	}

	public override void OnStartHost()
	{
	    Debug.Log ("_OnStartHost");
		base.OnStartHost();
	}

	public override void OnStartServer()
	{
	    Debug.Log ("_OnStartServer");
		base.OnStartServer();	
	}

	public override void OnServerConnect(NetworkConnection conn)
	{
	    Debug.Log ("_OnServerConnect");
		base.OnServerConnect(conn);
	}

	public override void OnStartClient(NetworkClient client)
	{
	    Debug.Log ("_OnStartClient");
		base.OnStartClient(client);
	}

	/// <summary>
	/// The base call marks the client ready and may add its player.
	/// </summary>
	public override void OnClientConnect(NetworkConnection conn)
	{
	    Debug.Log ("_OnClientConnect");
		base.OnClientConnect(conn);
	}

	public override void OnServerSceneChanged(string sceneName)
	{    Debug.Log ("_OnServerSceneChanged");
		base.OnServerSceneChanged(sceneName);
	}

	public override void OnServerReady(NetworkConnection conn)
	{
	    Debug.Log ("_OnServerReady");
		base.OnServerReady(conn);
	}

	/// <summary>
	/// The base call creates the player object for this connection and adds it.
	/// </summary>
	public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
	{
	    Debug.Log ("_OnServerAddPlayer");
		base.OnServerAddPlayer(conn, playerControllerId);
	}

	/// <summary>
	/// The base call readies the client after its scene change; without it, the client would not
	/// proceed.
	/// </summary>
	public override void OnClientSceneChanged(NetworkConnection conn)
	{
	    Debug.Log ("_OnClientSceneChanged");
		base.OnClientSceneChanged(conn);
	}

	/// <summary>
	/// The base call destroys the player objects owned by the departing connection.
	/// </summary>
	public override void OnServerDisconnect(NetworkConnection conn)
	{
	    Debug.Log ("_OnServerDisconnects");
		base.OnServerDisconnect(conn);
	}

	public override void OnStopHost()
	{
	    Debug.Log ("_OnStopHost");
		base.OnStopHost();
	}

	public override void OnStopServer()
	{
	    Debug.Log ("_OnStopServer");
		base.OnStopServer();
	}

	public override void OnStopClient()
	{
	    Debug.Log ("_OnStopClient");
		base.OnStopClient();
	}

}
