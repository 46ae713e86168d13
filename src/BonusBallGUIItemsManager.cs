/*
 * Offers the player a random locked ball in exchange for watching a video ad. Start picks a locked
 * ball other than the one in the player's first selection slot, then shows its texture and weight.
 * The watch button sends a video-ad request, and its result arrives in WatchVideoCallBack, which
 * equips the offered ball on a "true" status. Every outcome, including declining, loads
 * GamePlayScreen with input set to SetRequiredPosition.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusBallGUIItemsManager : GUIItemsManager
{
	public GUIItemText WatchVideoText;
	public GUIItemText NoThanksText;
	
	public GUIItemImage _Ball;
	public GUIItemText _BallWeight;
	
	/// <summary>
	/// Index into GameManager.instance.balls of the offered ball. It stays -1 until Start picks
	/// one, and the callback reads it to equip that ball.
	/// </summary>
	private int mRandomSelectedBall = -1;
	
	void Start ()
	{
		List<int> lockedBallIndexes = new List<int>();
		
		// Collects every locked ball except the one in selection slot 0. At least one such ball
		// must exist, because the pick below indexes this list directly.
		for(int i = 0; i < GameManager.instance.balls.Count; i++)
		{
			if(GameManager.instance.CurrentPlayer.selectedBallIndexes[0] != i && GameManager.instance.balls[i].isLocked == true)
			{				
				lockedBallIndexes.Add(i);
			}
		}
		
		// Random.Range with int arguments excludes the upper bound, so with three candidates it
		// returns 0, 1 or 2.
		mRandomSelectedBall = lockedBallIndexes[Random.Range(0, lockedBallIndexes.Count)];
		_Ball.guiTexture.texture = GameManager.instance.balls[mRandomSelectedBall].ball;
		_BallWeight.guiText.text = GameManager.instance.balls[mRandomSelectedBall].weight + " lb";
		Init();
	}
	
	public override void OnEntryAnimationCompleted ()
	{
	}

	public override void OnSelectedEvent(GUIItem item)
	{
		if(meState != eGUI_ITEMS_MANAGER_STATE.Exiting)
		{	
			if(item.name == "WatchVideoButton")
			{
				// Nothing else happens here; the screen change waits until WatchVideoCallBack
				// receives the ad result.
				ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Video_Ads , string.Empty , WatchVideoCallBack);
			}
			
			if(item.name == "NoThanksButton")
			{				
				GameManager.instance.screenManager.LoadScreen("GamePlayScreen");
				GameManager.instance.GetComponent<InputControl>().inputState = InputState.SetRequiredPosition;
				ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads,"4");
			}
		}
	}

	private void WatchVideoCallBack(eEXTERNAL_REQ_TYPE reqType , string requestedId , string receivedStatus)
	{
		Debug.Log("WatchVideoCallBack()....Data Received_" + receivedStatus);	
		switch(reqType)
		{
		case eEXTERNAL_REQ_TYPE.Show_Video_Ads:
			if(receivedStatus == "true")
			{	
				// The offered ball becomes selection slot 0, and the game ball's texture, mass and
				// bounciness are copied from its entry so the physics matches the new ball.
				GameManager.instance.CurrentPlayer.selectedBallIndexes[0] = mRandomSelectedBall; 
				GameManager.instance.UpdateSelectionBallTextures();
				GameManager.instance.gamePlayBall.renderer.material.SetTexture("_MainTex",GameManager.instance.balls[mRandomSelectedBall].ball3DTexture);
				GameManager.instance.gamePlayBall.rigidbody.mass = GameManager.instance.balls[GameManager.instance.CurrentPlayer.selectedBallIndexes[0]].weight;
				
				GameManager.instance.gamePlayBall.collider.sharedMaterial.bounciness = GameManager.instance.balls[GameManager.instance.CurrentPlayer.selectedBallIndexes[0]].bounciness;
				
				GameManager.instance.screenManager.LoadScreen("GamePlayScreen");
				GameManager.instance.GetComponent<InputControl>().inputState = InputState.SetRequiredPosition;
			}
			else			
			{
				GameManager.instance.screenManager.LoadScreen("GamePlayScreen");
				GameManager.instance.GetComponent<InputControl>().inputState = InputState.SetRequiredPosition;
			}
			break;							
		default:
			Debug.Log("WatchVideoCallBack()....Invalid received Data");
			break;			
		}
	}	
}
