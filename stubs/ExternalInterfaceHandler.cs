// Stand-in for the ad, billing, leaderboard and sign-in services: records each request and answers as they would when nothing is bought or watched.
using System.Collections.Generic;
using UnityEngine;

public enum eEXTERNAL_REQ_TYPE
{
	Initialize,
	Send_Score,
	RateApplication,
	Show_Banner_Top_Ads,
	Show_Score,
	Show_Achievement,
	Send_Achievement,
	Show_FullScreen_Ads,
	Show_Video_Ads,
	InAppConsumable,
	InAppNonConsumable,
	GetInAppData,
	StopLoadingScreen
}

public enum eEXTERNAL_BackGround_FullAds
{
	Activate,
	Deactivate
}

public enum eEXTERNAL_Build_Type
{
	Free,
	Premium,
	Custom
}

public class ExternalInterfaceHandler : MonoBehaviour
{
	public delegate void RequestCallBack(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus);

	public static ExternalInterfaceHandler Instance = null;

	/// <summary>Status a purchase's callback gets; only test code sets it ("true" = paid).</summary>
	public static string purchaseStatus = "false";
	/// <summary>Status a video ad's callback gets; only test code sets it ("true" = watched).</summary>
	public static string videoStatus = "false";

	public eEXTERNAL_Build_Type BuildType = eEXTERNAL_Build_Type.Free;
	public eEXTERNAL_BackGround_FullAds ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;
	/// <summary>Every request, as its type, a space and its data.</summary>
	public List<string> Requests = new List<string>();

	void Awake()
	{
		Instance = this;
	}

	public bool SendRequest(eEXTERNAL_REQ_TYPE reqType, string data)
	{
		return SendRequest(reqType, data, null);
	}

	/// <summary>
	/// Purchases and video ads answer their callback at once; other requests have no answer.
	/// Returns false for Show_FullScreen_Ads (no ad shown), true otherwise.
	/// </summary>
	public bool SendRequest(eEXTERNAL_REQ_TYPE reqType, string data, RequestCallBack callBack)
	{
		Requests.Add(reqType + " " + data);
		if (callBack != null)
		{
			switch (reqType)
			{
			case eEXTERNAL_REQ_TYPE.InAppConsumable:
			case eEXTERNAL_REQ_TYPE.InAppNonConsumable:
				callBack(reqType, data, purchaseStatus);
				break;
			case eEXTERNAL_REQ_TYPE.Show_Video_Ads:
				callBack(reqType, data, videoStatus);
				break;
			}
		}
		return reqType != eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads;
	}
}
