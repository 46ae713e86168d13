/*
 * Fires the game start event in Awake and runs the base Init in Start.
 */
using UnityEngine;

public class TapToSkipGUIItemsManager : GUIItemsManager
{
    void Awake()
    {
        EventManager.instance.GameStartTrigger();
    }

    void Start()
    {
        Init();
    }
}
