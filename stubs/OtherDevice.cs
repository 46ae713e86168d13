// Stand-in for the other device and the WiFi/Bluetooth link to it: records what this side sends, and the example and tests play the opponent through it.
using System.Collections.Generic;
using UnityEngine;

public class OtherDevice : MonoBehaviour
{
	public static OtherDevice instance = null;

	/// <summary>Every request this side sent, as its type, a space and its data.</summary>
	public List<string> Sent = new List<string>();

	void Awake()
	{
		instance = this;
	}

	public void Send(eMULTIPLAYER_REQ_TYPE reqType, string data)
	{
		Sent.Add(reqType + " " + data);
	}

	public void Answer(bool accepted)
	{
		MultiplayerCommunicator.Instance.OnConnectionResult(accepted ? "true" : "false");
	}

	public void SendName(string playerName)
	{
		MultiplayerCommunicator.Instance.OnPlayerNameReceived(playerName);
	}

	public void SendShot(int score)
	{
		MultiplayerCommunicator.Instance.OnShotScoreReceived(score + string.Empty);
	}

	/// <summary>The other player quits: its game sends the same "heading_subheading" message.</summary>
	public void Leave()
	{
		MultiplayerCommunicator.Instance.OnSessionEnded(GameManager.instance.sessionForceQuitHeading + "_" + GameManager.instance.sessionForceQuitSubHeading);
	}
}
