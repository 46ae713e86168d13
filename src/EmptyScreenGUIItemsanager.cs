/*
 * Screen with no handlers of its own; Start only runs Init.
 */
using UnityEngine;

public class EmptyScreenGUIItemsanager : GUIItemsManager 
{
	void Start()
	{
		Init();
	}
}
