using UnityEngine;

public enum eMULTIPLAYER_REQ_TYPE
{
	StartMultiPlayerWIFI,
	StartMultiPlayerBT,
	QuitGameSession,
	SendShotScore,
	SendCurrentPlayerName
}

/// <summary>
/// The game's side of a match between two devices: hands every request to the WiFi or Bluetooth
/// link, and applies what the other device sends back through the On... receive methods.
/// </summary>
public class MultiplayerCommunicator : MonoBehaviour
{
	public delegate void ResponseCallBack(string Result);

	public static MultiplayerCommunicator Instance = null;

	ResponseCallBack connectionCallBack = null;
	// Set when the other device accepts, cleared when the session ends, so an end only goes home
	// once.
	bool isConnected = false;

	void Awake()
	{
		Instance = this;
	}

	public void SendRequest(eMULTIPLAYER_REQ_TYPE reqType, string data)
	{
		SendRequest(reqType, data, null);
	}

	/// <summary>
	/// A connection request keeps its callback until the other device answers "true" or "false".
	/// QuitGameSession ends the session on this side as soon as it is handed over.
	/// </summary>
	public void SendRequest(eMULTIPLAYER_REQ_TYPE reqType, string data, ResponseCallBack callBack)
	{
		if (reqType == eMULTIPLAYER_REQ_TYPE.StartMultiPlayerWIFI || reqType == eMULTIPLAYER_REQ_TYPE.StartMultiPlayerBT)
		{
			connectionCallBack = callBack;
		}
		OtherDevice.instance.Send(reqType, data);
		if (reqType == eMULTIPLAYER_REQ_TYPE.QuitGameSession)
		{
			OnSessionEnded(data);
		}
	}

	/// <summary>
	/// The other device's answer to a connection request, "true" or "false".
	/// </summary>
	public void OnConnectionResult(string Result)
	{
		isConnected = (Result == "true");
		if (connectionCallBack != null)
		{
			ResponseCallBack callBack = connectionCallBack;
			connectionCallBack = null;
			callBack(Result);
		}
	}

	public void OnPlayerNameReceived(string playerName)
	{
		GameManager.instance.Players[1].playerName = playerName;
	}

	/// <summary>
	/// Adds the other player's shot to Players[1] the way InputControl adds the local player's,
	/// then lets the open screen repaint.
	/// </summary>
	public void OnShotScoreReceived(string scoreText)
	{
		AddPlayer player = GameManager.instance.Players[1];
		int score = int.Parse(scoreText);
		if (player.frames.Count < player.frame)
		{
			FrameManager newFrame = new FrameManager();
			newFrame.state = FrameState.None;
			player.frames.Add(newFrame);
		}
		player.frames[player.frame - 1].shotScore.Add(score);
		player.shotNumber += 1;
		GameManager.instance.UpdateScore(player, false);
		// The delegate still points at the last screen that set it, which may have closed since.
		if (GameManager.instance.OnreceiveUpdateScore != null && (GameManager.instance.OnreceiveUpdateScore.Target as MonoBehaviour) != null)
		{
			GameManager.instance.OnreceiveUpdateScore();
		}
	}

	/// <summary>
	/// Called when this side quits or the other side leaves; message is "heading_subheading".
	/// Goes home as the quit confirmation does, since the quitting screens load nothing themselves.
	/// </summary>
	public void OnSessionEnded(string message)
	{
		if (!isConnected)
		{
			return;
		}
		isConnected = false;
		Debug.Log(message);
		GameManager.instance.screenManager.LoadScreen("HomeScreen");
		GameManager.instance.SetUICamera(CameraMovementType.elliptical, true);
		GameManager.instance.ResetData();
	}
}
