/*
 * Drives a 2D lift between the positions in Floors. Clicks on floor buttons, found by a 3D
 * raycast, set DestFloorNum. After a spell without clicks, AutoMoving sweeps the lift up to floor
 * 7 and back down to floor 1, one floor at a time. Every physics step starts a liftMove coroutine
 * that closes the door and steps the Rigidbody2D toward the chosen floor, or opens the door on
 * arrival. Floor trigger zones feed LiftState, and a Space-key teleport skill runs on its own
 * cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class lift_controller : MonoBehaviour
{
    //宣告攝影機
    private Camera mainCamera;
    //宣告物件
    public Animator UseSkillTip;
    //Transform
    public Transform[] Floors;
    /// <summary>
    /// Passed straight to MoveTowards as the distance per move, so it is measured in world units
    /// per physics step, not per second; in auto mode it is scaled by AutoLiftSpeed.
    /// </summary>
    public float liftSpeed;
    public float tempTeleportVarTime;
    /// <summary>
    /// Index into Floors, floor_moving_fxs and HitFloorFxs; buttons and the sweep both set it to a
    /// value from 0 to 6.
    /// </summary>
    public int DestFloorNum;
    public bool isMoving, CouldUseTeleport, IsUp;
    public bool LiftDoorHasOpen;
    public bool UseSpaceKey;
    public GameObject moving_fx, AutoMoving_Fx, Teleport_FX;
    public GameObject[] floor_moving_fxs;
    public GameObject[] HitFloorFxs;
    public Animator liftDoor_animatior, LiftTrigger_animator;
    /// <summary>
    /// Holds the 1-based floor number while the lift is stopped in a floor zone and 0 while it
    /// moves inside one; AutoMoving acts only on 1 to 7.
    /// </summary>
    public int LiftReachNum;
    public string LiftState;
    //自動電梯走法
    public float VarTimeAT = 1, VarTimeWaitAT = 1;
    private float tempVarTimeAT;
    private float TempVarTimeWait;
    public float AutoLiftSpeedFloat = 0.5f;
    private float AutoLiftSpeed = 1;
    public bool IsHandMoving = true;
    //控制電梯開啟時間
    public float TeleportVarTime = 20;
    private float TempCouldChangeFloorVarTime;
    public float LiftOpenDoorWaitTime = 1.5f;
    public bool CouldPlay = true;
    public bool CouldChangeDestFloor = true;
    public float CouldChangeFloorVarTime = 1;
    //音效素材
    public AudioSource Sound_LiftReach, Sound_LiftMoving, Sound_PressFloorNum;
    public GameObject TimFillAmount_UI, PressKey_TipShow_UI, NewPlayer_Guide;
    // A click or key press lasts one frame; on a frame with no physics step, Update keeps it for
    // the next step.
    private bool ClickDown, SpaceDown, HasStepped;
    private static lift_controller instance;
    public static lift_controller Instance
    {
        get
        {
            return instance;
        }
        set
        {
            instance = value;
        }
    }
    /// <summary>
    /// Saves each countdown's starting value before anything decrements it; the other methods
    /// refill their timers from these copies.
    /// </summary>
    private void Awake()
    {
        PressKey_TipShow_UI.SetActive(false);
        tempTeleportVarTime = TeleportVarTime;
        TempVarTimeWait = VarTimeWaitAT;
        DestFloorNum = 0;
        tempVarTimeAT = VarTimeAT;
        Instance = this;
        AutoMoving_Fx.SetActive(false);
        TempCouldChangeFloorVarTime = CouldChangeFloorVarTime;
    }
    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;
    }
    /// <summary>
    /// Worked case: on a frame with a physics step, FixedUpdate runs first, reads the click
    /// directly and sets HasStepped, so this method skips latching it. On a frame without a step,
    /// the click is latched and the next FixedUpdate reads ClickDown.
    /// </summary>
    void Update()
    {
        ClickDown = ClickDown || (Input.GetMouseButtonDown(0) && !HasStepped);
        SpaceDown = SpaceDown || (Input.GetKeyDown(KeyCode.Space) && !HasStepped);
        HasStepped = false;
    }
    private void JugdeLiftATorMTspeed()
    {
        if (IsHandMoving)
        {
            AutoLiftSpeed = 1;
        }
        else
        {
            AutoLiftSpeed = AutoLiftSpeedFloat;
        }
    }

    /// <summary>
    /// Order matters here. The teleport fill is drawn as 1 − remaining/full (5 of 20 seconds left
    /// gives 0.75), and JudgeReachFloorNum refreshes LiftReachNum before MousePressDestFloor may
    /// hand it to AutoMoving.
    /// </summary>
    void FixedUpdate()
    {
        print(UseSpaceKey);
        ChangeFloorVarTimeCount();
        //電梯瞬移冷卻時間UI
        TimFillAmount_UI.GetComponent<Image>().fillAmount = 1 - TeleportVarTime / tempTeleportVarTime;
        TeleportVarTime_SkillUseAndCountDown();
        JudgeReachFloorNum();
        MousePressDestFloor();
        // A new coroutine starts every step. Each one moves the body at most once,
        // LiftOpenDoorWaitTime after it began, so motion trails the chosen floor by that delay.
        StartCoroutine(liftMove(Floors[DestFloorNum].position, liftSpeed));
        LiftMovingSound();
        JugdeLiftATorMTspeed();
        // Latched input is cleared only after every reader in this step has seen it.
        ClickDown = SpaceDown = false;
        HasStepped = true;
    }
    public void MousePressDestFloor()
    {
        if (Input.GetMouseButtonDown(0) || ClickDown)
        {
            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            //當raycast觸碰到樓層按鈕
            if (Physics.Raycast(ray, out hit))
            {
                //開啟玩家手指指向電梯教學的遊戲物件設定為false
                NewPlayer_Guide.SetActive(false);
                // Any raycast hit, whether a floor button or not, reaches this point, so clicking
                // any 3D collider hides the guide and turns NPC spawning on.
                if (!NpcBorn_manager.instance.CouldBornNpc)
                {
                    NpcBorn_manager.instance.CouldBornNpc = true;
                }
                
                //按下1樓的按鈕
                if (hit.collider.name == "level1_logo")
                {
                    // All seven button blocks follow one pattern, with button N giving index N −
                    // 1. The sound plays, and the destination changes only when the lift is
                    // stopped and the change cooldown has ended. Manual mode and its timer restart
                    // even when the destination is refused.
                    PlaySound(Sound_PressFloorNum);
                    //當電梯停止時，可以改變目的地
                    if (!isMoving && CouldChangeDestFloor)
                    {
                        DestFloorNum = 0;
                        // Starts the cooldown in ChangeFloorVarTimeCount, so a second press within
                        // about CouldChangeFloorVarTime seconds is ignored.
                        CouldChangeDestFloor = false;
                    }
                    IsHandMoving = true;
                    VarTimeAT = tempVarTimeAT;
                    AutoMoving_Fx.SetActive(false);
                    StartCoroutine(HitFloorNumShow(0));
                }
                //按下2樓的按鈕
                if (hit.collider.name == "level2_logo")
                {
                    PlaySound(Sound_PressFloorNum);
                    if (!isMoving && CouldChangeDestFloor)
                    {
                        DestFloorNum = 1;
                        CouldChangeDestFloor = false;
                    }
                    IsHandMoving = true;
                    VarTimeAT = tempVarTimeAT;
                    AutoMoving_Fx.SetActive(false);
                    StartCoroutine(HitFloorNumShow(1));
                }
                //按下3樓的按鈕
                if (hit.collider.name == "level3_logo")
                {
                    PlaySound(Sound_PressFloorNum);
                    if (!isMoving && CouldChangeDestFloor)
                    {
                        DestFloorNum = 2;
                        CouldChangeDestFloor = false;
                    }
                    IsHandMoving = true;
                    VarTimeAT = tempVarTimeAT;
                    AutoMoving_Fx.SetActive(false);
                    StartCoroutine(HitFloorNumShow(2));
                }
                //按下4樓的按鈕
                if (hit.collider.name == "level4_logo")
                {
                    PlaySound(Sound_PressFloorNum);
                    if (!isMoving && CouldChangeDestFloor)
                    {
                        DestFloorNum = 3;
                        CouldChangeDestFloor = false;
                    }
                    IsHandMoving = true;
                    VarTimeAT = tempVarTimeAT;
                    AutoMoving_Fx.SetActive(false);
                    StartCoroutine(HitFloorNumShow(3));
                }
                //按下5樓的按鈕
                if (hit.collider.name == "level5_logo")
                {
                    PlaySound(Sound_PressFloorNum);
                    if (!isMoving && CouldChangeDestFloor)
                    {
                        DestFloorNum = 4;
                        CouldChangeDestFloor = false;
                    }
                    IsHandMoving = true;
                    VarTimeAT = tempVarTimeAT;
                    AutoMoving_Fx.SetActive(false);
                    StartCoroutine(HitFloorNumShow(4));
                }
                //按下6樓的按鈕
                if (hit.collider.name == "level6_logo")
                {
                    PlaySound(Sound_PressFloorNum);
                    if (!isMoving && CouldChangeDestFloor)
                    {
                        DestFloorNum = 5;
                        CouldChangeDestFloor = false;
                    }
                    IsHandMoving = true;
                    VarTimeAT = tempVarTimeAT;
                    AutoMoving_Fx.SetActive(false);
                    StartCoroutine(HitFloorNumShow(5));
                }
                //按下7樓的按鈕
                if (hit.collider.name == "level7_logo")
                {
                    PlaySound(Sound_PressFloorNum);
                    if (!isMoving && CouldChangeDestFloor)
                    {
                        DestFloorNum = 6;
                        CouldChangeDestFloor = false;
                    }
                    IsHandMoving = true;
                    VarTimeAT = tempVarTimeAT;
                    AutoMoving_Fx.SetActive(false);
                    StartCoroutine(HitFloorNumShow(6));
                }
            }
        }
        else //沒有按下樓層按鈕的時候
        {
            AutoMoving();
        }
        JugdeIsHandMoving();
    } 
    /// <summary>
    /// Shows the pressed button's effect for 1.1 seconds; pressing the same button again within
    /// that time lets the earlier coroutine hide it early.
    /// </summary>
    IEnumerator HitFloorNumShow(int num)
    {
        HitFloorFxs[num].SetActive(true);
        yield return new WaitForSeconds(1.1f);
        HitFloorFxs[num].SetActive(false);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "floor_Trigger_001")
        {
            LiftState = "getting1";
        }
        if (collision.name == "floor_Trigger_002")
        {
            LiftState = "getting2";
        }
        if (collision.name == "floor_Trigger_003")
        {
            LiftState = "getting3";
        }
        if (collision.name == "floor_Trigger_004")
        {
            LiftState = "getting4";
        }
        if (collision.name == "floor_Trigger_005")
        {
            LiftState = "getting5";
        }
        if (collision.name == "floor_Trigger_006")
        {
            LiftState = "getting6";
        }
        if (collision.name == "floor_Trigger_007")
        {
            LiftState = "getting7";
        }
    }
    /// <summary>
    /// Only x and y are compared, because the cast drops z. MoveTowards returns the target exactly
    /// once it is within one move, so the lift can reach exact equality on arrival.
    /// </summary>
    IEnumerator liftMove(Vector2 dest,float speed)
    {
        if ((Vector2)transform.position != dest)
        {
            //當電梯開始移動時關閉電梯門
            if (!isMoving)
            {
                liftDoor_animatior.SetTrigger("close_liftdoor");
            }
   
            LiftDoorHasOpen = false;
            LiftTrigger_animator.SetBool("taking", false);
            //開啟移動特效
            moving_fx.SetActive(true);
            movingFxsAllfalse();
            floor_moving_fxs[DestFloorNum].SetActive(true);
            //等待1.5秒，讓特效播放
            yield return new WaitForSeconds(LiftOpenDoorWaitTime);
            // Skips the move if an arrival coroutine marked the door open during the wait.
            if (!LiftDoorHasOpen)
            {
                // The step length is speed times AutoLiftSpeed; for example, 0.1 × 0.5 moves 0.05
                // units in auto mode.
                GetComponent<Rigidbody2D>().MovePosition(Vector2.MoveTowards(transform.position, dest, speed * AutoLiftSpeed));
            }
            isMoving = true;
        }
        else
        {
            //關閉移動特效
            moving_fx.SetActive(false);
            floor_moving_fxs[DestFloorNum].SetActive(false);
            //播放開門動畫
            if (!LiftDoorHasOpen)
            {
                liftDoor_animatior.SetTrigger("open_liftdoor");
            }
            LiftTrigger_animator.SetBool("taking", true);
            // isMoving turns false only after this wait, so JudgeReachFloorNum reports the floor
            // number one LiftOpenDoorWaitTime after arrival.
            yield return new WaitForSeconds(LiftOpenDoorWaitTime);
            LiftDoorHasOpen = true;
            isMoving = false;
        }
    }

    public void movingFxsAllfalse()
    {
        // Expects floor_moving_fxs to hold at least seven entries.
        for (int i = 0; i < 7; i++)
        {
            floor_moving_fxs[i].SetActive(false);
        }
    }

    //判定是否到達某一樓的目的地
    public void JudgeReachFloorNum()
    {
        // Example: LiftState "getting3" gives 0 while isMoving is true and 3 once the lift stops;
        // any other LiftState leaves LiftReachNum unchanged.
        if (LiftState == "getting1")
        {
            LiftReachNum = 0;
            if (!isMoving)
            {
                LiftReachNum = 1;
            }
        }
        if (LiftState == "getting2")
        {
            LiftReachNum = 0;
            if (!isMoving)
            {
                LiftReachNum = 2;
            }
        }
        if (LiftState == "getting3")
        {
            LiftReachNum = 0;
            if (!isMoving)
            {
                LiftReachNum = 3;
            }
        }
        if (LiftState == "getting4")
        {
            LiftReachNum = 0;
            if (!isMoving)
            {
                LiftReachNum = 4;
            }
        }
        if (LiftState == "getting5")
        {
            LiftReachNum = 0;
            if (!isMoving)
            {
                LiftReachNum = 5;
            }
        }
        if (LiftState == "getting6")
        {
            LiftReachNum = 0;
            if (!isMoving)
            {
                LiftReachNum = 6;
            }
        }

        if (LiftState == "getting7")
        {
            LiftReachNum = 0;
            if (!isMoving)
            {
                LiftReachNum = 7;
            }
        }
    }

    //判斷玩家是否在操作電梯
    public void JugdeIsHandMoving()
    {
        // With VarTimeAT at 1 and a 0.02-second step, manual mode lasts about 50 steps after the
        // last press. After that the else branch runs every step, so only a button press brings
        // manual mode back.
        if (VarTimeAT >= 0 && IsHandMoving == true)
        {
            VarTimeAT -= Time.fixedDeltaTime;
            IsHandMoving = true;
        }
        else
        {
            IsHandMoving = false;
            VarTimeAT = tempVarTimeAT;
        }
    }

    public void ChangeFloorVarTimeCount()
    {
        if (CouldChangeFloorVarTime >= 0 && CouldChangeDestFloor == false)
        {
            CouldChangeFloorVarTime -= Time.fixedDeltaTime;
            CouldChangeDestFloor = false;
        }
        else
        {
            CouldChangeDestFloor = true;
            CouldChangeFloorVarTime = TempCouldChangeFloorVarTime;
        }
    }

    //========================移動法則========================
    public void AutoMoving()
    {
        // The sweep sends the lift from floor n to the next floor. Going up, TimeWait(n) picks
        // floor n + 1; going down, TimeWait(n − 2) picks floor n − 1. Floor 7 turns the lift down
        // and floor 1 turns it up. While LiftReachNum is 0 no branch runs, so the wait timer
        // pauses.
        if (!IsHandMoving)
        {
            AutoMoving_Fx.SetActive(true);
            if (LiftReachNum == 7)
            {
                TimeWait(5);
                IsUp = false;
            }
            if (LiftReachNum == 6 && !IsUp)
            {
                TimeWait(4);
            }
            if (LiftReachNum == 5 && !IsUp)
            {
                TimeWait(3);
            }
            if (LiftReachNum == 4 && !IsUp)
            {
                TimeWait(2);
            }
            if (LiftReachNum == 3 && !IsUp)
            {
                TimeWait(1);
            }
            if (LiftReachNum == 2 && !IsUp)
            {
                TimeWait(0);
            }
            if (LiftReachNum == 1)
            {
                TimeWait(1);
                IsUp = true;
            }
            if (LiftReachNum == 2 && IsUp == true)
            {
                TimeWait(2);
            }
            if (LiftReachNum == 3 && IsUp == true)
            {
                TimeWait(3);
            }
            if (LiftReachNum == 4 && IsUp == true)
            {
                TimeWait(4);
            }
            if (LiftReachNum == 5 && IsUp == true)
            {
                TimeWait(5);
            }
            if (LiftReachNum == 6 && IsUp == true)
            {
                TimeWait(6);
            }
        }
    }

    //電梯移動和停止播放音效
    public void LiftMovingSound()
    {
        if (!Sound_LiftMoving.isPlaying && isMoving)
        {
            Sound_LiftMoving.Play();
        }
        else if (!isMoving)
        {
            Sound_LiftMoving.Stop();
        }
    }

    /// <summary>
    /// Skips Play while the clip is already sounding, so rapid presses do not restart it.
    /// </summary>
    public void PlaySound(AudioSource TempSound)
    {
        if (!TempSound.isPlaying)
        {
            TempSound.Play();
        }
    }
    /// <summary>
    /// One wait timer is shared by every floor. Each call during a stop counts it down by a step;
    /// when it runs out, the destination is set and the timer is refilled, so with VarTimeWaitAT at
    /// 1 the lift rests about one second.
    /// </summary>
    public void TimeWait(int FloorNum)
    {
        if (VarTimeWaitAT > 0)
        {
            VarTimeWaitAT -= Time.fixedDeltaTime;
        }
        else
        {
            DestFloorNum = FloorNum;
            VarTimeWaitAT = TempVarTimeWait;
        }
    }

    //========================換傳送的量========================
    public void TeleportVarTime_SkillUseAndCountDown()
    {
        //如果可以使用技能的時間大於0 可是沒有達到可以使用技能的條件
        if (TeleportVarTime > 0 && CouldUseTeleport == false)
        {
            // This runs from FixedUpdate, where Time.deltaTime equals the fixed step, so the
            // default of 20 gives about 20 seconds.
            TeleportVarTime -= Time.deltaTime;
            PressKey_TipShow_UI.SetActive(false);
            UseSkillTip.Play("Default");
        }
        else
        {
            if (CouldUseTeleport == false)
            {
                UseSkillTip.Play("CouldUseSkill");
            }
            CouldUseTeleport = true;
            PressKey_TipShow_UI.SetActive(true);

            if (Input.GetKeyDown(KeyCode.Space) || SpaceDown)
            {
                UseSkill();
            }
        }
    }

    public void UseSkill()
    {
        // Set on every call, even when the skill is not ready; UnUseSkill clears it.
        UseSpaceKey = true;
        if (CouldUseTeleport)
        {
            Instantiate(Teleport_FX, transform.position, Quaternion.identity, transform);
            TeleportVarTime = tempTeleportVarTime;
            CouldUseTeleport = false;
        }
    }

    public void UnUseSkill()
    {
        UseSpaceKey = false;
    }
}
