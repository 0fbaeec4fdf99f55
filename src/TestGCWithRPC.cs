using System;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Game Center messaging between the two devices: a message is its name and its payload; one that
/// arrives calls the method of that name on the running Game Center mode.
/// </summary>
public class TestGCWithRPC : MonoBehaviour
{
	public static TestGCWithRPC Instance;

	void Awake()
	{
		Instance = this;
	}

	// Listening only while enabled: the channel outlives the scene.
	void OnEnable()
	{
		GameCenterPeers.dataReceived += OnDataReceived;
		GameCenterPeers.playerLeft += OnPlayerLeft;
	}

	void OnDisable()
	{
		GameCenterPeers.dataReceived -= OnDataReceived;
		GameCenterPeers.playerLeft -= OnPlayerLeft;
	}

	/// <summary>The other device has left the match: the mode answers as to the other machine leaving the local network's game.</summary>
	void OnPlayerLeft()
	{
		if (MultiPlayerGC.Instance)
		{
			MultiPlayerGC.Instance.SendMessage("OnDisconnectedFromServer");
		}
	}

	public void SendMessageToAllPeersWithBytes(string messageName, byte[] bytes, bool reliable)
	{
		GameCenterPeers.SendDataToAllPeers(Pack(messageName, bytes), reliable);
	}

	/// <summary>Packed as the name's length, the name, then the payload.</summary>
	public static byte[] Pack(string messageName, byte[] bytes)
	{
		byte[] name = Encoding.UTF8.GetBytes(messageName);
		byte[] data = new byte[1 + name.Length + bytes.Length];
		data[0] = (byte)name.Length;
		name.CopyTo(data, 1);
		bytes.CopyTo(data, 1 + name.Length);
		return data;
	}

	public static string MessageName(byte[] data)
	{
		return Encoding.UTF8.GetString(data, 1, data[0]);
	}

	public static byte[] Payload(byte[] data)
	{
		byte[] payload = new byte[data.Length - 1 - data[0]];
		Array.Copy(data, 1 + data[0], payload, 0, payload.Length);
		return payload;
	}

	void OnDataReceived(byte[] data)
	{
		MethodInfo handler = MultiPlayerGC.Instance ? MultiPlayerGC.Instance.GetType().GetMethod(MessageName(data), new Type[] { typeof(byte[]) }) : null;
		if (handler != null)
		{
			handler.Invoke(MultiPlayerGC.Instance, new object[] { Payload(data) });
		}
	}
}
