/*
 * Builds in code the two scenes the game loads and every screen prefab, with the values the
 * scripts read. Scene0 adds the platform handler and the loading screen. Scene1 creates the lane,
 * sound, pin setter and decor in an order that Awake depends on. It then turns each ScreenTable
 * entry into a prefab inside the Host.Assets scope, gives each prefab to screen manager 0, 1 or 2
 * by its Holder, and wires GameManager to all of it. A screen entry is a short text spec:
 * BuildScreen parses it, Grid places it, Item builds it, and Wire puts it into a manager field by
 * reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The two scenes and the screen prefabs, with the Inspector values the scripts read. Unity keeps
	/// these in scene and prefab files; here they are built in code.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Layer numbers shared by the lane objects and InputControl; ignoreLayerMask below is 1
		/// &lt;&lt; 8 = 256, the user area's bit.
		/// </summary>
		public const int UserAreaLayer = 8, BallLayer = 9, PinLayer = 10;
		/// <summary>
		/// UserArea is centred 0.005 below this and is 0.01 thick, so its top face lies exactly at
		/// LaneY: 0.105 + 0.005 = 0.11.
		/// </summary>
		public const float LaneY = 0.11f;                       // ball centre height, the drag plane
		/// <summary>
		/// Lies inside InputControl's drag box (z from -9 to -7.5, x from -0.5 to 0.5), and the
		/// selection point shares its height and depth.
		/// </summary>
		public static readonly Vector3 BallStart = new Vector3(0f, LaneY, -8.5f);
		/// <summary>
		/// Used for both the main camera and the BallThrowPoint transform, so the view starts where
		/// a throw is aimed from.
		/// </summary>
		public static readonly Vector3 ThrowPoint = new Vector3(0f, 0.9f, -10.2f);
		public const float ThrowPitch = 15f;

		/// <summary>Scene 0: the platform handler, then the loading screen.</summary>
		public static void Scene0()
		{
			new GameObject("ExternalInterfaceHandler").AddComponent<ExternalInterfaceHandler>();
			LoadingScreen loading = new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
			loading.loadingScreen = Tex("LoadingScreen");
			loading.loadingBar = Tex("LoadingBar");
			loading.loadTime = 3f;
			loading.loadingBarStartPosX = 63f;
			loading.loadingBarStartPosY = 280f;
			loading.loadingBarWidth = 300f;
			loading.loadingBarHeight = 12f;
		}

		/// <summary>Scene 1, loaded additively by LoadingScreen. Awake runs in creation order, so the
		/// event and sound managers come first and GameManager after everything it reads.</summary>
		public static void Scene1()
		{
			// EventManager comes first and SoundManager next, so both exist before any later Awake
			// reads them.
			new GameObject("EventManager").AddComponent<EventManager>();
			BuildSound();
			// GameManager.mRef points here; the host's report prints mirror on/off from this
			// component's enabled flag.
			GameObject mirror = new GameObject("LaneMirror");
			MirrorReflection mRef = mirror.AddComponent<MirrorReflection>();

			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			// The camera starts at the throw point with a 40 degree field of view; BallOnScreen
			// projects the ball through this camera.
			cam.transform.position = ThrowPoint;
			cam.AddComponent<Camera>().fieldOfView = 40f;
			cam.AddComponent<CameraController>();

			// The lane: the ball at its start, ten pins in a triangle between z 10 and 11, the drag plane.
			GameObject ball = Body("Ball", "ball", BallLayer, BallStart, new Vector3(0.22f, 0.22f, 0.22f), true);
			ball.AddComponent<BallController>();
			ball.collider.sharedMaterial = new PhysicMaterial("BallMaterial");
			var pins = new List<PinManager>();
			// Four rows of 1, 2, 3 and 4 pins make ten. Row r sits at z = 10 + 0.3r (10, 10.3,
			// 10.6, 10.9), with x spaced 0.3 apart. Pins are numbered in row order, so Pin 1 is
			// the head pin and Pins 7 to 10 form the back row.
			float[][] rows = { new[] { 0f }, new[] { -0.15f, 0.15f }, new[] { -0.3f, 0f, 0.3f }, new[] { -0.45f, -0.15f, 0.15f, 0.45f } };
			for (int r = 0; r < rows.Length; r++)
				foreach (float x in rows[r])
				{
					PinManager pin = new PinManager();
					// Every pin is kinematic, so it stays put until some script turns its physics
					// on.
					pin.pin = Body("Pin " + (pins.Count + 1), "pin", PinLayer, new Vector3(x, 0.1f, 10f + 0.3f * r), new Vector3(0.12f, 0.2f, 0.12f), true);
					pins.Add(pin);
				}
			GameObject userArea = new GameObject("UserArea");
			userArea.layer = UserAreaLayer;
			userArea.transform.position = new Vector3(0f, LaneY - 0.005f, 0f);
			// The box is 8 wide and 40 long, covering the whole lane under the ball. Its collider
			// starts disabled.
			userArea.AddComponent<BoxCollider>().size = new Vector3(8f, 0.01f, 40f);
			userArea.collider.enabled = false;
			Transform throwPoint = new GameObject("BallThrowPoint").transform;
			throwPoint.position = ThrowPoint;
			// A positive rotation about x pitches the throw point 15 degrees downward, towards the
			// lane.
			throwPoint.rotation = Quaternion.Euler(ThrowPitch, 0f, 0f);
			Transform selectionPoint = new GameObject("BallSelectionPoint").transform;
			// Sits 0.6 to the right of BallStart at the same height and depth; the one selection
			// ball is placed here.
			selectionPoint.position = new Vector3(0.6f, LaneY, -8.5f);
			GameObject selectionBall = Prop("SelectionBall", selectionPoint.position);

			// The pin setter: the sweeper comes down in front of the pins and sweeps through them, the
			// picker lifts and sets the standing ones.
			GameObject sweeper = Body("Sweeper", "Untagged", 0, new Vector3(0f, 0.9f, 9.6f), new Vector3(1.4f, 0.1f, 0.05f), true);
			CleanerController cleaner = sweeper.AddComponent<CleanerController>();
			cleaner.tCleaner = sweeper.transform;
			// The picker hangs at z 10.45, midway between the front row (10) and the back row
			// (10.9).
			cleaner.tPicker = Prop("Picker", new Vector3(0f, 1.3f, 10.45f)).transform;

			LedController led = Prop("DisplayBoard", new Vector3(0f, 1.6f, 12f)).AddComponent<LedController>();
			led.strikeOffset = 0.75f; led.spareOffset = 0.5f; led.normalOffset = 0.25f; led.noneOffset = 0f;
			GUIBallMovement menuBall = Prop("MenuBall", new Vector3(0f, -0.6f, 0f)).AddComponent<GUIBallMovement>();
			// The menu ball is created at position2 and moves between y 0.6 and -0.6.
			menuBall.position1 = new Vector3(0f, 0.6f, 0f);
			menuBall.position2 = new Vector3(0f, -0.6f, 0f);
			new GameObject("AspectCorrector").AddComponent<AspectCorrector>()._ObjectArray = new[] { Prop("Backdrop", new Vector3(0f, 1f, 13f)) };
			Prop("Banner", new Vector3(0f, 2.2f, 12f)).AddComponent<SpriteAnimation>().type = SpriteAnimation.SpriteAnimType.X;
			new GameObject("FPS").AddComponent<FPS>();

			// Screen managers: prefabs first (assets), then the three managers, the main one off until
			// the loading screen is done.
			var prefabs = new List<GameObject>[3] { new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
			// Prefabs are built inside the scope that Host.Assets returns. This includes objects
			// that a screen's Setup creates, such as the celebration particle. The using block
			// disposes the scope even if a build throws.
			using (Host.Assets())
			{
				foreach (ScreenDef def in ScreenTable())
					prefabs[def.Holder].Add(BuildScreen(def));
			}
			string[] managerNames = { "ScreenManager", "SubScreenManager", "SubSubScreenManager" };
			var managers = new ScreenManager[3];
			for (int i = 0; i < 3; i++)
			{
				managers[i] = new GameObject(managerNames[i]).AddComponent<ScreenManager>();
				// Each manager's _screens keeps ScreenTable order. Game finds a screen's holder by
				// searching these arrays by name.
				managers[i]._screens = prefabs[i].ToArray();
			}
			managers[0]._defaultScreen = "HomeScreen";
			// HomeScreen is the default for the main manager, which stays disabled until the
			// loading screen finishes.
			managers[0].enabled = false;

			GameObject gmObject = new GameObject("GameManager");
			GameManager gm = gmObject.AddComponent<GameManager>();
			InputControl input = gmObject.AddComponent<InputControl>();
			input.enabled = false;
			input.userArea = userArea;
			input.ignoreLayerMask = 1 << UserAreaLayer;
			// InputControl keeps the dragged ball between z -9 and -7.5 and between x -0.5 and
			// 0.5, around BallStart at (0, -8.5).
			input.ballforwardDepthValue = -7.5f;
			input.ballbackwardDepthValue = -9f;
			input.ballMinXValue = -0.5f;
			input.ballMaxXValue = 0.5f;
			input.defaultAngularDrag = 0.05f;
			input.cleanerController = cleaner;
			gm.mainCamera = cam;
			gm.ballSelectionPoint = selectionPoint;
			gm.ballThrowPoint = throwPoint;
			gm.gamePlayBall = ball;
			// Only one selection ball object exists; the eight BallsManager entries below supply
			// its textures and stats.
			gm.availBalls = new[] { selectionBall };
			gm.pinManager = pins;
			gm.screenManager = managers[0];
			gm.subScreenManager = managers[1];
			gm.subSubScreenManager = managers[2];
			gm.UIballMovement = menuBall;
			gm.displayBoard = led;
			gm.mRef = mRef;
			gm.timeOutHeading = "Time Out";
			gm.timeOutSubHeading = "You took too long to throw";
			gm.sessionForceQuitHeading = "Session Ended";
			gm.sessionForceQuitSubHeading = "The other player left the game";
			gm.tips.AddRange(new[] { "Drag the ball forward to throw it", "A faster drag throws harder",
				"Swipe sideways while the ball rolls to spin it", "Win tournaments to earn trophies",
				"Unlock heavier balls with coins" });
			// Ball i (0-based) has weights[i], costs[i] and bounciness 0.1 + 0.05i. Only ball 0
			// starts unlocked, and it costs nothing.
			int[] weights = { 8, 9, 10, 11, 12, 13, 14, 16 };
			int[] costs = { 0, 50, 100, 150, 200, 250, 300, 400 };
			for (int i = 0; i < 8; i++)
			{
				BallsManager b = new BallsManager();
				b.ball = Tex("Ball" + (i + 1));
				b.ball3DTexture = Tex("Ball" + (i + 1) + "3D");
				b.isLocked = i > 0;
				b.weight = weights[i];
				b.cost = costs[i];
				b.bounciness = 0.1f + 0.05f * i;
				// Three stats that move linearly with i. For example, i = 3 gives 0.54, 0.6 and
				// 0.5, and i = 7 gives 0.86, 0.2 and 0.9.
				b.ballProperties = new List<float> { 0.3f + 0.08f * i, 0.9f - 0.1f * i, 0.2f + 0.1f * i };
				gm.balls.Add(b);
			}
			string[] names = { "Rookie", "Amateur", "Pro", "Master", "Legend" };
			int[] targets = { 60, 90, 120, 150, 200 };
			int[] rewards = { 50, 100, 150, 200, 300 };
			for (int i = 0; i < 5; i++)
			{
				// Five tournaments with rising targets and rewards; each description is built from
				// its own target score.
				TournamentManager t = new TournamentManager();
				t.tournamentName = names[i];
				t.description = "Score more than " + targets[i];
				t.targetScore = targets[i];
				t.reward = rewards[i];
				gm.tournaments.Add(t);
			}

			// Game's peer commands reach the OtherDevice added here through OtherDevice.instance.
			GameObject link = new GameObject("MultiplayerCommunicator");
			link.AddComponent<MultiplayerCommunicator>();
			link.AddComponent<OtherDevice>();
		}

		/// <summary>
		/// SoundManager has an AudioSource on its own object and four child sources, one each for
		/// music, audience, cleaner and ball sounds.
		/// </summary>
		static void BuildSound()
		{
			GameObject go = new GameObject("SoundManager");
			go.AddComponent<AudioSource>();
			SoundManager sound = go.AddComponent<SoundManager>();
			// Creates a child object under SoundManager holding a fresh AudioSource, so each
			// controller plays on its own source.
			Func<string, AudioSource> source = name =>
			{
				GameObject child = new GameObject(name);
				child.transform.parent = go.transform;
				return child.AddComponent<AudioSource>();
			};
			sound.bgMusicController = source("BGMusic");
			sound.audienceEffectController = source("Audience");
			sound.cleanerSoundController = source("Cleaner");
			sound.ballSoundController = source("BallSound");
			sound.gamePlayBGClips = new[] { Clip("GameMusic1", 60f), Clip("GameMusic2", 45f), Clip("GameMusic3", 50f) };
			sound.UIBGClip = Clip("MenuMusic", 40f);
			sound.clickClip = Clip("Click", 0.2f);
			sound.errorClip = Clip("Error", 0.3f);
			sound.unlockClip = Clip("Unlock", 0.6f);
			sound.ballLaunchClip = Clip("BallLaunch", 0.5f);
			sound.ballRollClip = Clip("BallRoll", 2f);
			sound.ballGutterClip = Clip("BallGutter", 1.2f);
			sound.ballFallClip = Clip("BallFall", 0.5f);
			sound.crowdSadMoodClip = Clip("CrowdSad", 2f);
			sound.crowdClapMoodForStrikeClip = Clip("CrowdStrike", 2.5f);
			sound.crowdClapMoodForSpareClip = Clip("CrowdSpare", 2f);
			sound.crowdGiggleMoodSound = Clip("CrowdGiggle", 2f);
			sound.cleanerSound = Clip("Cleaner", 1f);
			sound.pinCleanerCollisionSound = Clip("PinCleaner", 0.4f);
			sound.ballAndPinSingleCollisionSound = Clip("PinHit", 0.5f);
			sound.ballAndPinMultiCollisionSound = Clip("PinsHit", 0.8f);
		}

		/// <summary>A box with a Rigidbody; kinematic ones stand until something activates them.</summary>
		static GameObject Body(string name, string tag, int layer, Vector3 pos, Vector3 size, bool kinematic)
		{
			GameObject go = Prop(name, pos);
			go.tag = tag;
			go.layer = layer;
			go.AddComponent<BoxCollider>().size = size;
			Rigidbody rb = go.AddComponent<Rigidbody>();
			rb.isKinematic = kinematic;
			rb.useGravity = !kinematic;
			return go;
		}

		/// <summary>A visible object: a renderer with its own placeholder texture.</summary>
		static GameObject Prop(string name, Vector3 pos)
		{
			// Every prop has its own Material and its own texture named like the object, so no two
			// props share one.
			GameObject go = new GameObject(name);
			go.transform.position = pos;
			Material material = new Material();
			material.mainTexture = Tex(name);
			go.AddComponent<Renderer>().material = material;
			return go;
		}

		public static Texture2D Tex(string name)
		{
			// A 4x4 placeholder; only its name tells the textures apart.
			Texture2D t = new Texture2D(4, 4);
			t.name = name;
			return t;
		}

		static AudioClip Clip(string name, float length)
		{
			return AudioClip.Create(name, length);
		}

		// ------------------------------------------------------------------ screens

		public class ScreenDef
		{
			/// <summary>
			/// The name of the root object, and the name that ScreenManager.LoadScreen and Game
			/// look the screen up by.
			/// </summary>
			public string Name;
			/// <summary>
			/// The GUIItemsManager subclass added to the root; BuildScreen casts the added
			/// component to GUIItemsManager.
			/// </summary>
			public Type Manager;
			public int Holder;                      // 0 screenManager, 1 subScreenManager, 2 subSubScreenManager
			/// <summary>
			/// Pop-ups raise this to 1.5. Tips text inside TapToSkip uses 2.5 whatever this says.
			/// </summary>
			public float Exit = 0.2f;               // exit length of every item
			/// <summary>
			/// Item specs in the format the ScreenTable summary describes, in the order they are
			/// built and appended.
			/// </summary>
			public List<string> Items = new List<string>();
			/// <summary>
			/// Runs last in BuildScreen, after wiring and the placeholder textures, so the values
			/// it sets are final.
			/// </summary>
			public Action<GUIItemsManager> Setup;
		}

		/// <summary>
		/// Every screen the code loads. An item is "KIND NAME[ > FIELD][ = TEXT]": KIND B button, T text,
		/// I image, S slider knob, P the tips pop-up; FIELD is the manager field it fills ("f[]" appends
		/// to an array or list); without one, a field named as the item gets it.
		/// </summary>
		public static List<ScreenDef> ScreenTable()
		{
			// S builds a definition, appends it to t and returns it, so a call can chain .Setup on
			// the result.
			var t = new List<ScreenDef>();
			Func<string, Type, int, string[], ScreenDef> S = (name, type, holder, items) =>
			{
				ScreenDef d = new ScreenDef { Name = name, Manager = type, Holder = holder };
				d.Items.AddRange(items);
				t.Add(d);
				return d;
			};

			S("HomeScreen", typeof(HomeScreenGUIItemManager), 0, new[] { "B Exhibition", "B Pass N Play", "B MultiPlayer", "B Setting",
				"B ShowLeaderBoard > ldButton", "B RemoveAdsButton > removeAdsButton", "B Achievement > achievementButton" });
			// The ball covers are named 13_BallCover 1 to 20_BallCover 8, because Many counts from
			// 1 and 12 is added to the count. Covers, locks and stat sliders are appended to their
			// arrays in that same order.
			S("BallSelection", typeof(BallSelctionGUIItemManager), 0, Join(new[] { "B 2_AvailCoinBG", "T AvailableCoins > availableCoinsText",
				"I SelectedBall > selectedBallImage", "I SelectedBallLock > selectedBallLockImage", "T SelectedBallCost > selectedBallCostValue",
				"B 11_Selected Ball Unlock Button BG > selectedBallUnlockButton", "I TimerBG > timerImage", "T Timer > timerText",
				"B 22_NextPlayer Button BG > NextPlayerButtonBG", "B 23_Play Button BG > playButtonBG",
				"B 21_Back Button BG1 > backButtonBG1", "B 21_Back Button BG2 > backButtonBG2" },
				Many(8, i => "B " + (12 + i) + "_BallCover " + i + " > Balls[]"), Many(8, i => "I Lock " + i + " > locks[]"),
				Many(3, i => "S Stat " + i + " > sliders[]")))
				.Setup = m => ((BallSelctionGUIItemManager)m).selectedBallIndexes.Add(0);
			S("MultiPlayerScreen", typeof(MultiPlayerGUIItemsManager), 0, new[] { "B Pass N Play", "B WiFi", "B BlueTooth > bluetoothButton",
				"B BackButton", "B ChangeBallButton" });
			S("SettingScreen", typeof(SettingGUIItemsManager), 0, new[] { "B Reflection On > reflectionButton", "B Reflection Off",
				"B PushButton > pushButton", "B 5_BackButton", "S musicSlider", "S fxSlider" });
			S("SinglePlayerScreen", typeof(SinglePlayerGUIItemsManager), 0, new[] { "B Practice", "B Exhibition", "B Tournament",
				"B BackButton", "B ChangeBallButton" });
			S("TapToSkipScreen", typeof(TapToSkipGUIItemsManager), 0, new[] { "T TapToSkip = Tap to skip", "P TipsPopUp" });
			S("GamePlayScreen", typeof(GamePlayGUIItemsManager), 0, new[] { "I TimerBG > timerBG", "T Timer > timer",
				"T PlayerName > playerName", "B 3_PauseButtonBG", "B 2_BallSelectionBG" });
			S("EmptyScreen", typeof(EmptyScreenGUIItemsanager), 0, new string[0]);
			// The score card has Cells(1), which is 31 cells for one player. TAPScoreCardScreen
			// shares its manager type but has no cells.
			S("ScoreCardScreen", typeof(ScoreCardGUIItemsManager), 0, Join(new[] { "T PlayerName > playerName", "B TapButton" }, Cells(1)));
			S("TAPScoreCardScreen", typeof(ScoreCardGUIItemsManager), 0, new[] { "T PlayerName > playerName", "B TapButton" });
			string[] pause = { "B ResumeButtonBG > _ResumeButton", "B RestartButtonBG > restartButton", "B MenuButtonBG > _MenuButton", "B SettingButton" };
			// Both pause screens share the four buttons. They differ in player names (PlayerName1,
			// or PlayerName1 and PlayerName2) and in score cells (31 or 62).
			S("Pause4SinglePlayerScreen", typeof(PauseScreenGUIItemsManager), 0, Join(pause, Names(1), Cells(1)));
			S("Pause4MultiplayerScreen", typeof(PauseScreenGUIItemsManager), 0, Join(pause, Names(2), Cells(2)));
			string[] over = { "B MenuButtonBG > mainMenuButton", "B RestartButtonBG > mainRestartButton", "I NewHighScore 1 > newHighScore[]",
				"I NewHighScore 2 > newHighScore[]", "I Winner 1 > winnerImages[]", "I Winner 2 > winnerImages[]", "I Tie > winnerImages[]",
				"I RewardedCoinsBG > rewardedCoinsBG", "T RewardedCoins > rewardedCoinsText" };
			S("GameOverSinglePlayerScreen", typeof(GameOverGUIItemsManager), 0, Join(over, Names(1), Cells(1)));
			// In a network game only the middle button shows; it does what the menu button does.
			S("GameOverMultiPlayerScreen", typeof(GameOverGUIItemsManager), 0, Join(over, new[] { "B MenuButtonBG > middleMenuButton" }, Names(2), Cells(2)));
			// The five trophies are wired into the trophies array in order 1 to 5. Setup gives the
			// manager a particle prop as its prefab.
			S("TrophyScreen", typeof(TrophyGUIItemsManager), 0, Join(Many(5, i => "I Trophy " + i + " > trophies[]"), new[] { "T Reward > reward",
				"T MinRequiredScore > minRequiredScore", "T CurrentScore > currentScoreText", "I Achieved > achievedImage",
				"I Failed > failedImage", "B TapButton" }))
				.Setup = m => ((TrophyGUIItemsManager)m).celebParticlePrefab = Prop("CelebParticle", Vector3.zero);
			S("BonusBallScreen", typeof(BonusBallGUIItemsManager), 0, new[] { "T WatchVideoText = Watch a video to bowl this ball",
				"T NoThanksText = No thanks", "I Ball > _Ball", "T BallWeight > _BallWeight", "B WatchVideoButton", "B NoThanksButton" });
			S("ShopScreen", typeof(ShopGUIItemsManager), 0, Join(new[] { "I SelectedBall > selectedUIBallImage",
				"T SelectedBallWeight > selectedBallWeightText", "T SelectedBallCost > selectedBallCostText", "T AvailableCoins > availableCoins",
				"B UnlockBallButton > unLockButton", "B AvailCurrencyButton > buyCoinsButton", "B BackButton" },
				Many(8, i => "B BallCover " + i + " > balls[]"), Many(8, i => "I Lock " + i + " > locks[]")));
			// Both help texts append to helpText and show the text after " = ". lockState gets two
			// plain textures, in the order locked then achieved.
			S("RecordScreen", typeof(RecordGUIItemsManager), 0, Join(new[] { "I Achieved > achievedImage", "B RightButton > rightArrowButton",
				"B LeftButton > leftArrowButton", "B AchievementButton > acheimentButton", "I AchievementBG > acheimentBG",
				"B GlobalScoreButton > globalScoreButton", "I GlobalScoreBG > globalScoreBG", "I HelpTextBG > helpTextBGImage",
				"T HelpText 1 > helpText[] = Win this challenge", "T HelpText 2 > helpText[] = to get the trophy",
				"B LocalScoreButton", "B BackButton" }, Many(5, i => "I Trophy " + i + " > trophies[]")))
				.Setup = m => ((RecordGUIItemsManager)m).lockState = new[] { Tex("TrophyLocked"), Tex("TrophyAchieved") };

			// From here on, screens belong to subScreenManager, holder 1. Game's load command
			// disables input on the main screen before loading a holder 1 screen that has buttons.
			S("TournamentScreen", typeof(TournamentGUIItemsManager), 1, Join(Many(5, i => "T Challange " + i + " Heading > tournamentSubHeading[]"),
				Many(5, i => "I Challange " + i + " Status > status[]"), Many(5, i => "B Challange" + i + "Button"), new[] { "B CancelButton" }));
			// Pack i shows the (i-1)th cost, so Pack 1 reads "100 coins" and Pack 4 reads "1800
			// coins". The purchase buttons are numbered 3_ to 6_.
			S("BuyCoinsScreen", typeof(BuyMoreCoinsGUIItemsManager), 1, Join(Many(4, i => "T Pack " + i + " > purchaseCostTexts[] = " + new[] { 100, 450, 750, 1800 }[i - 1] + " coins"),
				Many(4, i => "T Pack " + i + " BG > purchaseCostTextsBG[]"), Many(4, i => "B " + (i + 2) + "_Purchase " + i + " Button"),
				new[] { "T RemoveAdsSupport > removeAdsSupportText = Any purchase removes ads", "B 7_Cancel Button" }));
			S("NotEnoughCoinsScreen", typeof(NotEnoughCoinsGUIItemsManager), 1, new[] { "T Message = Not enough coins",
				"T AvailableCoins > availableCoins", "B 6_Back Button", "B 5_Buy More Coins Button" });
			S("LocalRecordScreen", typeof(LocalRecordGUIItemsManager), 1, Join(Many(10, i => "T Name " + i + " > names[]"),
				Many(10, i => "T Score " + i + " > scores[]"), new[] { "B CancelButton" }));
			// The manager's confirmation type is set to Quit, matching the question text.
			S("ConfirmationPopUp", typeof(ConfirmationPopUpGUIItemManager), 1, new[] { "T Question = Quit the game?", "B YesButton", "B NoButton" })
				.Setup = m => ((ConfirmationPopUpGUIItemManager)m).confiramtionType = ConfirmationPopUpGUIItemManager.ConfirmationType.Quit;

			// Pop-ups: entered, they exit at once, so they stay up for their exit's length.
			Action<string, int, PopUpGUIItemManager.ScreenType, string[]> pop = (name, holder, type, items) =>
			{
				// Every pop-up gets a 1.5 exit in place of the default 0.2. Each call's Setup
				// captures its own screen type.
				ScreenDef d = S(name, typeof(PopUpGUIItemManager), holder, items);
				d.Exit = 1.5f;
				d.Setup = m => ((PopUpGUIItemManager)m).screenType = type;
			};
			pop("StrikePopUpScreen", 1, PopUpGUIItemManager.ScreenType.OneTime, new[] { "T Message > displayText = STRIKE!" });
			pop("SparePopUpScreen", 1, PopUpGUIItemManager.ScreenType.OneTime, new[] { "T Message > displayText = SPARE!" });
			pop("WarningPopUpScreen", 1, PopUpGUIItemManager.ScreenType.OneTime, new[] { "T Message > displayText = Hurry up, throw the ball!" });
			// Carries no text; its display text starts empty.
			pop("NextPlayerScreen", 1, PopUpGUIItemManager.ScreenType.OneTime, new[] { "T Message > displayText" });
			string[] other = Join(new[] { "T PlayerName > displayText", "T FrameNumber > frameNumber", "T TotalScore > TotalScore" },
				Many(3, i => "T Shot " + i + " > shots[]"));
			// Both other-player screens use the same spec array. Each definition copies the specs
			// into its own Items list.
			pop("OtherPlayerDisplayScreen", 2, PopUpGUIItemManager.ScreenType.OtherPlayerScore, other);
			pop("OtherPlayerLastDisplayScreen", 2, PopUpGUIItemManager.ScreenType.OtherPlayerScore, other);
			pop("InsufficientCoinScreen", 2, PopUpGUIItemManager.ScreenType.InsufficientCoins, new[] { "T Message > displayText = Not enough coins" });
			return t;
		}

		/// <summary>
		/// Counts from 1, so Many(3, f) returns f(1), f(2), f(3). With n = 0 it returns an empty
		/// array.
		/// </summary>
		static string[] Many(int n, Func<int, string> item)
		{
			string[] items = new string[n];
			for (int i = 1; i <= n; i++) items[i - 1] = item(i);
			return items;
		}

		/// <summary>
		/// Concatenates the parts in argument order. Item order decides both grid position and
		/// array index.
		/// </summary>
		static string[] Join(params string[][] parts)
		{
			var all = new List<string>();
			foreach (string[] part in parts) all.AddRange(part);
			return all.ToArray();
		}

		static string[] Names(int players)
		{
			// Gives PlayerName1 up to PlayerNameN, each appended to playerNames.
			return Many(players, p => "T PlayerName" + p + " > playerNames[]");
		}

		/// <summary>Score cells "p_f_s" (two shots a frame, three in the tenth) and totals "p_t_f".</summary>
		static string[] Cells(int players)
		{
			// Each player gets nine frames of 2 shots plus a total, and a tenth frame of 3 shots
			// plus a total: 9 × 3 + 4 = 31 cells. Cell names such as 1_10_3 or 1_t_10 are not C#
			// identifiers, so these cells never match a manager field.
			var cells = new List<string>();
			for (int p = 1; p <= players; p++)
				for (int f = 1; f <= 10; f++)
				{
					for (int s = 1; s <= (f == 10 ? 3 : 2); s++) cells.Add("T " + p + "_" + f + "_" + s);
					cells.Add("T " + p + "_t_" + f);
				}
			return cells.ToArray();
		}

		/// <summary>
		/// A screen prefab: the root named as the screen with its manager, one child per item laid out
		/// on a grid from the top of the screen (the middle, where a tap goes, left free).
		/// </summary>
		static GameObject BuildScreen(ScreenDef def)
		{
			// AddComponent takes the type from the definition, so the root holds exactly the
			// manager class the table names.
			GameObject root = new GameObject(def.Name);
			GUIItemsManager manager = (GUIItemsManager)root.AddComponent(def.Manager);
			List<Rect> cells = Grid(def.Items.Count);
			for (int i = 0; i < def.Items.Count; i++)
			{
				string spec = def.Items[i], text = null, field = null;
				// The spec's first character is the kind. The name starts after the kind and its
				// space.
				char kind = spec[0];
				string name = spec.Substring(2);
				// Text is split off before the field, so " > " inside a text never reads as a
				// field. For example, "T HelpText 1 > helpText[] = Win this challenge" gives the
				// text "Win this challenge", the field "helpText[]" and the name "HelpText 1".
				int at = name.IndexOf(" = ");
				if (at >= 0) { text = name.Substring(at + 3); name = name.Substring(0, at); }
				at = name.IndexOf(" > ");
				if (at >= 0) { field = name.Substring(at + 3); name = name.Substring(0, at); }
				// The P item uses its grid cell for its TipText. It then skips Item and Wire, so
				// no manager field gets it.
				if (kind == 'P')
				{
					// The tips pop-up: a screen of its own inside this one, with one text item.
					GameObject tips = new GameObject(name);
					tips.transform.parent = root.transform;
					PopUpGUIItemManager popUp = tips.AddComponent<PopUpGUIItemManager>();
					popUp.screenType = PopUpGUIItemManager.ScreenType.AlwaysAnimate;
					// The tip text is built with a fixed 2.5 exit and no text, whatever the
					// screen's own exit is.
					popUp.displayText = Item(tips.transform, 'T', "TipText", cells[i], 2.5f, null).GetComponent<GUIItemText>();
					continue;
				}
				GameObject item = Item(root.transform, kind, name, cells[i], def.Exit, text);
				// Only a public field whose name equals the item name is wired implicitly, as with
				// musicSlider and fxSlider on SettingScreen. A name with a space never matches.
				if (field == null && manager.GetType().GetField(name) != null) field = name;
				if (field != null) Wire(manager, field, item);
			}
			// Textures the manager names get blank placeholders.
			foreach (FieldInfo f in def.Manager.GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (f.FieldType == typeof(Texture2D) && f.GetValue(manager) == null)
					f.SetValue(manager, Tex(f.Name));
			if (def.Setup != null) def.Setup(manager);
			return root;
		}

		/// <summary>Grid cells, top row first, columns of at least 96 px, rows of at most 40 px.</summary>
		static List<Rect> Grid(int n)
		{
			// Columns = max(4, ceil(n / 8)). Rows start at ceil(n / cols) and grow until enough
			// cells lie away from the screen centre. For HomeScreen's 7 items this gives 4 columns
			// and 2 rows, which is 8 cells. On a screen taller than 164 px neither row reaches the
			// middle, so the grid is returned at once.
			int w = Host.screenWidth, h = Host.screenHeight;
			int cols = Math.Max(4, (n + 7) / 8);
			for (int rows = Math.Max(1, (n + cols - 1) / cols); ; rows++)
			{
				// Cells are at most 40 px tall. As rows are added they fill downward, until one
				// reaches the middle and is dropped.
				float cw = (float)w / cols, ch = Math.Min(40f, (float)h / rows);
				var cells = new List<Rect>();
				for (int r = 0; r < rows; r++)
					for (int c = 0; c < cols; c++)
					{
						// Screen y counts up from the bottom, so row 0 spans from h - ch to h, at
						// the top edge.
						Rect cell = new Rect(c * cw, h - (r + 1) * ch, cw, ch);
						// A cell within 2 px of the screen centre is dropped, so no item sits
						// where a tap lands.
						bool middle = cell.x - 2 <= w / 2f && w / 2f <= cell.x + cell.width + 2 && cell.y - 2 <= h / 2f && h / 2f <= cell.y + cell.height + 2;
						if (!middle) cells.Add(cell);
					}
				if (cells.Count >= n) return cells;
			}
		}

		/// <summary>One item in its cell: placed by position (viewport), sized by pixelInset, with a
		/// MenuItemExitAnim that keeps it in place for the exit's length.</summary>
		static GameObject Item(Transform parent, char kind, string name, Rect cell, float exit, string text)
		{
			int w = Host.screenWidth, h = Host.screenHeight;
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			// Position is the cell centre as a fraction of the screen. A cell at (0, h - 40) that
			// is w/4 wide and 40 tall gives x = 0.125 and y = (h - 20) / h.
			Vector3 pos = new Vector3((cell.x + cell.width / 2f) / w, (cell.y + cell.height / 2f) / h, 0f);
			go.transform.position = pos;
			// The drawn rectangle is centred on the position and covers 90 percent of the cell on
			// each side.
			Rect inset = new Rect(-cell.width * 0.45f, -cell.height * 0.45f, cell.width * 0.9f, cell.height * 0.9f);
			switch (kind)
			{
				case 'B':
					GUIItemButton button = go.AddComponent<GUIItemButton>();
					// Each button state has its own named placeholder. The face starts on the
					// normal state.
					button._texNormalState = Tex(name);
					button._texHoverState = Tex(name + " Hover");
					button._texSelectedState = Tex(name + " Selected");
					button._texLockedState = Tex(name + " Locked");
					button._texDisabledState = Tex(name + " Disabled");
					GUITexture face = go.AddComponent<GUITexture>();
					face.texture = button._texNormalState;
					face.pixelInset = inset;
					break;
				case 'I':
					go.AddComponent<GUIItemImage>();
					GUITexture image = go.AddComponent<GUITexture>();
					image.texture = Tex(name);
					image.pixelInset = inset;
					break;
				case 'T':
					go.AddComponent<GUIItemText>();
					// With no " = " part, the text is empty.
					go.AddComponent<GUIText>().text = text ?? string.Empty;
					break;
				case 'S':
					// A knob that slides between two markers at the ends of its cell.
					HorozontalSlider slider = go.AddComponent<HorozontalSlider>();
					GUITexture knob = go.AddComponent<GUITexture>();
					knob.texture = Tex(name);
					// A 16 px knob centred on its position.
					knob.pixelInset = new Rect(-8f, -8f, 16f, 16f);
					// Markers sit at 10 and 90 percent of the cell width, on the cell's middle
					// row.
					slider.leftTexture = Marker(parent, name + "Left", new Vector3((cell.x + 0.1f * cell.width) / w, pos.y, 0f));
					slider.rightTexture = Marker(parent, name + "Right", new Vector3((cell.x + 0.9f * cell.width) / w, pos.y, 0f));
					// The knob starts on the left marker. pos changes before the exit animation
					// reads it, so the animation's end position is the left marker as well.
					pos.x = slider.leftTexture.transform.position.x;
					go.transform.position = pos;
					string lower = name.ToLowerInvariant();
					// The type comes from the name's prefix, ignoring case: musicSlider gives
					// music, fxSlider gives sfx, and a ball Stat slider gives None, which is not
					// user-active.
					slider.sliderType = lower.StartsWith("music") ? HorozontalSlider.SliderType.music
						: lower.StartsWith("fx") ? HorozontalSlider.SliderType.sfx : HorozontalSlider.SliderType.None;
					slider.isControlUserActive = slider.sliderType != HorozontalSlider.SliderType.None;
					break;
			}
			// Every item kind gets the animation, with its end position set to where the item was
			// placed and its length set to the screen's exit.
			MenuItemExitAnim anim = go.AddComponent<MenuItemExitAnim>();
			anim._EndPos = pos;
			anim._Duration = exit;
			return go;
		}

		static GUITexture Marker(Transform parent, string name, Vector3 pos)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			go.transform.position = pos;
			GUITexture marker = go.AddComponent<GUITexture>();
			// A zero inset; only the marker's position is used, to bound the knob.
			marker.pixelInset = new Rect(0f, 0f, 0f, 0f);
			return marker;
		}

		/// <summary>Puts the item (as the field's type: GameObject, Transform or a component) into the
		/// manager's field, appending for "name[]" to an array or list.</summary>
		static void Wire(GUIItemsManager manager, string field, GameObject item)
		{
			// A trailing "[]" means append: "Balls[]" looks up the field Balls and adds one
			// element.
			bool append = field.EndsWith("[]");
			FieldInfo f = manager.GetType().GetField(append ? field.Substring(0, field.Length - 2) : field);
			// An unknown field name throws ArgumentException, which leaves BuildScreen and stops
			// the scene build.
			if (f == null) throw new ArgumentException(manager.GetType().Name + " has no field " + field);
			Type type = f.FieldType;
			if (!append) { f.SetValue(manager, As(item, type)); return; }
			if (type.IsArray)
			{
				// Each append copies the old array into one that is one element longer. A field
				// that is still null counts as empty, so after the eighth ball cover Balls has
				// length 8, in table order.
				Array old = (Array)f.GetValue(manager) ?? Array.CreateInstance(type.GetElementType(), 0);
				Array grown = Array.CreateInstance(type.GetElementType(), old.Length + 1);
				Array.Copy(old, grown, old.Length);
				grown.SetValue(As(item, type.GetElementType()), old.Length);
				f.SetValue(manager, grown);
			}
			else
			{
				IList list = (IList)f.GetValue(manager);
				// A list field that is null gets a new instance of its declared type before the
				// first add.
				if (list == null) { list = (IList)Activator.CreateInstance(type); f.SetValue(manager, list); }
				list.Add(As(item, type.GetGenericArguments()[0]));
			}
		}

		static object As(GameObject item, Type type)
		{
			// GameObject and Transform fields get the object itself or its transform. Any other
			// type gets the item's component of that type, which is null when the item has none.
			if (type == typeof(GameObject)) return item;
			if (type == typeof(Transform)) return item.transform;
			return item.GetComponent(type);
		}
	}
}
