/*
 * Draws a Start button near the screen centre that raises the game-start event and hides until
 * StartGUI enables the component again.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{

	public	enum	eGameState
	{
		Home,
		GamePlayState,
		GamePauseState,
		GameOverState,
	}

	void Awake ()
	{
	
	}

	void OnGUI ()
	{
		if(GUI.Button(new Rect(Screen.width/2f - 100f,Screen.height/2f - 100f,100f,100f),"Start"))
		{
			EventManager.instance.GameStartTrigger();
			// A disabled component gets no OnGUI calls, so the button disappears.
			enabled	=	false;
		}
	}

	public void	StartGUI()
	{
		enabled	=	true;
	}

	void GameStart ()
	{
	
	}

	void GamePause ()
	{
	
	}

	void GameResume ()
	{
	
	}

	void GameOver ()
	{
	
	}
}
