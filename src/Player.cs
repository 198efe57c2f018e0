/*
 * Moves the player car along a chain of numbered ground tiles and reacts to what it hits. Update
 * pushes it forward each frame, and DOTween tweens rotate it for turns and slide it sideways for
 * lane changes while tire trails, smoke and the hand-brake are animated. A turn chains into a lane
 * change: TweenTurn's rotation tween calls trunOnComplete, which calls SetCross with the
 * controller's crossDirection. Touching a new ground tile shifts addPosition and updates score,
 * combo and speed, or runs scripted tutorial stops. Hitting humans explodes them and adds
 * combo-scaled kills, while obstacles end the game. Most shared state lives on the GameController.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PigeonCoopToolkit.Effects.Trails;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class Player : MonoBehaviour {

    /// <summary>
    /// Cached in Start; Update and every tween use it, so it is null until Start has run.
    /// </summary>
    internal Transform thisTransform;
    internal bool isVictorious = false;
    /// <summary>
    /// Holds the last value passed to SetTurn.
    /// </summary>
    internal float turnDirection;

    public GameController gameController;


    public float speed = 3;
    /// <summary>
    /// Base position for lane-change moves. It starts one ground width behind the origin on z and
    /// moves one GroundWidth along each newly entered tile's direction. For example, (0,0,-W)
    /// becomes (0,0,0) after a tile with direction 0.
    /// </summary>
    internal Vector3 addPosition = new Vector3(0, 0, -Constants.GroundWidth);
    /// <summary>
    /// Highest ground tile number already counted, so touching the same or an earlier tile again
    /// does not re-score it.
    /// </summary>
    internal int currentPosition;

    /// <summary>
    /// Lane-change duration. It is CrossSec normally, TurnAfterSec for the change that follows a
    /// turn, and it is reset by crossOnComplete.
    /// </summary>
    private float aniSec = 0.3f;
    /// <summary>
    /// True while the turn rotation tween runs, which makes Update use TurnSpeed instead of
    /// SpeedMin.
    /// </summary>
    private bool isTurn = false;
    // Use this for initialization
    void Start()
    {
        // Overrides the 0.3 default with the controller's lane-change time.
        aniSec = gameController.CrossSec;
        thisTransform = this.transform;
        


    }

    // Update is called once per frame
    void Update() {

        // Skips movement entirely while time is paused.
        if (Time.timeScale > 0)
        {

            if(gameController.gameStart == true)
            { 
                if (isTurn)
                {
                    // Movement is along local forward, so the heading left by a turn tween decides
                    // the world direction of travel.
                    this.thisTransform.Translate(Vector3.forward * gameController.TurnSpeed * Time.deltaTime, Space.Self);

                }
                else
                {

                    this.thisTransform.Translate(Vector3.forward * gameController.SpeedMin * Time.deltaTime, Space.Self);
                }
            }

        }

    }

    /// <summary>
    /// Shows the tire marks, plays the drift sound and starts the turn tween for the given
    /// direction.
    /// </summary>
    private void SetTurn(float direction)
    {
        gameController.TireMark.gameObject.SetActive(true);   
        MasterAudio.PlaySound("drift");
        turnDirection = direction;

        float x = 0;
        float y = 0;
        float z = 0;

        // Only exactly 90 gives a +90 yaw with a -15 roll; any other value gives a -90 yaw with a
        // +15 roll.
        if (direction == 90)
        {
            z = -15;
            y = 90;
        }
        else
        {
            z = 15;
            y = -90;
        }

        StartCoroutine(TweenTurn(x, y, z));
    }

    /// <summary>
    /// Waits one frame, then starts trails, the turn rotation, the smoke routine, a camera height
    /// move and the hand-brake animation together.
    /// </summary>
    private IEnumerator TweenTurn(float x, float y, float z)
    {
        yield return null;
        for(int i=0; i<gameController.TireMark.transform.childCount; i++)
        {
            gameController.TireMark.transform.GetChild(i).GetComponent<Trail>().Emit = true;
        }
        isTurn = true;
        // LocalAxisAdd adds the yaw to the current heading rather than setting it. OnComplete
        // chains straight into the lane change.
        thisTransform.DOLocalRotate(new Vector3(0, y, z), gameController.TurnSec, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuint).OnComplete(trunOnComplete);
        StartCoroutine(DelayTurn());

        float camaraSec = 1;

        // The camera goes to local Y 0 for headings 0 and 90 and to -5 for 180 and 270; any other
        // heading leaves it where it is.
        if(gameController.currentCharacterDirection == 0)
        {
            gameController.cameraObject.DOLocalMoveY(0, camaraSec, false);
        }
        else if (gameController.currentCharacterDirection == 90)
        {
            gameController.cameraObject.DOLocalMoveY(0, camaraSec, false);
        }
        else if (gameController.currentCharacterDirection == 180)
        {
            gameController.cameraObject.DOLocalMoveY(-5, camaraSec, false);
        }
        else if (gameController.currentCharacterDirection == 270)
        {
            gameController.cameraObject.DOLocalMoveY(-5, camaraSec, false);
        }

        // Absolute rotation to 40 on z; DelayTurn later moves it to 80.
        gameController.HandBreak.DOLocalRotate(new Vector3(0, 0, 40), 0.4f, RotateMode.Fast).SetEase(Ease.OutBounce).SetRelative(false);

    }

    /// <summary>
    /// Attaches smoke to the car for 0.2 s, then leaves it behind. After another 0.4 s it swings
    /// the hand-brake and stops the trails, 0.6 s after TweenTurn began.
    /// </summary>
    private IEnumerator DelayTurn()
    {
        gameController.smokeParticle.transform.SetParent(gameController.playerObject.GetChild(0));
        gameController.smokeParticle.transform.localPosition = new Vector3(0, 0, 0);
        // Turning the smoke off and back on restarts it even if it was already active.
        gameController.smokeParticle.SetActive(false);
        gameController.smokeParticle.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        var position = gameController.playerObject.transform.localPosition;
        // Moving it under the controller at the car's last local position stops it following the
        // car.
        gameController.smokeParticle.transform.SetParent(gameController.transform);
        gameController.smokeParticle.transform.localPosition = position;
        yield return new WaitForSeconds(0.4f);
        gameController.HandBreak.DOLocalRotate(new Vector3(0, 0, 80), 0.2f, RotateMode.Fast).SetEase(Ease.OutExpo).SetRelative(false);


        for (int i = 0; i < gameController.TireMark.transform.childCount; i++)
        {

            gameController.TireMark.transform.GetChild(i).GetComponent<Trail>().Emit = false;
        }
    }
    /// <summary>
    /// Ends the turn speed and sets the post-turn duration before SetCross reads aniSec.
    /// </summary>
    private void trunOnComplete()
    {
        isTurn = false;

        aniSec = gameController.TurnAfterSec;
        SetCross(gameController.crossDirection);
    }


    /// <summary>
    /// Picks mirrored values from the side: false gives x = -WidthMargin, yaw -20, roll -10 and
    /// handle +30; true flips every sign.
    /// </summary>
    private void SetCross(bool direction)
    {
        MasterAudio.PlaySound("handling");
        float x = 0;
        float y = 0;
        float z = 0;
        float zHandle = 0;

        if(direction == false)
        {
            x = -Constants.WidthMargin;
            y = -20;
            z = -10;
            zHandle = 30;

        }
        else
        {
            x = Constants.WidthMargin;
            y = 20;
            z = 10;
            zHandle = -30;
        }

        StartCoroutine(TweenCross(x, y, z, zHandle));
    }

    /// <summary>
    /// The sideways target is addPosition on the axis that is lateral for the current heading,
    /// offset by x with a sign that depends on the heading. For example, heading 90 with direction
    /// true moves z to addPosition.z - WidthMargin.
    /// </summary>
    private IEnumerator TweenCross(float x, float y, float z, float zHandle)
    {

        yield return null;
        for (int i = 0; i < gameController.TireMark.transform.childCount; i++)
        {
            gameController.TireMark.transform.GetChild(i).GetComponent<Trail>().Emit = true;
        }

        // Rotates the crossing object (handle) to an absolute z angle over the whole move.
        gameController.CrossObject.DOLocalRotate(new Vector3(0, 0, zHandle), aniSec, RotateMode.Fast).SetEase(Ease.OutQuad).SetRelative(false);
        
        // With a heading other than 0, 90, 180 or 270 nothing moves and crossOnComplete never
        // runs, so aniSec keeps its current value.
        if(gameController.currentCharacterDirection == 0)
        {
            // Only the move tween calls crossOnComplete. The first rotation leans the car for half
            // the time and the second, delayed by that half, settles it back to the plain heading.
            thisTransform.DOLocalMoveX(addPosition.x + x, aniSec, false).SetEase(Ease.OutQuad).OnComplete(crossOnComplete);
            thisTransform.DOLocalRotate(new Vector3(0, 0 + y, -z), aniSec / 2f, RotateMode.Fast).SetEase(Ease.OutQuad);
            thisTransform.DOLocalRotate(new Vector3(0, 0, 0), aniSec / 2, RotateMode.Fast).SetDelay(aniSec / 2).SetEase(Ease.OutBounce);
        }
        else if (gameController.currentCharacterDirection == 90)
        {
            thisTransform.DOLocalMoveZ(addPosition.z - x, aniSec, false).SetEase(Ease.OutQuad).OnComplete(crossOnComplete);
            thisTransform.DOLocalRotate(new Vector3(0, 90 + y, -z), aniSec / 2f, RotateMode.Fast).SetEase(Ease.OutQuad);
            thisTransform.DOLocalRotate(new Vector3(0, 90, 0), aniSec / 2, RotateMode.Fast).SetDelay(aniSec / 2).SetEase(Ease.OutBounce);
        }
        else if (gameController.currentCharacterDirection == 180)
        {
            thisTransform.DOLocalMoveX(addPosition.x - x, aniSec, false).SetEase(Ease.OutQuad).OnComplete(crossOnComplete);
            thisTransform.DOLocalRotate(new Vector3(0, 180 + y, -z), aniSec / 2f, RotateMode.Fast).SetEase(Ease.OutQuad);
            thisTransform.DOLocalRotate(new Vector3(0,180, 0), aniSec / 2, RotateMode.Fast).SetDelay(aniSec / 2).SetEase(Ease.OutBounce);
        }
        else if (gameController.currentCharacterDirection == 270)
        {
            thisTransform.DOLocalMoveZ(addPosition.z + x, aniSec, false).SetEase(Ease.OutQuad).OnComplete(crossOnComplete);
            thisTransform.DOLocalRotate(new Vector3(0, 270 + y, -z), aniSec / 2f, RotateMode.Fast).SetEase(Ease.OutQuad);
            thisTransform.DOLocalRotate(new Vector3(0, 270, 0), aniSec / 2, RotateMode.Fast).SetDelay(aniSec / 2).SetEase(Ease.OutBounce);
        }

        // Trails stop at the midpoint, when the lean starts to settle.
        yield return new WaitForSeconds(aniSec/2);

        for (int i = 0; i < gameController.TireMark.transform.childCount; i++)
        {

            gameController.TireMark.transform.GetChild(i).GetComponent<Trail>().Emit = false;
        }



    }
    /// <summary>
    /// Restores the normal lane-change duration after any lane change, including the one after a
    /// turn.
    /// </summary>
    private void crossOnComplete()
    {
        aniSec = gameController.CrossSec;
    }



    /// <summary>
    /// Ground colliders are children of a tile object whose name is its number. int.Parse throws
    /// FormatException if a tile name is not numeric.
    /// </summary>
    void OnCollisionEnter(Collision coll)
    {

        if (coll.gameObject.CompareTag("ground") && gameController.isTutorial == false)
        {

            GameObject ground = coll.transform.parent.gameObject;
            // Updated on every touch, even when the tile was already counted.
            gameController.currentGroundCount = int.Parse(ground.name);

            // Only a tile numbered above the last counted one advances position, score, combo and
            // speed.
            if (currentPosition < int.Parse(ground.name))
            {
                if (ground.GetComponent<GroundManager>().groundDirection == 0)
                {
                    addPosition.z += Constants.GroundWidth;
                }
                else if (ground.GetComponent<GroundManager>().groundDirection == 90)
                {
                    addPosition.x += Constants.GroundWidth;
                }
                else if (ground.GetComponent<GroundManager>().groundDirection == 180)
                {
                    addPosition.z -= Constants.GroundWidth;
                }
                else if (ground.GetComponent<GroundManager>().groundDirection == 270)
                {
                    addPosition.x -= Constants.GroundWidth;
                }

                // Score is the tile number minus 3, so tile 13 shows 10.
                int tempGroundcount = int.Parse(ground.name) -3; 
                gameController.scoreText.text = tempGroundcount.ToString();

                // Each child whose name starts with "human" (case-insensitive) adds one to the
                // combo, and comboBest keeps the maximum.
                for (int i = 0; i < ground.transform.childCount; i++)
                {
                    if(ground.transform.GetChild(i).name.ToLower().StartsWith("human"))
                    {
                        gameController.comboCount++;

                        if (gameController.comboBest < gameController.comboCount)
                        {
                            gameController.comboBest = gameController.comboCount;
                        }
                    }
                }

                // Speeds up when the score is a positive multiple of SpeedUpValue (with 10, at
                // scores 10, 20 and so on). The level stops at 8, and % throws
                // DivideByZeroException if SpeedUpValue is 0.
                if (tempGroundcount % gameController.SpeedUpValue == 0 && tempGroundcount != 0)
                {
                    if (gameController.speedLevel < 8)
                    {
                        gameController.speedLevel++;

                        gameController.SpeedMin += gameController.SpeedAdd;
                        MasterAudio.StopBus("EngineBG");
                        // The engine sound is chosen by level, for example "engine3" at level 3,
                        // after the engine bus is stopped.
                        MasterAudio.PlaySound("engine" + gameController.speedLevel);

                        gameController.SpeedUpText.SetActive(true);
                        MasterAudio.PlaySound("speedup");
                    }
                }

                currentPosition = int.Parse(ground.name);
            }

        }else if (coll.gameObject.CompareTag("ground") && gameController.isTutorial == true)
        {

            GameObject ground = coll.transform.parent.gameObject;
            gameController.currentGroundCount = int.Parse(ground.name);

            if (currentPosition < int.Parse(ground.name))
            {
                if (ground.GetComponent<GroundManager>().groundDirection == 0)
                {
                    addPosition.z += Constants.GroundWidth;
                }
                else if (ground.GetComponent<GroundManager>().groundDirection == 90)
                {
                    addPosition.x += Constants.GroundWidth;
                }
                else if (ground.GetComponent<GroundManager>().groundDirection == 180)
                {
                    addPosition.z -= Constants.GroundWidth;
                }
                else if (ground.GetComponent<GroundManager>().groundDirection == 270)
                {
                    addPosition.x -= Constants.GroundWidth;
                }

                int tempGroundcount = int.Parse(ground.name) - 3;
                gameController.scoreText.text = tempGroundcount.ToString();


                for (int i = 0; i < ground.transform.childCount; i++)
                {
                    if (ground.transform.GetChild(i).name.ToLower().StartsWith("human"))
                    {
                        gameController.comboCount++;

                        if (gameController.comboBest < gameController.comboCount)
                        {
                            gameController.comboBest = gameController.comboCount;
                        }
                    }
                }

                currentPosition = int.Parse(ground.name);


                // Each step runs once, because only the first entry into a new, higher tile
                // reaches here. Most steps stop the car by zeroing SpeedMin, mute the engine bus,
                // switch the tutorial control mode and show a localized message.
                if (int.Parse(ground.name) == 11)
                {
                    MasterAudio.SetBusVolumeByName("EngineBG", 0);

                    gameController.SpeedMin = 0;

                    gameController.TutorialControllMode(2);

                    gameController.TutorialText.transform.parent.gameObject.SetActive(true);
                    gameController.TutorialText.text = gameController.languageManager.GetTextValue("TutorialMessage1");

                }

                if (int.Parse(ground.name) == 14)
                {
                    MasterAudio.SetBusVolumeByName("EngineBG", 0);

                    gameController.SpeedMin = 0;

                    gameController.TutorialControllMode(2);
                }

                if (int.Parse(ground.name) == 17)
                {
                    MasterAudio.SetBusVolumeByName("EngineBG", 0);

                    gameController.SpeedMin = 0;
                    gameController.TutorialControllMode(2);
                }

                if (int.Parse(ground.name) == 20)
                {
                    MasterAudio.SetBusVolumeByName("EngineBG", 0);

                    gameController.SpeedMin = 0;
                    
                    gameController.TutorialControllMode(2);

                    gameController.TutorialText.text = gameController.languageManager.GetTextValue("TutorialMessage2");
                    
                }

                if (int.Parse(ground.name) == 23)
                {
                    MasterAudio.SetBusVolumeByName("EngineBG", 0);

                    gameController.SpeedMin = 0;
                    gameController.TutorialControllMode(2);

                    gameController.TutorialText.text = gameController.languageManager.GetTextValue("TutorialMessage3");
                }

                if (int.Parse(ground.name) == 27)
                {
                    MasterAudio.SetBusVolumeByName("EngineBG", 0);

                    gameController.SpeedMin = 0;

                    gameController.TutorialControllMode(2);

                    gameController.TutorialText.text = gameController.languageManager.GetTextValue("TutorialMessage4");
                }

                // Tiles 34 and 56 only change the message and do not stop the car.
                if (int.Parse(ground.name) == 34)
                {
                    gameController.TutorialText.text = gameController.languageManager.GetTextValue("TutorialMessage5");
                }


                if (int.Parse(ground.name) == 38)
                {
                    MasterAudio.SetBusVolumeByName("EngineBG", 0);

                    gameController.SpeedMin = 0;
                    gameController.TutorialControllMode(3);

                    gameController.TutorialText.text = gameController.languageManager.GetTextValue("TutorialMessage6");
                }
                if (int.Parse(ground.name) == 43)
                {
                    MasterAudio.SetBusVolumeByName("EngineBG", 0);

                    gameController.SpeedMin = 0;
                    gameController.TutorialControllMode(3);
                    gameController.TutorialText.text = gameController.languageManager.GetTextValue("TutorialMessage7");
                }
                if (int.Parse(ground.name) == 48)
                {
                    MasterAudio.SetBusVolumeByName("EngineBG", 0);

                    gameController.SpeedMin = 0;
                    gameController.TutorialControllMode(3);
                }
                if (int.Parse(ground.name) == 53)
                {
                    MasterAudio.SetBusVolumeByName("EngineBG", 0);

                    gameController.SpeedMin = 0;
                    gameController.TutorialControllMode(3);
                }
                if (int.Parse(ground.name) == 56)
                {
                    gameController.TutorialText.text = gameController.languageManager.GetTextValue("TutorialMessage8");
                }

                // Mutes the engine but leaves the speed unchanged.
                if (int.Parse(ground.name) == 65)
                {
                    MasterAudio.SetBusVolumeByName("EngineBG", 0);

                    gameController.TutorialText.text = gameController.languageManager.GetTextValue("TutorialMessage9");
                }

                // Records the tutorial as done and restarts the scene.
                if (int.Parse(ground.name) == 75)
                {
                    DataUtil.SetTutorial(1);
                    gameController.ResetScene();
                }


            }

        }

        // Obstacles and planes end the game in both normal and tutorial runs.
        if (coll.transform.gameObject.CompareTag("obstacle") || coll.transform.gameObject.CompareTag("plane"))
        {
            // Only the first contact with an object named obstacle4 sets obstacleAD and makes the
            // apm call; later contacts skip it.
            if (coll.transform.gameObject.name == "obstacle4")
            {
                if(gameController.obstacleAD == false)
                { 
                Debug.Log("AD Play");
                gameController.obstacleAD = true;
                gameController.apm.CallAndroid_UnityADS_Unity("0");
                }

            }

            gameController.GameOver();

            // Vibration runs only when GetVibe returns 0.
            if (DataUtil.GetVibe() == 0)
                gameController.apm.CallAndroid_Vibe_Strong("vibeStrong");
        }

    }

    IEnumerator DelayAd()
    {
        yield return new WaitForSeconds(1);
        gameController.apm.CallAndroid_UnityADS_Unity("0");
    }

    /// <summary>
    /// On leaving a tile, a human child whose first child is still active resets the combo. The
    /// loop breaks at the first one, so the break text and sound fire at most once per tile.
    /// </summary>
    void OnCollisionExit(Collision coll)
    {
        if (coll.gameObject.CompareTag("ground") )
        {
            GameObject ground = coll.transform.parent.gameObject;

            for (int i = 0; i < ground.transform.childCount; i++)
            {
                if (ground.transform.GetChild(i).name.ToLower().StartsWith("human"))
                {
                    if (ground.transform.GetChild(i).GetChild(0).gameObject.activeSelf == true)
                    {
                        // The break feedback appears only for combos above 1. Toggling the texts
                        // off and on restarts their display.
                        if(gameController.comboCount > 1)
                        {
                            gameController.ComboText.gameObject.SetActive(false);
                            gameController.ComboBreakText.gameObject.SetActive(false);
                            gameController.ComboBreakText.gameObject.SetActive(true);
                            MasterAudio.PlaySound("combobreak");
                        }
                        gameController.comboCount = 0;

                        break;
                    }
                }
            }


        }
    }

    /// <summary>
    /// A human's grandparent is its ground tile. The explosion force points 4 units along that
    /// tile's direction, for example (4,0,0) for direction 90.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {
        if (coll.transform.gameObject.CompareTag("human"))
        {

            if(coll.transform.parent.parent.GetComponent<GroundManager>().groundDirection == 0)
            {
                coll.transform.gameObject.GetComponent<Exploder.ExploderObject>().ForceVector = new Vector3(0, 0, 4);
            }
            else if (coll.transform.parent.parent.GetComponent<GroundManager>().groundDirection == 90)
            {
                coll.transform.gameObject.GetComponent<Exploder.ExploderObject>().ForceVector = new Vector3(4, 0, 0);
            }
            else if (coll.transform.parent.parent.GetComponent<GroundManager>().groundDirection == 180)
            {
                coll.transform.gameObject.GetComponent<Exploder.ExploderObject>().ForceVector = new Vector3(0,0,-4);
            }
            else if (coll.transform.parent.parent.GetComponent<GroundManager>().groundDirection == 270)
            {
                coll.transform.gameObject.GetComponent<Exploder.ExploderObject>().ForceVector = new Vector3(-4, 0, 0);
                
            }

            coll.transform.gameObject.GetComponent<Exploder.ExploderObject>().TargetFragments = gameController.HumanFragmets;
            coll.transform.gameObject.GetComponent<Exploder.ExploderObject>().ExplodeRadius();
            

            // Cycles the kill sound through kill1 to kill3 based on groundCount.
            int killIndex = gameController.groundCount % 3 + 1;
            MasterAudio.PlaySound("kill" + killIndex);


            // Combo tiers map to multipliers: 1–4 gives 1, 5–9 gives 2, 10–19 gives 3, and so on
            // up to 60+ giving 8. A combo of 0 adds no kills. For example, combo 12 adds 3 kills.
            if (gameController.comboCount >= 60)
            {
                KillMultipleSetting(8);
            }
            else if (gameController.comboCount >= 50)
            {
                KillMultipleSetting(7);
            }
            else if (gameController.comboCount >= 40)
            {
                KillMultipleSetting(6);
            }
            else if (gameController.comboCount >= 30)
            {
                KillMultipleSetting(5);
            }
            else if (gameController.comboCount >= 20)
            {
                KillMultipleSetting(4);
            }
            else if (gameController.comboCount >= 10)
            {
                KillMultipleSetting(3);
            }
            else if (gameController.comboCount >= 5)
            {
                KillMultipleSetting(2);
            }
            else if (gameController.comboCount > 0)
            {
                KillMultipleSetting(1);

            }

            // The combo text shows only above 1. Toggling it off and on restarts its display, and
            // it hides any break text.
            if (gameController.comboCount > 1)
            {
                gameController.ComboText.GetComponent<Text>().text = gameController.comboCount.ToString() + " COMBO";
                gameController.ComboBreakText.gameObject.SetActive(false);
                gameController.ComboText.gameObject.SetActive(false);
                gameController.ComboText.gameObject.SetActive(true);
            }

            if (DataUtil.GetVibe() == 0)
                gameController.apm.CallAndroid_Vibe_Light("VibeLight");

        }

    }


    /// <summary>
    /// Always adds killMultiple to killCount and refreshes the kill label; the "xN" label appears
    /// only for multipliers above 1.
    /// </summary>
    void KillMultipleSetting(int killMultiple)
    {
        if (killMultiple > 1)
        {
            gameController.KillMultipleText.GetComponent<Text>().text = "x" + killMultiple.ToString();
            gameController.KillMultipleText.gameObject.SetActive(false);
            gameController.KillMultipleText.gameObject.SetActive(true);
        }
        gameController.killCount += killMultiple;
        gameController.KillText.text = gameController.killCount.ToString();
    }

}
