/*
 * Shows the result of a tournament run for the first player and celebrates a win. Awake finds each
 * tournament whose target score equals the player's and compares that target with the final frame
 * total. On success it credits and stores the coin reward, marks the trophy and sends an
 * achievement request. Update spawns a celebration particle about once a second while achieved,
 * and leaves for GameOverSinglePlayerScreen after five seconds or on a tap.
 */
using UnityEngine;

public class TrophyGUIItemsManager : GUIItemsManager {

	public GameObject celebParticlePrefab;

	/// <summary>
	/// Indexed in parallel with GameManager.instance.tournaments, so it needs at least as many
	/// entries.
	/// </summary>
	public GameObject[] trophies;
	public GUIItemText reward;
	public GUIItemText minRequiredScore;
	public GUIItemText currentScoreText;

	public GUIItemImage achievedImage;
	public GUIItemImage failedImage;

	private Vector3 lastPosition;
	private float timer;
	private bool isAchieved;

	private float screenTimer;

	/// <summary>
	/// Horizontal scale relative to a 480-pixel-wide layout, applied to particle offsets; on a
	/// 960-pixel-wide screen it is 2.
	/// </summary>
	private float factor =1f;

	void Awake()
	{
		factor = Screen.width/480f;

		lastPosition = new Vector3(Screen.width/2f, Screen.height/2f, 0);
		achievedImage.gameObject.SetActive(false);
		failedImage.gameObject.SetActive(false);

		for(int i=0; i < GameManager.instance.tournaments.Count; i++)
		{

			trophies[i].SetActive(false);

			if(GameManager.instance.tournaments[i].targetScore == GameManager.instance.Players[0].targetScore)
			{
				trophies[i].SetActive(true);
				// The final score is the running total of the last frame, at index maxFrames-1,
				// parsed from its display string.
				int score = int.Parse(GameManager.instance.Players[0].finalTotalScoreList[GameManager.instance.Players[0].maxFrames-1]);

			if(GameManager.instance.tournaments[i].targetScore <= score)
				{
					isAchieved = true;

					GameManager.instance.Coins += GameManager.instance.tournaments[i].getReward ();
					
					EventManager.instance.DataStorage("AvailCoins",(GameManager.instance.Coins + ""), false);
					
					reward.guiText.text = GameManager.instance.tournaments[i].getReward () + " Coins";
					
					GameManager.instance.tournaments[i].isAchived = true;
					
					EventManager.instance.DataStorage("Trophy"+i, "T", false);
					
					achievedImage.gameObject.SetActive(true);

					// Achievement ids are 1-based, so tournament 0 is sent as "1".
					ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Achievement, (i+1)+"");
				}
				else
				{
					reward.guiText.text = 0 + " Coins";
					failedImage.gameObject.SetActive(true);
				}

				currentScoreText.gameObject.SetActive(true);
				currentScoreText.guiText.text = "Score: "+score;

				minRequiredScore.gameObject.SetActive(true);
				minRequiredScore.guiText.text = "Min. Req.Score: "+GameManager.instance.tournaments[i].targetScore;
			}
			
		}
	}



	
	void Start ()
	{
		Init();
	}

	void Update()
	{
		screenTimer +=Time.deltaTime;

		if(isAchieved)
		{
			timer += Time.deltaTime;
			if(timer > 1f)
			{
				lastPosition.z = 0.5f;
				GameObject celebParticle = Instantiate(celebParticlePrefab, GameManager.instance.mainCamera.camera.ScreenToWorldPoint(lastPosition),Quaternion.identity) as GameObject;
				celebParticle.transform.parent = GameManager.instance.mainCamera.transform;
				
				// Picks the next burst position around screen centre. A radius of 100 to 249 (the
				// int upper bound is exclusive) is scaled by factor and by separate unit-circle
				// samples for x and y.
				lastPosition.x = Screen.width/2f + Random.Range(100,250) * factor * Random.insideUnitCircle.x;
				lastPosition.y = Screen.height/2f + Random.Range(100,200) * factor * Random.insideUnitCircle.y;
				
				timer = 0f;
			}
		}

		if(screenTimer > 5f)
		{
			// A null item serves as the timeout signal, handled only while the manager is Settled.
			OnSelectedEvent(null);
		}
		checkUserButtonInput();
	}



	public override void OnSelectedEvent(GUIItem item)
	{
		if(meState == eGUI_ITEMS_MANAGER_STATE.Settled)
		{	
			if(item == null)
			{
				_screenManager.LoadScreen("GameOverSinglePlayerScreen");
				GameManager.instance.SetUICamera(CameraMovementType.elliptical, true);
				return;
			}

			if(item.name == "TapButton")
			{
				_screenManager.LoadScreen("GameOverSinglePlayerScreen");
				GameManager.instance.SetUICamera(CameraMovementType.elliptical, true);
			}
		}
	}
}
