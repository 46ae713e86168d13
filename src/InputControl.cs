/*
 * Runs one throw cycle of a bowling game as a state machine over InputState, with InitControl
 * doing the entry work for a state and Update doing the per-frame work while the component is
 * enabled. The cycle starts with StartControl, which slides the ball to its rest spot. The player
 * drags the ball by raycasting the pointer onto a masked surface. The ball is launched with an
 * impulse graded by drag speed and can be nudged with swipes while it rolls. Once it stops, the
 * standing-pin score is recorded, a score card is shown, and a cleaner routine is chosen from the
 * shot number and frame. CleanerCallBack then brings the camera back and hands over the next ball.
 */
using UnityEngine;

public class InputControl : MonoBehaviour
{
    /// <summary>
    /// Its collider is on only in Hold, while the ball's collider is off, so drag raycasts no
    /// longer stop on the ball.
    /// </summary>
    public GameObject userArea;
    /// <summary>
    /// Passed as the layer mask of the drag raycasts, so those rays only hit colliders on these
    /// layers.
    /// </summary>
    public LayerMask ignoreLayerMask;
    /// <summary>
    /// Z clamp for the dragged ball, backward being the minimum and forward the maximum. Forward
    /// less 0.2 also sets the band in which Hold launches the ball mid-drag.
    /// </summary>
    public float ballforwardDepthValue, ballbackwardDepthValue;
    /// <summary>
    /// X clamp for the dragged ball, applied before y and z are set.
    /// </summary>
    public float ballMaxXValue, ballMinXValue;
    public float defaultAngularDrag;
    /// <summary>
    /// Seconds put back into controlTimer when a throw starts and at game start.
    /// </summary>
    public int maxAllowedControlTime = 15;
    public CleanerController cleanerController;

    GameObject gamePlayBall;
    Transform userCamera;

    System.Collections.Generic.List<Transform> availablePins;
    /// <summary>
    /// Cached when Idle is entered, so the throw impulse and rolling forces use the mass from that
    /// moment. BallMassReverse is its reciprocal.
    /// </summary>
    float BallMass;
    float BallMassReverse;
    Ray ray;
    RaycastHit hit;
    /// <summary>
    /// Horizontal offset between the grabbed point and the ball centre, so the ball keeps that
    /// offset from the pointer while dragged.
    /// </summary>
    Vector3 cutOffScreen;
    float dx, dy;

    /// <summary>
    /// Rest spot 2 units forward of the ball's position when control starts or resumes. Its z is
    /// the zero point for drag distance and throw speed.
    /// </summary>
    Vector3 ballDefaultPosition;
    /// <summary>
    /// Camera pose captured on entering Idle, and restored by resetCameraForControl after the
    /// cleaner runs.
    /// </summary>
    Vector3 camDefaultPosition;
    Vector3 camDefaultRotation;
    /// <summary>
    /// Targets for CamFollow: the ball goes back to the default z at its current x, and the camera
    /// moves sideways to that x.
    /// </summary>
    Vector3 ballTargetPos;
    Vector3 cameraTargetPosition;
    /// <summary>
    /// Origin of the throw direction. It is the ball's position with z forced to the default z,
    /// re-taken on any held frame where a mouse axis reads zero.
    /// </summary>
    Vector3 startPositionInWorld;

    /// <summary>
    /// Counts down only in online multiplayer while the player is choosing, idle or holding.
    /// </summary>
    public float controlTimer = 10;

    public InputState inputState;

    /// <summary>
    /// Reads EventManager.instance here, so that singleton has to exist before this Awake runs.
    /// </summary>
    private void Awake()
    {
        EventManager.instance.GameStart += GameStart;
        EventManager.instance.GameOver += GameOver;
    }

    /// <summary>
    /// SelectBall's entry work never touches gamePlayBall, so this can run before any ball is
    /// assigned.
    /// </summary>
    public void ActivateBallSelection(Transform camera)
    {
        userCamera = camera;
        inputState = InputState.SelectBall;
        InitControl(inputState);
        enabled = true;
    }

    /// <summary>
    /// Only stops Update; inputState is kept.
    /// </summary>
    public void StopControl()
    {
        enabled = false;
    }

    /// <summary>
    /// Setting delayTime to 0 arms the one-shot scoring block for the next throw. The exhibition
    /// bonus check in InitControl may leave the state at BonusBall instead of SetRequiredPosition.
    /// </summary>
    public void StartControl(GameObject ball, Transform camera)
    {
        delayTime = 0;
        gamePlayBall = ball;
        ballController = gamePlayBall.GetComponent<BallController>();
        userCamera = camera;
        InitControl(InputState.SetRequiredPosition);
        ballDefaultPosition = gamePlayBall.transform.position + 2 * Vector3.forward;
        enabled = true;
    }

    /// <summary>
    /// Entry actions for each state. SetRequiredPosition, Idle and BonusBall assign inputState
    /// themselves, while the other cases expect the caller to have set it already.
    /// </summary>
    void InitControl(InputState state)
    {
        switch (state)
        {
            case InputState.SetRequiredPosition:

                gamePlayBall.transform.rotation = Quaternion.identity;
                gamePlayBall.rigidbody.Sleep();

                // Runs at most once per game, because GameStart clears BonusBallActivated: it
                // applies only to an Exhibition game on frame 6. If any ball is locked, the bonus
                // screen is shown and the state parks at BonusBall, which Update never handles, so
                // nothing moves until another call changes the state.
                if (BonusBallActivated == false && GameManager.instance.Game.gameSubType == GameSubType.Exhibition && GameManager.instance.CurrentPlayer.frame == 6)
                {
                    BonusBallActivated = true;
                    bool isLocked = false;
                    // Stops at the first locked ball, both through the loop condition and the
                    // break.
                    for (int i = 0; isLocked == false && i < GameManager.instance.balls.Count; i++)
                    {
                        if (GameManager.instance.balls[i].isLocked == true)
                        {
                            isLocked = true;
                            break;
                        }
                    }

                    if (isLocked == true)
                    {
                        GameManager.instance.screenManager.LoadScreen("BonusBallScreen");
                        inputState = InputState.BonusBall;
                    }
                    else
                    {
                        inputState = state;
                        GameManager.instance.UpdateSelectionBallTextures();
                        GameManager.instance.screenManager.LoadScreen("GamePlayScreen");
                    }
                }
                else
                {
                    inputState = state;
                    GameManager.instance.UpdateSelectionBallTextures();
                    GameManager.instance.screenManager.LoadScreen("GamePlayScreen");
                }
                break;

            case InputState.SelectBall:
                GameManager.instance.UpdateSelectionBallTextures();
                GameManager.instance.ResetCollisionArray();
                checkInGutter = false;
                break;

            case InputState.Idle:
                // The ball is made kinematic with gravity off, so the drag can move it through its
                // transform without physics fighting back.
                BallMass = gamePlayBall.rigidbody.mass;
                BallMassReverse = 1 / BallMass;
                inputState = state;

                GameManager.instance.ResetCollisionArray();
                camDefaultPosition = userCamera.position;
                camDefaultRotation = userCamera.eulerAngles;

                // The mirror image of Hold: the ball takes raycasts again so a click can grab it.
                userArea.collider.enabled = false;
                gamePlayBall.collider.enabled = true;
                gamePlayBall.rigidbody.isKinematic = true;
                gamePlayBall.rigidbody.useGravity = false;
                checkInGutter = false;
                break;
            case InputState.Hold:

                // Clears the accumulated mouse deltas and swaps colliders so the drag rays pass
                // through the ball onto the user area.
                dx = 0;
                dy = 0;
                userArea.collider.enabled = true;
                gamePlayBall.collider.enabled = false;
                break;

            case InputState.Throw:
                // Makes the ball dynamic and starts the roll sound. The impulse itself is applied
                // on the next Update, in the Throw case.
                controlTimer = maxAllowedControlTime;
                isWarningmsgDisplayed = false;
                userArea.collider.enabled = false;
                gamePlayBall.collider.enabled = true;
                gamePlayBall.rigidbody.isKinematic = false;
                gamePlayBall.rigidbody.useGravity = true;
                SoundManager.instatnce.BallRollSound();
                GameManager.instance.screenManager.LoadScreen("EmptyScreen");
                break;
            case InputState.CleanerProcess:
                gamePlayBall.transform.rotation = Quaternion.identity;
                break;

            case InputState.BonusBall:
                inputState = state;
                break;
        }
    }

    void Update()
    {
        // Countdown for online multiplayer only. It shows a warning once the time drops below 6 s.
        // It ends the session while the time sits in [0, 1), because FloorToInt gives 0 there; for
        // example, 0.7 s left triggers it.
        if (inputState == InputState.SelectBall || inputState == InputState.Idle || inputState == InputState.Hold)
        {
            if (GameManager.instance.Game.gameType == GameType.MultiPlayer && GameManager.instance.Game.gameSubType != GameSubType.OnDevice)
            {
                // This return also skips the state switch below for the rest of this frame.
                if (GameManager.instance.CurrentPlayer.IsAllFramesDone())
                {
                    return;
                }
                controlTimer -= Time.deltaTime;
                if (isWarningmsgDisplayed == false && controlTimer < 6)
                {
                    isWarningmsgDisplayed = true;
                    GameManager.instance.subScreenManager.LoadScreen("WarningPopUpScreen");
                }

                if (Mathf.FloorToInt(controlTimer) == 0)
                {
                    Debug.Log("Time Up from input timer ");
                    EventManager.instance.GamePauseTrigger();
                    string timeOutMessage = GameManager.instance.timeOutHeading + "_" + GameManager.instance.timeOutSubHeading;
                    MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.QuitGameSession, timeOutMessage, null);
                }
            }
        }

        switch (inputState)
        {
            case InputState.SelectBall:
                // Reselects the first available ball every frame; selectedBallNumber is 1-based,
                // hence the minus 1.
                selectedBallNumber = 1;
                GameManager.instance.gamePlayBall.renderer.enabled = true;
                GameManager.instance.SelectBall(GameManager.instance.availBalls[0].renderer.material.GetTexture("_MainTex"), selectedBallNumber - 1);
                break;

            case InputState.SetRequiredPosition:
                // Slides at 5 units/s, so the usual 2-unit trip takes about 0.4 s. It snaps once
                // within 0.01 on z and then enters Idle.
                gamePlayBall.transform.position = Vector3.MoveTowards(gamePlayBall.transform.position, ballDefaultPosition, Time.deltaTime * 5);
                if (Mathf.Abs(gamePlayBall.transform.position.z - ballDefaultPosition.z) <= 0.01f)
                {
                    gamePlayBall.transform.position = ballDefaultPosition;
                    InitControl(InputState.Idle);
                }

                break;

            case InputState.Idle:

                // A grab needs the click ray to hit a collider tagged "ball". A second, masked ray
                // then records the grab offset in x and z only, since its y is taken from the
                // ball.
                ray = userCamera.camera.ScreenPointToRay(Input.mousePosition);
                if (Input.GetMouseButtonDown(0))
                {
                    if (Physics.Raycast(ray, out hit) && hit.collider.tag == "ball")
                    {
                        dx = 0;
                        dy = 0;
                        // Clears the stroke-start flag so the speed timing starts over for this
                        // grab.
                        isfirstBoundryCrossed = false;
                        inputState = InputState.Hold;
                        InitControl(inputState);

                        ray = userCamera.camera.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(ray, out hit, Mathf.Infinity, ignoreLayerMask))
                        {
                            cutOffScreen = new Vector3(hit.point.x, gamePlayBall.transform.position.y, hit.point.z) - gamePlayBall.transform.position;
                        }
                    }
                }

                break;

            case InputState.Hold:
                // A second touch cancels the drag and returns the ball to its default z through
                // CamFollow.
                if (Input.touchCount > 1)
                {
                    inputState = InputState.CamFollow;
                    ballTargetPos = gamePlayBall.transform.position;
                    ballTargetPos.z = ballDefaultPosition.z;
                    cameraTargetPosition = userCamera.position;
                    cameraTargetPosition.x = ballTargetPos.x;
                    return;
                }

                if (Input.GetMouseButton(0))
                {
                    ray = userCamera.camera.ScreenPointToRay(Input.mousePosition);
                    dx += Input.GetAxis("Mouse X");
                    dy += Input.GetAxis("Mouse Y");

                    // Re-anchors the throw origin whenever a mouse axis is still this frame. The
                    // direction is then measured from the last pause in the stroke.
                    if (Input.GetAxis("Mouse X") == 0 || Input.GetAxis("Mouse Y") == 0)
                    {
                        startPositionInWorld = gamePlayBall.transform.position;
                        startPositionInWorld.z = ballDefaultPosition.z;
                    }

                    if (Physics.Raycast(ray, out hit, Mathf.Infinity, ignoreLayerMask))
                    {
                        // The ball follows the hit point minus the grab offset, clamped to the x
                        // and z ranges, and keeps its height.
                        temp.x = Mathf.Clamp(hit.point.x - cutOffScreen.x, ballMinXValue, ballMaxXValue);
                        temp.y = gamePlayBall.transform.position.y;
                        temp.z = Mathf.Clamp(hit.point.z - cutOffScreen.z, ballbackwardDepthValue, ballforwardDepthValue);
                        gamePlayBall.transform.position = temp;

                        // Angle from straight ahead. For example, a direction of (0.5, 0, 0.866)
                        // gives 30°, which is not below 30, so it does not launch.
                        throwDir = gamePlayBall.transform.position - startPositionInWorld;
                        throwDir = throwDir.normalized;
                        throwAngle = Vector3.Angle(throwDir, Vector3.forward);
                        // The first time the ball moves more than 0.1 from the default z, the time
                        // is stamped as the start of the stroke. A backward or zero direction
                        // clears the flag so the stroke restarts.
                        if (!isfirstBoundryCrossed && (Mathf.Abs(gamePlayBall.transform.position.z - ballDefaultPosition.z) > 0.1f))
                        {
                            isfirstBoundryCrossed = true;
                            timeBeforeThrow = Time.time;
                        }

                        else if (throwDir.Equals(Vector3.zero) || throwDir.z < 0)
                        {
                            isfirstBoundryCrossed = false;
                            dx = 0;
                            dy = 0;
                        }

                        // Launches mid-drag while |z| stays under |ballforwardDepthValue − 0.2|,
                        // if the direction points forward within 30°. With forward 1, the band is
                        // |z| < 0.8.
                        if (Mathf.Abs(ballforwardDepthValue - 0.2f) - Mathf.Abs(gamePlayBall.transform.position.z) > 0f)
                        {
                            throwDir = gamePlayBall.transform.position - startPositionInWorld;
                            throwDir = throwDir.normalized;

                            if (!throwDir.Equals(Vector3.zero) && throwDir.z > 0 && throwAngle < 30)
                            {
                                inputState = InputState.Throw;
                                InitControl(inputState);
                            }
                        }
						else if( Input.GetMouseButtonUp(0))
						{
								inputState = InputState.CamFollow;
                                ballTargetPos = gamePlayBall.transform.position;
                                ballTargetPos.z = ballDefaultPosition.z;
                                cameraTargetPosition = userCamera.position;
                                cameraTargetPosition.x = ballTargetPos.x;
						}

                    }

                    // Returns on every held frame, so the release logic below runs only once the
                    // button is no longer held.
                    return;
                }

                // On release, the ball launches only if it points forward within 30°, has moved
                // more than 0.11 from the default z and has crossed the stroke boundary. Otherwise
                // it is sent back through CamFollow.
                if (Input.GetMouseButtonUp(0))
                {
                    throwDir = gamePlayBall.transform.position - startPositionInWorld;
                    throwDir = throwDir.normalized;
                    throwAngle = Vector3.Angle(throwDir, Vector3.forward);
                    if (!throwDir.Equals(Vector3.zero) && throwDir.z > 0 && throwAngle < 30)
                    {
                        if (Mathf.Abs(gamePlayBall.transform.position.z - ballDefaultPosition.z) > 0.11f && isfirstBoundryCrossed)
                        {
                            inputState = InputState.Throw;
                            InitControl(inputState);
                        }
                        else
                        {
                            inputState = InputState.CamFollow;
                            InitControl(inputState);
                            ballTargetPos = gamePlayBall.transform.position;
                            ballTargetPos.z = ballDefaultPosition.z;
                            cameraTargetPosition = userCamera.position;
                            cameraTargetPosition.x = ballTargetPos.x;
                        }
                    }
                    else
                    {
                        inputState = InputState.CamFollow;
                        InitControl(inputState);
                        ballTargetPos = gamePlayBall.transform.position;
                        ballTargetPos.z = ballDefaultPosition.z;
                        cameraTargetPosition = userCamera.position;
                        cameraTargetPosition.x = ballTargetPos.x;
                    }
                }



                break;


            case InputState.CamFollow:
                // Both move at 2 units/s until they exactly reach their targets, which MoveTowards
                // does once close enough. Entering Idle then re-captures the camera pose and the
                // mass.
                if (!userCamera.transform.position.Equals(cameraTargetPosition) || !gamePlayBall.transform.position.Equals(ballTargetPos))
                {
                    userCamera.position = Vector3.MoveTowards(userCamera.position, cameraTargetPosition, 2 * Time.deltaTime);
                    gamePlayBall.transform.position = Vector3.MoveTowards(gamePlayBall.transform.position, ballTargetPos, 2 * Time.deltaTime);
                    break;
                }
                else
                {
                    inputState = InputState.Idle;
                    InitControl(inputState);
                    break;
                }

            case InputState.Throw:
                // Speed is the z distance from rest divided by the time since the stroke started.
                // For example, 0.6 units in 0.15 s gives 4, which uses the ×10 branch, and 0.3 in
                // 0.2 s gives 1.5, which uses ×9. Because the impulse is scaled by mass, the
                // change in velocity is 10, 9.5 or 9 units/s whatever the mass.
                ballController.hitCount = 0;
                throwDir = gamePlayBall.transform.position - startPositionInWorld;
                throwDir = throwDir.normalized;

                timeDiff = Time.time - timeBeforeThrow;
                disCovered = Mathf.Abs(gamePlayBall.transform.position.z - ballDefaultPosition.z);
                speed = disCovered / timeDiff;

                if (speed > 3f)
                {
                    gamePlayBall.rigidbody.AddForce(BallMass * 10 * throwDir, ForceMode.Impulse);
                }
                else if (speed > 2f)
                {
                    gamePlayBall.rigidbody.AddForce(BallMass * 9.5f * throwDir, ForceMode.Impulse);
                }
                else
                {
                    gamePlayBall.rigidbody.AddForce(BallMass * 9 * throwDir, ForceMode.Impulse);
                }

                GameManager.instance.ActivatePins();
                // Cleared so that a swipe only counts when its press happens after the launch.
                startPos = Vector3.zero;
                inputState = InputState.AfterTHrowCamFollow;
                InitControl(inputState);
                break;

            case InputState.AfterTHrowCamFollow:
                // Before z 8, it adds a forward force scaled by the reciprocal of the mass. A ball
                // slightly off centre, within 0.52, is pushed further toward the side it is
                // already on.
                if (gamePlayBall.transform.position.z < 8)
                {
                    gamePlayBall.rigidbody.AddForce(25 * BallMassReverse * Vector3.forward, ForceMode.Force);

                    if (gamePlayBall.transform.position.x > -0.52f && gamePlayBall.transform.position.x < -0.002f)
                    {
                        gamePlayBall.rigidbody.AddForce(BallMassReverse * Vector3.left, ForceMode.Force);
                    }
                    else if (gamePlayBall.transform.position.x < 0.52f && gamePlayBall.transform.position.x > 0.002f)
                    {
                        gamePlayBall.rigidbody.AddForce(BallMassReverse * Vector3.right, ForceMode.Force);
                    }
                }

                // While the ball is still behind z −7, the swipe, gutter and scoring checks are
                // skipped this frame.
                if (gamePlayBall.transform.position.z < -7)
                    break;

                // Swipes work only while the ball is within 0.7 of centre and before z 5. The side
                // comes from the horizontal screen movement. The size is the distance between
                // points 1 unit along the two pointer rays × 0.05 × mass, capped at 5: points 2
                // apart with mass 6 add 0.6 to the x velocity.
                if ((gamePlayBall.transform.position.x < 0.7f && gamePlayBall.transform.position.x > -0.7f)
                    && gamePlayBall.transform.position.z < 5)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        startPos = Input.mousePosition;
                    }

                    if (Input.GetMouseButtonUp(0))
                    {
                        // A release with no recorded press since the launch is ignored.
                        if (startPos.Equals(Vector3.zero))
                            break;

                        int factor;
                        endPos = Input.mousePosition;
                        factor = endPos.x - startPos.x > 0 ? 1 : -1;

                        startPos = userCamera.camera.ScreenPointToRay(startPos).GetPoint(1f);
                        endPos = userCamera.camera.ScreenPointToRay(Input.mousePosition).GetPoint(1f);

                        shift = (startPos - endPos).magnitude * 0.05f * BallMass;
                        shift = shift > 5 ? 5 : shift;
                        shift = shift * factor;

                        if (shift > 0)
                        {
                            temp = gamePlayBall.rigidbody.velocity;
                            temp.x = temp.x + shift;
                            gamePlayBall.rigidbody.velocity = temp;
                        }
                        else
                        {
                            temp = gamePlayBall.rigidbody.velocity;
                            temp.x = temp.x + shift;
                            gamePlayBall.rigidbody.velocity = temp;
                        }
                        shift = 0;
                    }
                }
                else if (!checkInGutter)
                {
                    if ((gamePlayBall.transform.position.x > 0.7f || gamePlayBall.transform.position.x < -0.7f) && gamePlayBall.transform.position.z < 10)
                    {
                        if (gamePlayBall.transform.position.z < 8f)
                        {
                            checkInGutter = true;
                            SoundManager.instatnce.AudienceEffectSound(FrameState.None);
                        }
                        else
                        {
                            checkInGutter = true;
                            SoundManager.instatnce.AudienceEffectSound(FrameState.Normal);
                        }
                    }
                }


                // While the ball is still up and before z 11, the camera trails it by at most 8
                // units on z, and scoring waits.
                if (gamePlayBall.transform.position.z < 11 && gamePlayBall.transform.position.y > 0.05f)
                {
                    if (gamePlayBall.transform.position.z - userCamera.transform.position.z >= 8)
                    {
                        temp = userCamera.transform.position;
                        temp.z = gamePlayBall.transform.position.z - 8;
                        userCamera.transform.position = temp;
                    }
                    break;
                }

                // delayTime at 0 means armed and −1 means done. The first pass clears collisions
                // and stops the roll sound. After 1.5 s the shot is scored once, until
                // StartControl arms it again.
                if (delayTime >= 0)
                {
                    if (delayTime <= 0)
                    {
                        GameManager.instance.ResetCollisionArray();
                        SoundManager.instatnce.BallFallSound();
                    }

                    delayTime += Time.deltaTime;
                    if (delayTime > 1.5f)
                    {
                        // Frame numbers are 1-based. A single frame entry is added when the list
                        // is shorter, so frames[frameIndex − 1] below exists as long as the list
                        // was at most one short.
                        int frameIndex = GameManager.instance.CurrentPlayer.frame;
                        if (GameManager.instance.CurrentPlayer.frames.Count < frameIndex)
                        {
                            FrameManager newFrame = new FrameManager();
                            newFrame.state = FrameState.None;
                            GameManager.instance.CurrentPlayer.frames.Add(newFrame);
                        }
                        // The count from GetAvailablePins is stored as this shot's score and sent
                        // to the peer as text in Bluetooth or WiFi games.
                        int score = GameManager.instance.GetAvailablePins();
                        GameManager.instance.CurrentPlayer.frames[frameIndex - 1].shotScore.Add(score);
                        if (GameManager.instance.Game.gameSubType == GameSubType.BlueTooth ||
                           GameManager.instance.Game.gameSubType == GameSubType.WiFi)
                        {
                            MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.SendShotScore, score + string.Empty, null);
                        }

                        // The branches below read shotNumber after UpdateScore, so they act on
                        // whatever value that call leaves.
                        GameManager.instance.CurrentPlayer.shotNumber += 1;
                        GameManager.instance.UpdateScore(GameManager.instance.CurrentPlayer, false);

                        if (GameManager.instance.Game.gameSubType == GameSubType.Practice)
                        {
                            GameManager.instance.screenManager.LoadScreen("TAPScoreCardScreen");
                        }
                        else
                        {
                            GameManager.instance.screenManager.LoadScreen("ScoreCardScreen");
                        }
                        delayTime = -1;
                        // Chooses the cleaner routine. Each CleanAndReset is paired with
                        // ActivatePinPhysic. With no cleanerController assigned, nothing starts
                        // and CleanerCallBack is never reached.
                        if (GameManager.instance.CurrentPlayer.shotNumber == 0)
                        {
                            if (cleanerController != null)
                            {
                                cleanerController.Init(eCleanerType.CleanAndReset, CleanerCallBack);
                                GameManager.instance.ActivatePinPhysic();
                            }
                        }
                        else if (GameManager.instance.CurrentPlayer.shotNumber == 1)
                        {
                            if (cleanerController != null)
                            {
                                if (GameManager.instance.CurrentPlayer.frame == GameManager.instance.CurrentPlayer.maxFrames)
                                {
                                    // In the last frame, a first shot with a sum below 10 keeps
                                    // the standing pins for a second shot, and a sum of 10 resets
                                    // the rack.
                                    int shots = GameManager.instance.CurrentPlayer.frames[GameManager.instance.CurrentPlayer.frame - 1].sum();
                                    if (shots < 10)
                                        cleanerController.Init(eCleanerType.PickAndClean, CleanerCallBack);
                                    else
                                    {
                                        cleanerController.Init(eCleanerType.CleanAndReset, CleanerCallBack);
                                        GameManager.instance.ActivatePinPhysic();
                                    }
                                }
                                else
                                    cleanerController.Init(eCleanerType.PickAndClean, CleanerCallBack);
                            }
                        }
                        else if (GameManager.instance.CurrentPlayer.shotNumber == 2)
                        {
                            if (cleanerController != null)
                            {
                                if (GameManager.instance.CurrentPlayer.frame == GameManager.instance.CurrentPlayer.maxFrames)
                                {
                                    // Last frame, second shot: a sum of 10–19 keeps pins only if
                                    // the frame is marked Strike, for example 10 then 4. A spare,
                                    // an open frame or a double strike resets instead.
                                    int shots = GameManager.instance.CurrentPlayer.frames[GameManager.instance.CurrentPlayer.frame - 1].sum();
                                    if (shots >= 10 && shots < 20)
                                    {
                                        if (GameManager.instance.CurrentPlayer.frames[GameManager.instance.CurrentPlayer.frame - 1].state == FrameState.Strike)
                                            cleanerController.Init(eCleanerType.PickAndClean, CleanerCallBack);
                                        else
                                        {
                                            cleanerController.Init(eCleanerType.CleanAndReset, CleanerCallBack);
                                            GameManager.instance.ActivatePinPhysic();
                                        }
                                    }
                                    else
                                    {
                                        cleanerController.Init(eCleanerType.CleanAndReset, CleanerCallBack);
                                        GameManager.instance.ActivatePinPhysic();
                                    }
                                }
                                else
                                {
                                    cleanerController.Init(eCleanerType.CleanAndReset, CleanerCallBack);
                                    GameManager.instance.ActivatePinPhysic();
                                }
                            }
                        }
                        else if (GameManager.instance.CurrentPlayer.shotNumber == 3)
                        {
                            if (cleanerController != null)
                            {
                                cleanerController.Init(eCleanerType.CleanOnly, CleanerCallBack);
                            }
                        }
                    }
                }

                break;

            case InputState.resetCameraForControl:
                // Glides back at 10 units/s in position and 10°/s in angle. A click snaps it. Once
                // the position matches, Update is switched off and the next ball is chosen.
                userCamera.position = Vector3.MoveTowards(userCamera.position, camDefaultPosition, 10 * Time.deltaTime);
                userCamera.eulerAngles = Vector3.MoveTowards(userCamera.eulerAngles, camDefaultRotation, 10 * Time.deltaTime);
                if (Input.GetMouseButtonDown(0))
                {
                    userCamera.position = camDefaultPosition;
                    userCamera.eulerAngles = camDefaultRotation;
                }
                if (userCamera.position.Equals(camDefaultPosition))
                {
                    enabled = false;
                    // In an OnDevice game with shotNumber 0, the current player's first selected
                    // ball is loaded unless the game is over. Otherwise selection is cleared with
                    // null and −1.
                    if (GameManager.instance.Game.gameSubType == GameSubType.OnDevice && GameManager.instance.CurrentPlayer.shotNumber == 0)
                    {
                        GameManager.instance.SetGamePlayBall();
                        if (!EventManager.instance.isGameoverHappened)
                        {
                            int ballNumber = GameManager.instance.CurrentPlayer.selectedBallIndexes[0];
                            GameManager.instance.SelectBall(GameManager.instance.balls[ballNumber].ball3DTexture, ballNumber);
                        }
                    }
                    else
                    {
                        GameManager.instance.SelectBall(null, -1);
                    }
                }
                break;
        }
    }


    /// <summary>
    /// Called by the cleaner when it finishes. False means the camera glides back first through
    /// resetCameraForControl. True skips the glide and selects the next ball right away, with the
    /// same rules as the end of that state.
    /// </summary>
    void CleanerCallBack( bool isDirectReset)
    {
        if (!isDirectReset)
        {
            inputState = InputState.resetCameraForControl;
            InitControl(inputState);
        }
        else
        {
            if (GameManager.instance.Game.gameSubType == GameSubType.OnDevice && GameManager.instance.CurrentPlayer.shotNumber == 0)
            {
                GameManager.instance.SetGamePlayBall();
                if (!EventManager.instance.isGameoverHappened)
                {
                    int ballNumber = GameManager.instance.CurrentPlayer.selectedBallIndexes[0];
                    Debug.Log("Activating Control " + GameManager.instance.CurrentPlayer.playerName + " " + ballNumber);
                    GameManager.instance.SelectBall(GameManager.instance.balls[ballNumber].ball3DTexture, ballNumber);
                    Debug.Log("Activating Control " + GameManager.instance.CurrentPlayer.playerName + " " + ballNumber + "  " + inputState);
                }
            }
            else
            {
                GameManager.instance.SelectBall(null, -1);
            }
        }
    }

    /// <summary>
    /// Clears the once-per-game bonus flag and the multiplayer countdown, and leaves Update off
    /// until control is started.
    /// </summary>
    void GameStart()
    {
        EventManager.instance.GamePause += GamePause;
        EventManager.instance.GameResume += GameResume;
        BonusBallActivated = false;
        enabled = false;
        controlTimer = maxAllowedControlTime;
        isWarningmsgDisplayed = false;
    }

    /// <summary>
    /// Moves the ball back 2 units so that GameResume, which sets the rest spot 2 units ahead,
    /// slides it back to the same spot.
    /// </summary>
    void GamePause()
    {
        gamePlayBall.transform.position -= (2 * Vector3.forward);
        enabled = false;
    }

    /// <summary>
    /// Restarts at SetRequiredPosition and reselects the first available ball. delayTime is not
    /// touched here.
    /// </summary>
    void GameResume()
    {
        InitControl(InputState.SetRequiredPosition);
        ballDefaultPosition = gamePlayBall.transform.position + 2 * Vector3.forward;

        GameManager.instance.SelectBall(GameManager.instance.availBalls[0].renderer.material.GetTexture("_MainTex"), 0);
        enabled = true;

    }

    void GameOver()
    {
        enabled = false;
    }

    /// <summary>
    /// Throw-speed values from the Throw case: z distance over the time since the stroke started.
    /// </summary>
    float timeDiff, disCovered, speed;
    float delayTime;
    bool isWarningmsgDisplayed;
    /// <summary>
    /// Set when the exhibition frame-6 check has run, so that it runs once per game.
    /// </summary>
    bool BonusBallActivated = false;
    Vector3 temp;
    float throwAngle, timeBeforeThrow;
    /// <summary>
    /// startPos and endPos first hold screen positions of a swipe, then world points 1 unit along
    /// the pointer rays.
    /// </summary>
    Vector3 throwDir, startPos, endPos;
    float shift;
    bool isfirstBoundryCrossed;

    int selectedBallNumber;

    /// <summary>
    /// Limits the crowd reaction to one per throw.
    /// </summary>
    bool checkInGutter = false;

    BallController ballController;
}

/// <summary>
/// States for InputControl. BonusBall and CleanerProcess only have entry actions and no per-frame
/// case in Update.
/// </summary>
public enum InputState
{
    Idle,
    SelectBall,
    SetRequiredPosition,
    Hold,
    Throw,
    CamFollow,
    AfterTHrowCamFollow,
    CleanerProcess,
    resetCameraForControl,
    BonusBall
}
