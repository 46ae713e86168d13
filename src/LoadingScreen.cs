using UnityEngine;

/// <summary>
/// Shows a full-screen image and a growing bar for loadTime seconds, loads scene 1 additively
/// partway through, then enables the ScreenManager and removes itself.
/// </summary>
public class LoadingScreen : MonoBehaviour {
	public GameObject everyPlayPrefab = null;
	public Texture2D loadingScreen;
	public Texture2D loadingBar;
	public float loadTime;
	public float loadingBarStartPosX;
	public float loadingBarStartPosY;
	public float loadingBarWidth;
	public float loadingBarHeight;
	
	// Variable declared only to calculate ratio for touch screen and tab.
	float width;
	float height;
	float time;
	
	float 	midPointToLoad;
	bool	isCrossedMidPoint = false;
	
	void Awake(){
		// Range of mid point is set so the game would load
		// 1/4 to 7/8 of loading time.
		midPointToLoad = Random.Range(loadTime/4, 7*loadTime/8);
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Initialize,string.Empty,null);
	}

	// Use this for initialization
	void Start () {
	}
	
	void OnGUI(){
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loadingScreen);
		// Bar layout values are given for a 426x320 reference screen and scaled to the real size;
		// the width grows as time/loadTime.
		GUI.DrawTexture(new Rect(loadingBarStartPosX * width/426, loadingBarStartPosY * height/320,
		                         time/loadTime * loadingBarWidth * width/426, loadingBarHeight * height/320), loadingBar);	
	}
	// Update is called once per frame
	void Update () {
		// width and height are first set in Update, so any OnGUI call before the first Update uses
		// zero.
		width = Screen.width;
		height = Screen.height;
		time += Time.deltaTime;
			
		// The flag makes the additive load happen only once.
		if(!isCrossedMidPoint && time > midPointToLoad){
			Application.LoadLevelAdditive(1);
			isCrossedMidPoint = true;
		}
		if(time > loadTime){
			GameObject.Find("ScreenManager").GetComponent<ScreenManager>().enabled = true;
			Destroy(gameObject);
		}
	}
}
