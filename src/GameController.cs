/*
 * Runs one play session of an endless driving game: it spawns the selected car, streams road
 * segments ahead from a pool, recycles the ones left behind, passes turn and lane-switch taps to
 * the player object, and records results when the run ends. Awake starts four segment-building
 * coroutines, and Update starts more whenever fewer than Constants.ForwardLimit segments are
 * queued. Each segment is named after the running groundCount so it can be matched against
 * currentGroundCount. The fields currentDirection, currentGround, straightCount, preDirection and
 * preRoateDegree carry road-building state from one segment to the next. Tutorial runs replace the
 * random builder with a scripted one and gate input through tutorialMode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DarkTonic.MasterAudio;
using Exploder;
using GameDataEditor;
using SmartLocalization;
using NGUI = NGUITools;

public class GameController : MonoBehaviour
{

	public Transform cameraObject;
	internal Transform playerObject;
	public PoolingSystem poolingSystem;
	public Transform planeObject;
	public GameObject smokeParticle;

	public Text scoreText;
	public Text KillText;
	internal int killCount = 0;
	internal Vector3 playerPos;
	internal Vector3 playerPrevPos;
	internal bool gameStart;
	internal bool gameOver;
	internal float turnDirection;
	internal bool crossDirection;
	public int groundCount;
	/// <summary>
	/// Last segment built; CreatePoolingGround places the next segment one GroundWidth beyond it.
	/// </summary>
	private GameObject currentGround;
	internal int speedLevel = 1;
	/// <summary>
	/// Live segments in build order, oldest at index 0; Update recycles from the front and
	/// TurnPlayer scans it in order.
	/// </summary>
	private ArrayList groundArrayList;
	public int currentGroundCount;
	internal int currentCharacterDirection = -1;
	/// <summary>
	/// Heading in degrees of the road being laid: -1 before the first segment, then one of 0, 90,
	/// 180 or 270.
	/// </summary>
	private int currentDirection = -1;
	/// <summary>
	/// Segments laid since the last corner; the random builder needs at least 7 before it may place
	/// another.
	/// </summary>
	internal int straightCount = 0;
	internal int sameDirectionCount = 0;
	/// <summary>
	/// Last turn applied (+90 or -90), used to limit repeats of the same turn.
	/// </summary>
	internal int preRoateDegree = 0 ;
	/// <summary>
	/// -1 after a straight segment and the new heading right after a corner; corners are only
	/// allowed when it is -1, so two corners are never adjacent.
	/// </summary>
	private int preDirection = -1;
	private GDECarInfoData carInfo;
	public GameObject SpeedUpText;
	public GameObject ComboText;
	public GameObject ComboBreakText;
	public GameObject KillMultipleText;
	internal int comboCount = 0;
	internal int comboBest = 0;
	/// <summary>
	/// -1 means the previous eligible segment got no obstacle; after an obstacle it becomes 0, so
	/// the next obstacle roll gives a human chance instead and obstacles never land on two segments
	/// in a row.
	/// </summary>
	internal int continueObstacle = -1;
	public Transform MessageObject;

	public GameObject GameUICanvas;
	public GameObject MainUICanvas;
	public GameObject MainMenu;
	public RectTransform CrossObject;
	public RectTransform HandBreak;
	public GameObject Loading;
	public GameObject EndPopup;

	public CaptureAndSave snapShot;
	public Image shareImage;
	public RectTransform ScorePanel;

	/// <summary>
	/// Tuning defaults below are overwritten by BalanceValue from the selected car's stats in
	/// Start.
	/// </summary>
	public float CrossSec = 0.8f;
	public float TurnSec = 0.5f;
	public float TurnAfterSec = 0.4f;
	public float TurnSpeed= 6f;
	public float SpeedMin = 3f;
	public float SpeedMax = 7f;
	public float SpeedAdd =0.5f;
	public int Living = 2;
	public int Obstacle = 2;
	public int HumanFragmets = 1;
	public int SpeedUpValue = 50;


	public bool isTutorial;
	public GameObject TurnTutorialImage;
	public GameObject CrossTutorialImage;
	public Text TutorialText;
	public int tutorialMode = 0;
	public LanguageManager languageManager;
	public GameObject TutrorialResetButton;

	public AndroidPluginManager apm;

	public GameObject TireMark;
	internal bool obstacleAD;

	 public void SpeedUpComplete (){
		SpeedUpText.SetActive (false);
	}

	/// <summary>
	/// Converts the selected car's stat levels into handling values. Speeds grow with the stats,
	/// while the timing values, TurnSpeed and the spawn divisors shrink with them. For example,
	/// with MaxSpeed 8, SpeedMax is Constants.SpeedMin + 0.25 * 8 = SpeedMin + 2.
	/// </summary>
	private void BalanceValue(){
		if (!GDEDataManager.DataDictionary.TryGetCustom(DataUtil.GetSelectCar(), out carInfo))
		{
			Debug.LogError("Error reading tunic data!");
		}
		float levelValue = (0.25f);
		SpeedMax = Constants.SpeedMin + levelValue * carInfo.MaxSpeed;
		SpeedMin = Constants.SpeedMin + levelValue * carInfo.MinSpeed;
		// SpeedAdd is the span between the two speeds, not a fixed step.
		SpeedAdd = SpeedMax - SpeedMin;

		// Each handling level takes 0.7 / LevelCount seconds off the lane-switch time, so the full
		// range of levels removes 0.7 seconds in total.
		levelValue = (0.7f/Constants.LevelCount);
		CrossSec = Constants.CrossSecMin - levelValue * carInfo.Handing;
		Debug.Log ("CrossSec:"+SpeedAdd+CrossSec+" levelValue :"+levelValue +" carInfo.Handing:"+carInfo.Handing + " DataUtil.GetSelectCar ():"+DataUtil.GetSelectCar () );

		levelValue = (0.4f/Constants.LevelCount);
		TurnSec = Constants.TurnSecMin - levelValue * carInfo.Drift;

		levelValue = (0.2f/Constants.LevelCount);
		TurnAfterSec = Constants.TurnAfterSecMin - levelValue * carInfo.Drift;

		levelValue = (4f/Constants.LevelCount);
		TurnSpeed = Constants.TurnSpeedMin - levelValue * carInfo.Drift;

		// Living and Obstacle are upper bounds of Random.Range in CreateGroud, so a spawn has a 1
		// in N chance. With LevelCount 5 the step is 2, and a Living stat of 3 gives LivingMax -
		// 6.
		int levelStep = Mathf.RoundToInt (10f/Constants.LevelCount);
		Living = Constants.LivingMax - (levelStep * carInfo.Living);

		levelStep = Mathf.RoundToInt (10f/Constants.LevelCount);
		Obstacle = Constants.ObstacleMax - (levelStep * carInfo.Obstacle);


		HumanFragmets = carInfo.HumanFragment;

		SpeedUpValue = carInfo.SpeedUpValue;
	}

	/// <summary>
	/// Removes the handler Awake added to the static screenshot event, so a destroyed controller is
	/// not called back.
	/// </summary>
	void OnDestroy ()
	{
		CaptureAndSaveEventListener.onScreenShotInvoker -= OnScreenShot;
	}

	void Awake(){

		// The tutorial request flag is consumed here: it is reset to 0, so the next load is a
		// normal run unless the flag is set again.
		if (DataUtil.GetTutorialMove () == 1) {
			DataUtil.SetTutorialMove (0);
			isTutorial = true;
			if (DataUtil.GetTutorial () == 1) {
				TutrorialResetButton.SetActive (true);
			} else {
				TutrorialResetButton.SetActive (false);
			}
		} else {
			isTutorial = false;
		}
		// Restores normal time flow in case the previous scene left time paused or scaled.
		Time.timeScale = 1;

		CaptureAndSaveEventListener.onScreenShotInvoker += OnScreenShot;

		// Game data must be loaded before Start calls BalanceValue, which reads the selected car's
		// record.
		GDEDataManager.Init("gde_data_enc",true);

		// Each coroutine builds one segment, and each yields a frame first, so Start has already
		// created groundArrayList and fetched the pool before any of them runs.
		for (int i = 0; i < 4; i++) {
			if (isTutorial) {
				StartCoroutine (CreateGroudTutorial ());
			} else {
				StartCoroutine (CreateGroud ());
			}
		}

		DataUtil.SetBackButtonType ("ready");
	}
	void Start () {
		languageManager = LanguageManager.Instance;

		SmartLocalization.LanguageManager.Instance.ChangeLanguage(DataUtil.GetLang());

		if (cameraObject == null) {
			cameraObject = GameObject.FindGameObjectWithTag ("MainCamera").transform;
		}



		// The player must exist before its position is read below.
		CreateCharactor ();

		playerPos = playerPrevPos = playerObject.position;

		poolingSystem = PoolingSystem.Instance;

		groundArrayList = new ArrayList ();

		BalanceValue ();

		// Picks one of six ground themes; Random.Range with ints excludes 7. Themes 1 and 6 take a
		// random particle prefab from 2 to 5 instead of one matching their number.
		int rand = Random.Range (1, 7);
		planeObject.GetComponent<MeshRenderer> ().material = Instantiate (Resources.Load<Material> ("Materials/PlaneMaterials" + rand.ToString ()));
		if (rand == 1 ||rand == 6 ) {
			GameObject patical = Instantiate (Resources.Load<GameObject> ("Prefabs/PlanePatical" + Random.Range(2,6)));
			patical.transform.SetParent (planeObject.transform);

		} else {
			GameObject patical = Instantiate (Resources.Load<GameObject> ("Prefabs/PlanePatical" + rand.ToString ()));
			patical.transform.SetParent (planeObject.transform);
		}
		// The tutorial forces material 1 after the particle has already been chosen from the
		// random roll.
		if (isTutorial) {
			planeObject.GetComponent<MeshRenderer> ().material = Instantiate (Resources.Load<Material> ("Materials/PlaneMaterials" + 1.ToString ()));
		}
	}

	/// <summary>
	/// Builds the player car from the prefab named after the selected car, starting in the
	/// -WidthMargin lane. It adds an exploder used on game over, a trail whose first child becomes
	/// TireMark, a collider on the body mesh sized to the mesh height, a heavy interpolated
	/// rigidbody, and a Player component linked back to this controller.
	/// </summary>
	void CreateCharactor(){
		string selectCharactor = DataUtil.GetSelectCar ();
		playerObject = Instantiate (Resources.Load<GameObject> ("Prefabs/" + selectCharactor)).transform;
		playerObject.localPosition = new Vector3 (-Constants.WidthMargin, 0, 0);
		ExploderObject eo = playerObject.gameObject.AddComponent<ExploderObject> ();
		eo.FragmentPoolSize = 5;
		eo.Radius = 0.3f;
		eo.Force = 5f;
		eo.TargetFragments = 5;
		eo.FrameBudget = 1f;
		eo.HideSelf = false;
		GameObject trail = NGUI.AddChild(playerObject.GetChild (0).gameObject,Resources.Load<GameObject> ("Prefabs/TrailObject"));
		TireMark = trail.transform.GetChild (0).gameObject;
		BoxCollider col = playerObject.GetChild (0).gameObject.AddComponent<BoxCollider> ();
		col.center = new Vector3 (0, -0.04f, 0.172f);
		col.size = new Vector3 (0.4f, playerObject.GetChild (0).GetComponent<MeshRenderer> ().bounds.size.y, 0.3f);
		Rigidbody body = playerObject.gameObject.AddComponent<Rigidbody> ();
		body.mass = 1000;
		body.interpolation = RigidbodyInterpolation.Interpolate;
		playerObject.gameObject.AddComponent<Player> ();
		playerObject.GetComponent<Player> ().gameController = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Nothing is streamed until a builder has added the first segment.
		if (groundArrayList.Count != 0) {
			// Starts one extra builder per frame while below the limit; the segment itself appears
			// a frame later, when the coroutine resumes.
			if (groundArrayList.Count < Constants.ForwardLimit) {
				if (isTutorial) {
					StartCoroutine (CreateGroudTutorial ());
				} else {
					StartCoroutine (CreateGroud ());
				}
			}
			GameObject go = (GameObject)groundArrayList [0];
			// Recycles the oldest segment once the player counter is more than BackLimit past its
			// number. For example, with BackLimit 3, segment "10" is recycled when
			// currentGroundCount reaches 14.
			if (currentGroundCount > int.Parse (go.name) + Constants.BackLimit) {
				for (int i = 0; i < go.transform.childCount; i++) {
					// Only props go back to the pool here; the road meshes stay with the segment,
					// which is released as a whole below.
					if (go.transform.GetChild (i).name != "ground" && go.transform.GetChild (i).name != "ground2" ) {

						GameObject changeObject = go.transform.GetChild (i).gameObject;
						// A human is made whole again, with its child shown, its mesh reset and
						// its collider enabled, before pooling, so it can be reused after being
						// hit.
						if (changeObject.CompareTag ("human")) {
							changeObject.transform.GetChild (0).gameObject.SetActive (true);
							changeObject.transform.GetChild (0).GetComponent<Frame3DAnimation> ().ResetMesh ();
							changeObject.transform.GetChild (0).GetComponent<BoxCollider> ().enabled = true;
						}
						changeObject.transform.parent = poolingSystem.transform;
						changeObject.gameObject.DestroyAPS ();
						// Reparenting moved the next child into index i.
						i--;
					}
				}
				groundArrayList.RemoveAt (0);
				go.DestroyAPS ();
			}
		}

		// The plane follows the camera on x and z. Its texture is offset by -0.4 per world unit,
		// so the ground scrolls under the car while the mesh stays centred.
		if (cameraObject && planeObject) {
			planeObject.position = new Vector3 (cameraObject.position.x, planeObject.position.y, cameraObject.position.z);
			playerPos = cameraObject.position;
			planeObject.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (-0.4f * playerPos.x, -0.4f * playerPos.z);
			playerPrevPos = playerPos;
		}
	}

	/// <summary>
	/// The camera follows in LateUpdate, so it uses the car's position after this frame's movement;
	/// it keeps its own height.
	/// </summary>
	void LateUpdate(){
		if (cameraObject) {
			cameraObject.position = new Vector3 (playerObject.position.x, cameraObject.position.y, playerObject.position.z);
		}

		if (MessageObject) {
			MessageObject.position = playerObject.position;
		}
	}

	/// <summary>
	/// Delays the engine and background loops by one second after PlayGame.
	/// </summary>
	private IEnumerator DealySound (){
		yield return new WaitForSeconds (1f);
		MasterAudio.PlaySound ("engine1");
		MasterAudio.PlaySound ("playbg");
	}

	public void PlayGame ()
	{
		//BGM Start
		MasterAudio.StopBus("EngineBG");
		// Stops the menu loops before DealySound starts the gameplay loops, so the two sets never
		// overlap.
		MasterAudio.StopBus("PlayBG");
		StartCoroutine (DealySound ());
		gameStart = true;
		// Kills every running tween without completing it, then moves the camera child over two
		// seconds to the gameplay view.
		DOTween.KillAll (false);
		cameraObject.GetChild (0).DOLocalMove (new Vector3 (-5, 10, -5), 2);
		cameraObject.GetChild (0).DOLocalRotate (new Vector3 (45, 45, 0), 2);
		cameraObject.GetChild (0).GetComponent<Camera> ().DOOrthoSize (2.5f, 2);
		planeObject.DOScaleX (2, 0.1f);
		if (!isTutorial) {
			DataUtil.SetBackButtonType ("gaming");

			MasterAudio.PlaySound ("start");
			GameUICanvas.SetActive (true);
			MainUICanvas.SetActive (false);
			Destroy (MainMenu, 3f);

			// The counter is raised before the checks, so the game that reaches 50 unlocks at
			// once. Each threshold is checked on its own and is requested again in every later
			// game.
			DataUtil.SetTotalGames (DataUtil.GetTotalGames () + 1);

			if (DataUtil.GetTotalGames () >= 50) {
				GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_50_GAMES");
			}
			if (DataUtil.GetTotalGames () >= 100) {
				GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_100_GAMES");
			}
			if (DataUtil.GetTotalGames () >= 1000) {
				GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_1000_GAMES");
			}
			if (DataUtil.GetTotalGames () >= 5000) {
				GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_5000_GAMES");
			}

		} else {
			// Mode 1 hides both hint images and blocks both inputs; the looping punch tweens (-1
			// loops) animate the hints whenever they are shown.
			TutorialControllMode (1);
			TurnTutorialImage.transform.DOPunchRotation (new Vector3 (40, 0, 0), 1, 1, 1).SetEase (Ease.InOutSine).SetLoops (-1);
			CrossTutorialImage.transform.DOPunchRotation (new Vector3 (40, 0, 0), 1, 1, 1).SetEase (Ease.InOutSine).SetLoops (-1);
		}
	}



	/// <summary>
	/// The first tap before the game starts begins play instead of turning. Turning is accepted in
	/// tutorialMode 0 (normal) or 3 (turn prompt) only.
	/// </summary>
	public void TurnPlayer(){
		if (gameOver) {
			return;
		}
		if (!gameStart) {
			PlayGame ();
			return;
		}
		if (gameStart) {
			if (playerObject) {
				if (tutorialMode == 0 || tutorialMode == 3) {
					if (tutorialMode == 3) {
						TutorialControllPress ();
					}

					int current = -1;
					int next = -1;
					// Finds the segment numbered currentGroundCount and takes its heading, then
					// takes the first later segment whose heading differs, which is the road after
					// the next corner. This relies on the list being in build order.
					for (int i = 0; i < groundArrayList.Count; i++) {
						if (int.Parse (((GameObject)groundArrayList [i]).name) == currentGroundCount) {
							current = ((GameObject)groundArrayList [i]).GetComponent<GroundManager>().groundDirection;
						} else {
							if (current != -1 && ((GameObject)groundArrayList [i]).GetComponent<GroundManager>().groundDirection != current) {
								next = ((GameObject)groundArrayList [i]).GetComponent<GroundManager>().groundDirection;
								break;
							}
						}
					}

					// 270 to 0 is the wrap-around case of a +90 turn. Any other pair is +90 only
					// when next is exactly current + 90; for example, 0 to 270 gives -90 and 90 to
					// 0 gives -90.
					if ( current == 270 && next ==0 ) {
						turnDirection = 90;
					}
					else if (current + 90 == next) {
						turnDirection = 90;
					} else {
						turnDirection = -90;
					}
					currentCharacterDirection = next;
					playerObject.SendMessage ("SetTurn", turnDirection);
				}

			}
		}
	}

	/// <summary>
	/// Like TurnPlayer, the first tap starts the game. A lane switch is accepted in tutorialMode 0
	/// or 2 only, and each accepted tap flips crossDirection and sends the new value to the player.
	/// </summary>
	public void CrossPlayer (){
		if (gameOver) {
			return;
		}
		if (!gameStart) {
			PlayGame ();
			return;
		}
		if (gameStart) {
			if (playerObject) {
				if (tutorialMode == 0 || tutorialMode == 2) {
					if (tutorialMode == 2) {
						TutorialControllPress ();
					}
					if (!crossDirection) {
						crossDirection = true;
					} else {
						crossDirection = false;
					}
					playerObject.SendMessage ("SetCross", crossDirection);
				}
			}
		}
	}

	/// <summary>
	/// Answering a tutorial prompt restores engine volume and the default minimum speed, then
	/// returns to mode 1, which blocks input until the mode is changed again.
	/// </summary>
	private void TutorialControllPress(){
		MasterAudio.SetBusVolumeByName ("EngineBG", 1);
		SpeedMin = Constants.SpeedMin;
		TutorialControllMode (1);
	}
	/// <summary>
	/// Mode 2 shows only the lane-switch hint and mode 3 only the turn hint; other values leave the
	/// images unchanged.
	/// </summary>
	public void TutorialControllMode(int mode){
		tutorialMode = mode;
		if (mode == 1) {
			TurnTutorialImage.SetActive (false);
			CrossTutorialImage.SetActive (false);
		} else if (mode == 2) {
			TurnTutorialImage.SetActive (false);
			CrossTutorialImage.SetActive (true);
		} else if (mode == 3) {
			TurnTutorialImage.SetActive (true);
			CrossTutorialImage.SetActive (false);
		}

	}

	/// <summary>
	/// Handler for the capture library's screenshot event: it wraps the whole texture in a sprite
	/// with a centred pivot and only then shows the end popup.
	/// </summary>
	void OnScreenShot (Texture2D tex2d)
	{
		shareImage.overrideSprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(.5f, .5f));
		EndPopup.SetActive (true);
	}

	/// <summary>
	/// Hides the controls first so they are not captured. The one-second wait covers GameOver's
	/// camera drop (0.5 s delay + 0.5 s) and its 0.5 s shake.
	/// </summary>
	IEnumerator ScreenShoot(){
		HandBreak.parent.gameObject.SetActive (false);
		CrossObject.gameObject.SetActive (false);

		yield return new WaitForSeconds (1f);
		MasterAudio.StopBus ("EngineBG");
		MasterAudio.StopBus ("PlayBG");
		MasterAudio.PlaySound("camera");
		ScorePanel.transform.GetChild (0).GetComponent<Text> ().text = languageManager.GetTextValue ("Distance") + ":" + scoreText.text 
			+ "\n" + languageManager.GetTextValue ("Crush") + ":" +KillText.text
			+ "\n" + languageManager.GetTextValue ("MaxCombo") + ":" +comboBest.ToString();
		ScorePanel.gameObject.SetActive (true);

		// Captures a centred square Screen.height - 200 pixels wide. For example, at 1920x1080
		// that is 880 pixels at x 520, y 100.
		int imageSize = Screen.height - 200;
		string fileName = Application.persistentDataPath + "/screenshot.png";
		snapShot.CaptureAndSaveAtPath (Screen.width / 2 - imageSize / 2, Screen.height / 2 - imageSize / 2, imageSize, imageSize, fileName);
		snapShot.GetScreenShot (Screen.width / 2 - imageSize / 2, Screen.height / 2 - imageSize / 2, imageSize, imageSize);
		 
		// The saved file path is kept in PlayerPrefs under "file" for later use outside this
		// method.
		PlayerPrefs.SetString ("file", fileName);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// The early return makes repeated calls harmless; only the first collision processes the run.
	/// </summary>
	public void GameOver ()
	{
		if (gameOver) {
			return;
		}
		gameOver = true;
		DataUtil.SetBackButtonType ("gameover");

		StartCoroutine (ScreenShoot ());

		MasterAudio.PlaySound ("die2");

		Player player = playerObject.GetComponent<Player>();
		player.speed = 0;
		// Stops the car and breaks it apart with the exploder added in CreateCharactor.
		player.transform.gameObject.GetComponent<ExploderObject>().ExplodeRadius();
		cameraObject.DOLocalMoveY(-3f,0.5f).SetDelay(0.5f);
		cameraObject.DOShakePosition(0.5f,2,20,90,false);
		MasterAudio.StopBus ("EngineBG");
		MasterAudio.StopBus ("PlayBG");
		gameOver = true;
		// Gold earned equals the kills of this run.
		DataUtil.SetTotalGold (DataUtil.GetTotalGold()+killCount);
		// scoreText and KillText must hold plain integers, since they are parsed directly.
		DataUtil.SetScore (int.Parse(scoreText.text));
		DataUtil.SetTotalScore(DataUtil.GetTotalScore()+int.Parse(scoreText.text));
		// A leaderboard report is sent only when a personal record is beaten.
		if (DataUtil.GetBest () < DataUtil.GetScore ()) {
			DataUtil.SetBest (int.Parse (scoreText.text));
			GooglePlayGame.Instance.ReportScore (DataUtil.GetBest(),"LEADERBOARD_ID_DISTANCE");

		}
		if (DataUtil.GetBestCrush () < int.Parse (KillText.text)) {
			DataUtil.SetBestCrush (int.Parse (KillText.text));
			GooglePlayGame.Instance.ReportScore (DataUtil.GetBestCrush(),"LEADERBOARD_ID_CRUSH");
		}
		if (DataUtil.GetBestCombo () < comboBest) {
			DataUtil.SetBestCombo (comboBest);
			GooglePlayGame.Instance.ReportScore (DataUtil.GetBestCombo(),"LEADERBOARD_ID_COMBO");
		}


		// These checks use stored bests and totals, not this run, so an achievement once earned is
		// requested again after every game.
		if (DataUtil.GetBest () >= 100) {

			GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_100_METERS");
		}
		if (DataUtil.GetBest () >= 500) {
			GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_500_METERS");
		}
		if (DataUtil.GetBest () >= 2000) {
			GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_2000_METERS");
		}

		if (DataUtil.GetBestCombo () >= 10) {
			GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_10_COMBO");
		}
		if (DataUtil.GetBestCombo () >= 50) {
			GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_50_COMBO");
		}
		if (DataUtil.GetBestCombo () >= 200) {
			GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_200_COMBO");
		}

		if (DataUtil.GetBestCrush () >= 50) {
			GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_50_CRUSH");
		}
		if (DataUtil.GetBestCrush () >= 100) {
			GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_100_CRUSH");
		}
		if (DataUtil.GetBestCrush () >= 500) {
			GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_500_CRUSH");
		}

		if (DataUtil.GetTotalScore () >= 5000) {
			GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_5K_TOTAL");
		}

		if (DataUtil.GetTotalScore () >= 10000) {
			GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_10K_TOTAL");
		}
		if (DataUtil.GetTotalScore () >= 50000) {
			GooglePlayGame.Instance.unAchievement ("ACHIEVEMENT_ID_50K_TOTAL");
		}

		// The review prompt fires only when the total games count is exactly 5.
		if (DataUtil.GetTotalGames () == 5) {
			apm.CallAndroid_Review ("review");
		}
	}

	public void ResetScene(){
		MasterAudio.PlaySound ("button");
		StartCoroutine (LoadScene ());
	}

	/// <summary>
	/// Shows the loading screen while GameScene loads; this object is destroyed once the load has
	/// finished.
	/// </summary>
	private IEnumerator LoadScene(){
		AsyncOperation async = SceneManager.LoadSceneAsync ("GameScene");
		Loading.SetActive (true);
		yield return async;
		if (async.isDone) {
			Destroy (gameObject);
		}
	}



	/// <summary>
	/// Places a pooled segment one GroundWidth past currentGround along the current heading: 90
	/// adds to x, 270 subtracts from x, 0 adds to z and 180 subtracts from z. The rotation matches
	/// the heading. The first segment goes at (0, 0, -2.8) facing 0, which also sets the car's
	/// heading.
	/// </summary>
	GameObject CreatePoolingGround (string itemType)
	{
		GameObject item = null;
		if (currentDirection == -1) {
			item = poolingSystem.InstantiateAPS (itemType, new Vector3 (0, 0, -2.8f), Quaternion.Euler (new Vector3 (0, 0, 0)));
			currentDirection = 0;
			currentCharacterDirection = 0;
		} else if (currentDirection == 90) {
			item = poolingSystem.InstantiateAPS (itemType, new Vector3 (
				currentGround.transform.localPosition.x + Constants.GroundWidth,
				currentGround.transform.localPosition.y,
				currentGround.transform.localPosition.z
			), Quaternion.Euler (new Vector3 (0, currentDirection, 0)));
		} else if (currentDirection == 270) {
			item = poolingSystem.InstantiateAPS (itemType, new Vector3 (
				currentGround.transform.localPosition.x - Constants.GroundWidth,
				currentGround.transform.localPosition.y,
				currentGround.transform.localPosition.z
			), Quaternion.Euler (new Vector3 (0, currentDirection, 0)));
		} else if (currentDirection == 0) {
			item = poolingSystem.InstantiateAPS (itemType, new Vector3 (
				currentGround.transform.localPosition.x,
				currentGround.transform.localPosition.y,
				currentGround.transform.localPosition.z + Constants.GroundWidth
			), Quaternion.Euler (new Vector3 (0, currentDirection, 0)));
		} else if (currentDirection == 180) {
			item = poolingSystem.InstantiateAPS (itemType, new Vector3 (
				currentGround.transform.localPosition.x,
				currentGround.transform.localPosition.y,
				currentGround.transform.localPosition.z - Constants.GroundWidth
			), Quaternion.Euler (new Vector3 (0, currentDirection, 0)));
		}
		// Returns leftover props to the pool so a reused segment starts bare; the index steps back
		// because reparenting shifts the next child into slot i.
		for (int i = 0; i < item.transform.childCount; i++) {
			if ( item.transform.GetChild(i).name != "ground" && item.transform.GetChild(i).name != "ground2"){
				GameObject destroyObject =item.transform.GetChild (i).gameObject;
				destroyObject.transform.parent = poolingSystem.transform;
				destroyObject.DestroyAPS ();
				i--;
			}
		}
		return item;
	}

	/// <summary>
	/// Scripted tutorial road. Segments 12, 15, 18 and 21 get obstacle kinds 1 to 4 in alternating
	/// lanes; 24 to 26 get humans in the +WidthMargin lane and 28 to 34 in the -WidthMargin lane;
	/// corners come at 38, 43, 48 and 53, alternating +90 and -90.
	/// </summary>
	private IEnumerator CreateGroudTutorial(){
		yield return null;
		groundCount++; 

		bool isChangeGround = false;
		int randDirection = 0;
		int rand = 0;

		int obstacleKind = 0;
		int humanKind = 0;
		if (groundCount == 12) {
			{
				rand = 1;
				obstacleKind = 1;
			}
		}
		if (groundCount == 15) {
			rand = 2;
			obstacleKind = 2;
		} 
		if (groundCount == 18) {
			rand = 1;
			obstacleKind = 3;
		}
		if (groundCount == 21) {
			rand = 2;
			obstacleKind = 4;
		}
		if (groundCount == 24) {
			rand = 4;
			humanKind = 1;
		}
		if (groundCount == 25) {
			rand = 4;
			humanKind = 2;
		}
		if (groundCount == 26) {
			rand = 4;
			humanKind = 3;
		}
		if (groundCount == 28) {
			rand = 3;
			humanKind = 4;
		}
		if (groundCount == 29) {
			rand = 3;
			humanKind = 5;
		}
		if (groundCount == 30) {
			rand = 3;
			humanKind = 6;
		}
		if (groundCount == 31) {
			rand = 3;
			humanKind = 1;
		}
		if (groundCount == 32) {
			rand = 3;
			humanKind = 2;
		}
		if (groundCount == 33) {
			rand = 3;
			humanKind = 3;
		}
		if (groundCount == 34) {
			rand = 3;
			humanKind = 4;
		}
		if (groundCount == 38) {
			isChangeGround = true;
			randDirection = 90;
		}
		if (groundCount == 43) {
			isChangeGround = true;
			randDirection = -90;
		}
		if (groundCount == 48) {
			isChangeGround = true;
			randDirection = 90;
		}
		if (groundCount == 53) {
			isChangeGround = true;
			randDirection = -90;
		}
		GameObject item = null;
		if (isChangeGround) {
			item = CreatePoolingGround ("ground2");
		} else {
			item = CreatePoolingGround ("ground");
		}
		item.name = groundCount.ToString ();
		item.transform.localScale = new Vector3 (1,1,1);
		// The segment keeps the heading it was laid in; the turn below changes currentDirection
		// afterwards, which is what DriftGroundRotation compares.
		item.GetComponent<GroundManager> ().groundDirection = currentDirection;

		float x = 0;
		// Odd rand values use the -WidthMargin lane and even values the +WidthMargin lane; 1 and 2
		// place an obstacle, 3 and 4 a human.
		if (rand == 1 || rand ==3 ) {
			x = -Constants.WidthMargin;
		} else if (rand == 2 || rand ==4) {
			x = Constants.WidthMargin;
		}
		if (rand == 1 || rand == 2) {
			GameObject obstacle = poolingSystem.InstantiateAPS ("obstacle"+obstacleKind.ToString ());
			obstacle.transform.parent = item.transform;
			obstacle.transform.localPosition = new Vector3 (x, 0, 0);
			obstacle.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		} else if (rand == 3 || rand ==4) {
			GameObject human = poolingSystem.InstantiateAPS ("human"+humanKind.ToString ());
			human.transform.parent = item.transform;
			human.transform.localPosition = new Vector3 (x, 0, 0);
			human.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
		}

		if (isChangeGround) {
			preDirection = -1;
			Debug.Log ("sameDirectionCount:"+ sameDirectionCount);
			// A second repeat of the same turn is flipped to the other side. The scripted turns
			// alternate, so this never triggers in the tutorial.
			if (preRoateDegree == randDirection) {
				sameDirectionCount++;
				if (sameDirectionCount > 1) {
					if (randDirection == 90) {
						randDirection = -90;
					} else if (randDirection == -90) {
						randDirection = 90;
					}
					sameDirectionCount = 0;
				}
			}
			preRoateDegree = randDirection;
			currentDirection += randDirection;
			// Keeps the heading within 0 to 270.
			if (currentDirection == 360) {
				currentDirection = 0;
			} else if (currentDirection == -90) {
				currentDirection = 270;
			}
			preDirection = currentDirection;
			straightCount = 0;
		} else {
			preDirection = -1;
			straightCount++;
		}

		item = DriftGroundRotation (item, currentDirection);



		groundArrayList.Add (item);
		currentGround = item;

		// The tutorial hides loading and starts play by itself once segment 30 exists.
		if (groundCount == 30) {
			Loading.SetActive (false);
			PlayGame ();
		}
	}
	/// <summary>
	/// Random road builder. After segment 10 it may add an obstacle or a human, and it may turn.
	/// Every segment gets a building or a roadside map prop. Segment 30 ends the loading screen.
	/// </summary>
	private IEnumerator CreateGroud(){
		yield return null;
		groundCount++; 

		// Corners need a 50% roll, a straight previous segment and 7 straight segments.
		// straightCount only grows after segment 10, so the earliest corner is segment 18.
		bool isChangeGround = UnityEngine.Random.Range (0, 2) == 0 && preDirection == -1 && straightCount >= 7;


		GameObject item = null;
		if (isChangeGround) {
			item = CreatePoolingGround ("ground2");
		} else {
			item = CreatePoolingGround ("ground");
		}
		item.name = groundCount.ToString ();
		item.transform.localScale = new Vector3 (1,1,1);
		item.GetComponent<GroundManager> ().groundDirection = currentDirection;

		// Segment 4 always holds a human in the car's starting lane.
		if (groundCount == 4) {
			GameObject human = poolingSystem.InstantiateAPS ("human1");
			human.transform.parent = item.transform;
			human.transform.localPosition = new Vector3 (-Constants.WidthMargin, 0, 0);
			human.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
		}

		if (groundCount > 10) {
			int rand = UnityEngine.Random.Range (0, Obstacle);
			float x;
			if (UnityEngine.Random.Range (0, 2) == 0) {
				x = Constants.WidthMargin;
			} else {
				x = -Constants.WidthMargin;
			}
			// Obstacles are never placed on corner segments. car0 draws obstacle kinds 1 to 3 and
			// other cars 1 to 4.
			if (rand == 0 && !isChangeGround) {
				if (continueObstacle < 0) {
					string selectCharactor = DataUtil.GetSelectCar ();
					GameObject obstacle;
					if (selectCharactor == "car0") {
						obstacle = poolingSystem.InstantiateAPS ("obstacle" + UnityEngine.Random.Range (1, 4));
					} else {
						obstacle = poolingSystem.InstantiateAPS ("obstacle" + UnityEngine.Random.Range (1, 5));
					}
					obstacle.transform.parent = item.transform;
					obstacle.transform.localPosition = new Vector3 (x, 0, 0);
					obstacle.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
					continueObstacle++;
				} else {
					rand = UnityEngine.Random.Range (0, Living);
					if (rand == 0) {
						GameObject human = poolingSystem.InstantiateAPS ("human" + UnityEngine.Random.Range (1, 7).ToString ());
						human.transform.parent = item.transform;
						human.transform.localPosition = new Vector3 (x, 0, 0);
						human.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
					}
					continueObstacle = -1;
				}
			} else {
				rand = UnityEngine.Random.Range (0, Living);
				if (rand == 0) {
					GameObject human = poolingSystem.InstantiateAPS ("human" + UnityEngine.Random.Range (1, 7).ToString ());
					human.transform.parent = item.transform;
					human.transform.localPosition = new Vector3 (x, 0, 0);
					human.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
				}
				continueObstacle = -1;



			}



			if (isChangeGround) {
				preDirection = -1;
				int randDirection = 0;
				if (Random.Range (0, 2) == 0) {
					randDirection = 90;
				} else {
					randDirection = -90;
				}
				Debug.Log ("sameDirectionCount:"+ sameDirectionCount);
				if (preRoateDegree == randDirection) {
					sameDirectionCount++;
					if (sameDirectionCount > 1) {
						if (randDirection == 90) {
							randDirection = -90;
						} else if (randDirection == -90) {
							randDirection = 90;
						}
						sameDirectionCount = 0;
					}
				}
				preRoateDegree = randDirection;
				currentDirection += randDirection;
				if (currentDirection == 360) {
					currentDirection = 0;
				} else if (currentDirection == -90) {
					currentDirection = 270;
				}
				preDirection = currentDirection;
				straightCount = 0;
			} else {
				preDirection = -1;
				straightCount++;
			}

		}

		// Every third segment gets a building 4 units to one side, chosen by axis; the others get
		// a map prop 4 to 6 units to a random side.
		if (groundCount % 3 == 0) {
			GameObject building = poolingSystem.InstantiateAPS ("building" + UnityEngine.Random.Range (1, 7).ToString ());
			building.transform.parent = item.transform;
			if (currentDirection == 90 || currentDirection == 270) {
				building.transform.localPosition = new Vector3 (-4f, 0, 0);
				building.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			} else if (currentDirection == 0 || currentDirection == 180) {
				building.transform.localPosition = new Vector3 (4f, 0, 0);
				building.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			}
		} else {
			GameObject map = poolingSystem.InstantiateAPS ("map" + UnityEngine.Random.Range (1, 7).ToString ());
			map.transform.parent = item.transform;
			if (UnityEngine.Random.Range (0, 2) == 0) {
				map.transform.localPosition = new Vector3 (UnityEngine.Random.Range (4, 7), 0, 0);
			} else {
				map.transform.localPosition = new Vector3 (-UnityEngine.Random.Range (4, 7), 0, 0);
			}
		}

		item = DriftGroundRotation (item, currentDirection);

		// The stored best is compared directly with the segment number, so the best marker lands
		// on that segment; a best of 0 shows no marker.
		if (DataUtil.GetBest () == groundCount && DataUtil.GetBest () != 0) {
			RectTransform bestTextObject = Instantiate (Resources.Load<RectTransform> ("Prefabs/BestCanvas"));
			bestTextObject.SetParent (item.transform);
			bestTextObject.localPosition = new Vector3 (0, 0.1f, 0);
			bestTextObject.transform.localRotation = Quaternion.Euler (new Vector3 (90, 0, 0));
		}

		groundArrayList.Add (item);
		currentGround = item;

		if (groundCount == 30) {
			Loading.SetActive (false);

			// The restart flag is consumed once, so play starts by itself only after a restart
			// request.
			if (DataUtil.GetReStartMove () == 1) {
				DataUtil.SetReStartMove (0);
				PlayGame ();
			}
		}
	}

	/// <summary>
	/// Turns a corner piece so it joins its laid heading to the new one. For example, a segment
	/// laid at 0 becomes 90 when turning to 90 and 180 when turning to 270. Straight segments have
	/// equal headings, match no branch and keep their rotation.
	/// </summary>
	private GameObject DriftGroundRotation(GameObject ground, int nextDirection){
		int prevDirection = ground.GetComponent<GroundManager>().groundDirection;
		if (prevDirection == 90) {
			if (nextDirection == 0) {
				ground.transform.localRotation = Quaternion.Euler(new Vector3 (0, 270, 0));
			}
			if (nextDirection == 180) {
				ground.transform.localRotation = Quaternion.Euler(new Vector3 (0, 180, 0));
			}
		} else if (prevDirection == 270) {
			if (nextDirection == 0) {
				ground.transform.localRotation = Quaternion.Euler(new Vector3 (0, 0, 0));
			}
			if (nextDirection == 180) {
				ground.transform.localRotation = Quaternion.Euler(new Vector3 (0, 90, 0));
			}
		} else if (prevDirection == 0) {
			if (nextDirection == 270) {
				ground.transform.localRotation = Quaternion.Euler(new Vector3 (0, 180, 0));
			}
			if (nextDirection == 90) {
				ground.transform.localRotation = Quaternion.Euler(new Vector3 (0, 90, 0));
			}
		} else if (prevDirection == 180) {
			if (nextDirection == 270) {
				ground.transform.localRotation = Quaternion.Euler(new Vector3 (0, 270, 0));
			}
			if (nextDirection == 90) {
				ground.transform.localRotation = Quaternion.Euler(new Vector3 (0, 0, 0));
			}
		}

		return ground;
	}
}
