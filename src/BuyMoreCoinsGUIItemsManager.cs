/*
 * Runs a coin-purchase overlay with four pack buttons, each sending a consumable in-app request
 * whose result comes back to InAppPurchase. A successful purchase adds a fixed number of coins for
 * that pack. It then asks the ball selection screen, captured in Start, to refresh its currency
 * and exits with AutoDestroy as the exit callback. When the entry animation finishes,
 * managerExitCallBack becomes the default exit callback, and a pending isQuitRequired closes the
 * screen one frame later. The keys array maps each price label slot to a stored price string.
 */
using UnityEngine;
using System.Collections;

public class BuyMoreCoinsGUIItemsManager : GUIItemsManager
{
    /// <summary>
    /// Captured in Start from whatever manager the screen manager holds as current at that moment;
    /// InAppPurchase messages it only when it is not null.
    /// </summary>
    GameObject ballSelectionScreen;

    public GUIItemText[] purchaseCostTexts;
    public GUIItemText[] purchaseCostTextsBG;
    public GUIItemText removeAdsSupportText;

    /// <summary>
    /// Read by index alongside purchaseCostTexts and purchaseCostTextsBG in GetInAppData, so those
    /// arrays must have no more than four entries.
    /// </summary>
    string[] keys;
    /// <summary>
    /// Set only by GetInAppData on a status other than "true", and acted on only when the entry
    /// animation completes.
    /// </summary>
    bool isQuitRequired = false;
    void Awake()
    {
        // Hides the support text whenever DataStorage returns 1 for isAdsActivated.
        if (EventManager.instance.DataStorage("isAdsActivated", 1, true) == 1)
        {
            removeAdsSupportText.gameObject.SetActive(false);
        }
        keys = new string[4];
        keys[0] = "com.galrirel.pocket1";
        keys[1] = "com.galrirel.pocket2";
        keys[2] = "com.galrirel.pocket3";
        keys[3] = "com.galrirel.pocket4";
    }

    // Use this for initialization
    void Start()
    {
        Init();
        ballSelectionScreen = GameManager.instance.screenManager.mcurGUIItemsManager.gameObject;
    }

    public override void OnBackButton(string pString)
    {
        State = eGUI_ITEMS_MANAGER_STATE.Exiting;
        SoundManager.instatnce.ClickSound();
    }

    public override void OnSelectedEvent(GUIItem item)
    {
        // Taps are ignored while the screen is entering or exiting, so a tap during animation
        // sends no purchase request.
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            SoundManager.instatnce.ClickSound();
            if (item.name == "7_Cancel Button")
            {
                State = eGUI_ITEMS_MANAGER_STATE.Exiting;

            }
            if (item.name == "3_Purchase 1 Button")
            {
                // The id "1" to "4" sent here comes back as requestedId in InAppPurchase and
                // selects the coin amount there.
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppConsumable,"1",InAppPurchase);

            }
            if (item.name == "4_Purchase 2 Button")
            {
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppConsumable, "2", InAppPurchase);

            }
            if (item.name == "5_Purchase 3 Button")
            {
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppConsumable, "3", InAppPurchase);

            }
            if (item.name == "6_Purchase 4 Button")
            {
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppConsumable, "4", InAppPurchase);


            }

        }
    }

    public override void OnEntryAnimationCompleted()
    {
        // Set once entry has finished so a normal exit destroys this object; InAppPurchase may
        // replace it with AutoDestroy.
        onExitCompleteCallBack = new actionComplete(managerExitCallBack);
        if (isQuitRequired)
        {
            StartCoroutine(WaitAndClose());
        }
    }

    IEnumerator WaitAndClose()
    {
        // Defers the switch to Exiting by one frame instead of changing state inside the
        // entry-completed callback.
        yield return new WaitForEndOfFrame();
        State = eGUI_ITEMS_MANAGER_STATE.Exiting;
    }

    public override void OnExitAnimationCompleted()
    {
        // Hands input back to the main screen manager once this overlay has animated away.
        GameManager.instance.screenManager.EnableInput();
    }

    void managerExitCallBack()
    {
        Destroy(gameObject);
    }

    void GetInAppData(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        Debug.Log("GetInAppData()....Data Received_" + receivedStatus);
        // Sent before the status is examined, so the loading screen closes and input returns on
        // success and failure alike.
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.StopLoadingScreen, string.Empty);
        _screenManager.EnableInput();
        switch (reqType)
        {
            case eEXTERNAL_REQ_TYPE.GetInAppData:
                

                if (receivedStatus == "true")
                {
                    // Each label and its background copy get the same stored string, keyed by
                    // keys[i].
                    for (int i = 0; i < purchaseCostTexts.Length; i++)
                    {
                        purchaseCostTexts[i].guiText.text = EventManager.instance.DataStorage(keys[i], string.Empty);
                        purchaseCostTextsBG[i].guiText.text = EventManager.instance.DataStorage(keys[i], string.Empty);
                        
                    }
                }
                else
                {
                    isQuitRequired = true;
                }
                break;

            default:
                Debug.Log("GetInAppData()....Invalid received Data");
                break;
        }
    }

    void InAppPurchase(eEXTERNAL_REQ_TYPE reqType,string requestedId, string receivedStatus)
    {
        // Sub-screen input is re-enabled first, whatever the request type or status.
        GameManager.instance.subScreenManager.EnableInput();
        switch (reqType)
        {
            case eEXTERNAL_REQ_TYPE.InAppConsumable:
                

                if (receivedStatus == "true")
                {

                    // A successful coin purchase also writes 1 for isAdsActivated, the value Awake
                    // checks to hide the support text.
                    EventManager.instance.DataStorage("isAdsActivated", 1, false);
                    // Example: requestedId "3" adds 750 coins. A successful status with an id
                    // outside "1" to "4" adds nothing.
                    switch (requestedId)
                    {
                        case "1":
                            GameManager.instance.Coins += 100;
                            break;
                        case "2":
                            GameManager.instance.Coins += 450;
                            break;
                        case "3":
                            GameManager.instance.Coins += 750;
                            break;
                        case "4":
                            GameManager.instance.Coins += 1800;
                            break;
                    }
                }
                else
                {
                    Debug.Log("InApp Process has been canceled by User.");
                }
                break;

            default:
                Debug.Log("InAppPurchase()....Invalid received Data");
                break;
        }
        if(ballSelectionScreen!=null)
        {
            // Sent after a cancel as well, so the other screen redraws its coin count either way.
            ballSelectionScreen.SendMessage("UpdateUICurrency");
            if (receivedStatus == "true")
            {
                // Only a success closes the overlay, and AutoDestroy replaces the exit callback.
                // Both callbacks destroy this object.
                State = eGUI_ITEMS_MANAGER_STATE.Exiting;
                onExitCompleteCallBack = new actionComplete(AutoDestroy);
            }
        }
       
        
    }

    void AutoDestroy()
    {
        Destroy(gameObject);
    }
}
