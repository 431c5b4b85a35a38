/*
 * Runs one round of the lift game. It keeps the score, the round timer, the passenger counts and
 * the saved best score in fields that NpcAI reads and writes through the static members and the
 * instance property. Update works in a fixed order each frame: end-of-round handling, per-floor
 * wish counting and colouring, the consecutive-delivery prize, the best-score save, the lose
 * check, the timer countdown, the win check, delivery counting, and then the UI text. Awake must
 * set instance before any passenger's Awake reads it. Awake also resets the statics, because
 * static values keep their old values when a scene reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Awake resets it to StartScore on every scene load. NpcAI adds a passenger's remaining
    /// patience on delivery and subtracts ReduceScore when patience runs out. Reaching GoalScore
    /// wins the round, and zero or less loses it.
    /// </summary>
    public static int Score = 0;                                                    //注意此处为静态变量
    public int StartScore = 500;                                                    //初始分数
    public int startReduceScore = 100;                                              //初次减分数                                                
    /// <summary>
    /// Reset in Start, then raised by one each time Update consumes the UninstallNpc flag.
    /// </summary>
    public static int TransportCounts;                                              //运送成功的总人数
    /// <summary>
    /// Penalty for each passenger whose patience runs out. Awake copies it from startReduceScore,
    /// and ReduceScore_UI shows it with a leading minus sign.
    /// </summary>
    public static int ReduceScore;                                                  //减分数
    public int GoalScore;                                                           //目标分数值
    /// <summary>
    /// Deliveries counted in the current prize window. NpcAI adds one per delivery and sets it back
    /// to zero whenever a passenger spawns. Update clears it when the prize is paid or when the
    /// window expires.
    /// </summary>
    public int tempCount = 0;                                                       //中间计数变量
    /// <summary>
    /// Reset to 1.0 after every payout or expiry, so each window starts full at the next delivery.
    /// </summary>
    private float PrizeTimeLeft = 1.0f;                                             // seconds left to count consecutive deliveries
    /// <summary>
    /// Loaded from PlayerPrefs in Awake, which gives 0 when the key is missing, as it is after
    /// LoadingAndResetSave deletes it. Written back whenever Score passes it.
    /// </summary>
    public int BestScoreRecord;                                                     //最高分数记录
    /// <summary>
    /// Whole seconds the round lasted, stored once by whichever of the win or lose checks fires
    /// first.
    /// </summary>
    public float TimeCost;                                                          //过关耗时
    /// <summary>
    /// Copy of the inspector RoundTime taken in Awake, before the countdown starts changing
    /// RoundTime.
    /// </summary>
    public float startRoundTime;                                                    //开始时刻


    /// <summary>
    /// NpcAI adds one when a passenger boards and subtracts one on delivery. Reset in both Awake
    /// and Start.
    /// </summary>
    public static int InLiftCount = 0;                                              //电梯内总人数
    /// <summary>
    /// The UI shows the lift's capacity as this value plus one. NpcAI lets a passenger board while
    /// InLiftCount is at most this value, so with 5 up to six can be aboard.
    /// </summary>
    public int InliftLimitedCounts = 5;                                             //电梯限制的载人数
    /// <summary>
    /// Static copy of InliftLimitedCounts set in Awake, so NpcAI can read the boarding limit
    /// without the instance.
    /// </summary>
    public static int InliftLimitedCount;                                             //电梯限制的载人数

    /// <summary>
    /// NpcAI sets it after a delivered passenger's exit delay. Update consumes it by counting one
    /// transport and clearing it.
    /// </summary>
    public static bool UninstallNpc = false;                                        //成功送达设置为true,在电梯消除计数，
  

    /// <summary>
    /// Set one second after the win check first passes. Once true, WinOrLoseGameLoadScene pauses
    /// time and waits for a key.
    /// </summary>
    private bool WinGame = false;                                                   //是否赢得游戏               
    /// <summary>
    /// Set one second after the lose check first passes, with the same pause-and-wait effect as
    /// WinGame.
    /// </summary>
    private bool LoseGame = false;                                                  //是否失败游戏


    /// <summary>
    /// NpcAI sets it on each delivery. While it is true, Update runs the prize window countdown.
    /// </summary>
    public bool IsStartToSentNPC;
    /// <summary>
    /// Passengers currently aboard. NpcAI adds them when they board and removes them on delivery.
    /// CountInLiftWishFloor reads the list every frame, so every entry must carry an NpcAI
    /// component.
    /// </summary>
    public List<GameObject> InLiftNpcs = new List<GameObject>();                    //储存电梯内所有npc的列表，

    /// <summary>
    /// Rebuilt every frame from InLiftNpcs: how many passengers aboard want floors 1 to 7.
    /// </summary>
    public int Floor1_Counts, Floor2_Counts, Floor3_Counts, Floor4_Counts, Floor5_Counts, Floor6_Counts, Floor7_Counts;
    /// <summary>
    /// Index i is floor i + 1. It needs at least seven entries with an Image component, because
    /// PrioritySetColor writes indices 0 to 6.
    /// </summary>
    public GameObject[] PriorityColorTips;                                          //7个优先级色块
    /// <summary>
    /// Indexed by NpcWishFloorNum minus one when a passenger teleports, so it needs seven entries
    /// for wishes 1 to 7.
    /// </summary>
    public Transform[] Teleport_position;                                           //7个传送门位置

    public int PrizeScore = 500;                                                    //连续满足奖励分数
    /// <summary>
    /// Counts down in Update using scaled delta time, and the lose check fires at zero or less. The
    /// default 1440 shows as 24:0.
    /// </summary>
    public float RoundTime = 1440f;                                                 //总游戏时间
    /// <summary>
    /// Applied to Time.timeScale in Awake, so it also scales the countdown, the prize window and
    /// every WaitForSeconds.
    /// </summary>
    public float GameSpeed = 1f;                                                    //游戏速度快慢
    /// <summary>
    /// Shared by the win and lose checks, so only the first of them to fire stores TimeCost.
    /// </summary>
    private bool oneTime = true;                                                    //单次执行
    /// <summary>
    /// Floor of RoundTime, refreshed every frame for the minutes and seconds display.
    /// </summary>
    public int IntRoundTime;                                                        //int类型总时间
    /// <summary>
    /// Teleporting passengers are moved under this parent before they jump to their floor.
    /// </summary>
    public Transform TeleportNpcParent;                                             //传送门过渡父对象




    public GameObject score_UI;                                                     //分数UI对象
    public GameObject TransportCounts_UI;                                           //总运送数UI对象
    public GameObject RoundTimeCount_UI;                                            //耗时UI对象
    public GameObject gameover_UI;                                                  //gameover_UI对象
    public GameObject InLiftCount_UI;                                               //电梯内载人数UI对象
    public GameObject ReduceScore_UI;                                               //降分UI
    public GameObject AddScore_UI;                                                  //增加分数UI
    public GameObject win_UI;                                                       //赢游戏UI
    public GameObject GoalScore_UI;                                                 //目标分数UI
    public GameObject CostTime_UI;                                                  //耗时UI
    public GameObject BestScoreRecord_UI;                                           //最高记录UI
    public GameObject BestScoreRecord2_UI;                                          //最高记录UI
    public GameObject EasyTouch_UI_part;                                            //easy touchUI部分

    // 单一控制器
    private static GameManager Instance;

    // 单一控制器设置
    public static GameManager instance
    {
        get { return Instance; }
        set { Instance = value; }
    }

    /// <summary>
    /// All Awake calls in a scene run before any Start. This one resets statics that would
    /// otherwise carry the last round's values into a reloaded scene.
    /// </summary>
    private void Awake()
    {
        //开启easy touch UI
        EasyTouch_UI_part.SetActive(true);
        //初始电梯内总人数为0，清空电梯内npc列表
        InLiftCount = 0;
        InLiftNpcs.Clear();

        //开始时间设置
        startRoundTime = RoundTime;

        // 单一控制器设置
        instance = this;

        //读取最高分数记录
        BestScoreRecord = PlayerPrefs.GetInt("BestScoreRecord");

        //当前游戏速度
        Time.timeScale = GameSpeed;


        //分数相关
        Score = StartScore;
        ReduceScore = startReduceScore;
        //极限相关
        InliftLimitedCount = InliftLimitedCounts;

    }

    // Start 函数的初始化与清零
    void Start()
    {
        TransportCounts = 0;
        InLiftCount = 0;
    }
    // 每帧都变化的量
    void Update()
    {
        // Runs first, so a finished round pauses time and starts watching for a key before
        // anything else updates this frame.
        WinOrLoseGameLoadScene();           //加载

        // Must come before PrioritySetColor, which reads the per-floor counts computed here.
        CountInLiftWishFloor();             //计数电梯内各层的期望度
        PrioritySetColor();                 //设置电梯内期望度颜色优先级

        // From the first delivery PrizeTimeLeft counts down one second: three or more deliveries
        // counted within it pay the prize; when it runs out first, the counter is cleared.
        if (IsStartToSentNPC)
        {
            // The window stays open until PrizeTimeLeft drops below zero. The frame that pushes it
            // negative still checks tempCount, and the next frame takes the reset branch.
            if (PrizeTimeLeft >= 0)
            {
                PrizeTimeLeft -= Time.deltaTime;
                if (tempCount >= 3)
                {
                    // Example: three passengers leaving within a second add PrizeScore (500) on
                    // top of their own patience points.
                    Score += PrizeScore;                                        //首次进，第二，第三，，计数为3时+PrizeScore
                    StartCoroutine(ShowAddScore(PrizeScore));
                    // Closing the window here means the next delivery opens a new one-second
                    // window, with the count starting from zero.
                    IsStartToSentNPC = false;
                    tempCount = 0;                                              //清零状态
                    PrizeTimeLeft = 1.0f;
                }
            }
            else
            {
                // Fewer than three deliveries landed in the window, so the count is dropped with
                // no bonus and the next delivery restarts the timing.
                tempCount = 0;                                                  //清零状态
                IsStartToSentNPC = false;
                PrizeTimeLeft = 1.0f;
            }
        }

        // PlayerPrefs is written in every frame where the score climbs past the record. The record
        // therefore survives the reload at round end and lasts until LoadingAndResetSave deletes
        // it.
        if (Score > BestScoreRecord)
        {
            BestScoreRecord = Score;                                            //保存最大记录
            PlayerPrefs.SetInt("BestScoreRecord", Score);                       //保存代码
        }

        // Flooring drops the fraction: 59.9 remaining shows as 0:59.
        IntRoundTime = Mathf.FloorToInt(RoundTime);
        CostTime_UI.GetComponent<Text>().text = TimeCost.ToString();
        ReduceScore_UI.GetComponent<Text>().text = "-" + ReduceScore.ToString();
        GoalScore_UI.GetComponent<Text>().text = "Target:" + GoalScore.ToString();
        BestScoreRecord_UI.GetComponent<Text>().text = BestScoreRecord.ToString();           //保存在start界面
        BestScoreRecord2_UI.GetComponent<Text>().text = BestScoreRecord.ToString();          //保存在结束界面
                                                                                             //失败判定
        StartCoroutine(LoseGameJudge());
        //时间计数
        if (RoundTime > 0)
        {
            // The timer only decreases while it is positive, so it stops at the first value at or
            // below zero and the lose condition stays true.
            RoundTime -= Time.deltaTime;
        }
        //胜利判定
        StartCoroutine(WinGameJudge());

        // Consumes the flag set by NpcAI. One transport is counted in each frame the flag is seen
        // set.
        if (UninstallNpc)
        {
            TransportCounts++;
            UninstallNpc = false;
            print("Score     " + Score);
        }

        //UI计数显示
        TransportCounts_UI.GetComponent<Text>().text = TransportCounts.ToString();
        score_UI.GetComponent<Text>().text = Score.ToString();
        timeCountsShow();

        // Capacity is displayed as InliftLimitedCounts + 1, so with the default 5 the label reads,
        // for example, 3/6.
        InLiftCount_UI.GetComponent<Text>().text = InLiftCount.ToString() + "/" + (InliftLimitedCounts + 1);
        // The label turns red once the count reaches the displayed capacity, 6 with the default,
        // and goes back to white below it.
        if (InLiftCount >= (InliftLimitedCounts + 1))                                                                   //超出极限警示 
        {
            InLiftCount_UI.GetComponent<Text>().color = new Color(1f, 0f, 0f, 1f);
        }
        else
        {
            InLiftCount_UI.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
        }
    }
    //时间显示计数
    public void timeCountsShow()
    {
        // Splits whole seconds into minutes and seconds without zero padding: 125 gives 2:5. The %
        // 60 on minutes wraps any time of an hour or more.
        int timerMinutes = (IntRoundTime / 60) % 60;
        int timerSeconds = IntRoundTime % 60;

        RoundTimeCount_UI.GetComponent<Text>().text = timerMinutes.ToString() + ":" + timerSeconds.ToString();      //分，秒
    }
    //胜利判定
    IEnumerator WinGameJudge()
    {
        if (Score >= GoalScore && !WinGame)
        {
            if (oneTime)
            {
                // Elapsed whole seconds: starting at 1440 and winning with RoundTime 1000.6 gives
                // floor(439.4) = 439.
                TimeCost = Mathf.FloorToInt(startRoundTime - RoundTime);                    //共计消耗总秒数
                oneTime = false;
            }

            // Hides the touch controls, so play input stops while the win screen is shown.
            EasyTouch_UI_part.SetActive(false);

            win_UI.SetActive(true);
            CostTime_UI.SetActive(true);
            // The delay lets the win screen appear first. Setting WinGame afterwards makes the
            // next frame pause time and wait for a key.
            yield return new WaitForSeconds(1f);
            WinGame = true;
        }
    }
    //增加分数计算
    IEnumerator ShowAddScore(int num)
    {
        AddScore_UI.GetComponent<Text>().text = "+" + num;
        AddScore_UI.SetActive(true);
        yield return new WaitForSeconds(1f);
        AddScore_UI.SetActive(false);
    }
    //失败判定
    IEnumerator LoseGameJudge()
    {
        // The round is lost when the score is at or below zero or the timer runs out, whichever
        // comes first. Like the win check, this coroutine is started every frame.
        if ((Score <= 0 || RoundTime <= 0) && !LoseGame)
        {
            if (oneTime)
            {
                TimeCost = Mathf.FloorToInt(startRoundTime - RoundTime);                    //共计消耗总秒数
                oneTime = false;
                EasyTouch_UI_part.SetActive(false);
            }

            EasyTouch_UI_part.SetActive(false);

            gameover_UI.SetActive(true);
            CostTime_UI.SetActive(true);
            yield return new WaitForSeconds(1f);
            LoseGame = true;
        }
    }



    /// <summary>
    /// Rebuilds the seven tallies from zero every frame. Wishes are drawn from 1 to 7, so each
    /// passenger adds to exactly one tally.
    /// </summary>
    public void CountInLiftWishFloor()
    {
        Floor1_Counts = 0;
        Floor2_Counts = 0;
        Floor3_Counts = 0;
        Floor4_Counts = 0;
        Floor5_Counts = 0;
        Floor6_Counts = 0;
        Floor7_Counts = 0;

        for (int i = 0; i < InLiftNpcs.Count; i++)                                      //统计NpcWishFloorNum数量
        {
            if (InLiftNpcs[i].GetComponent<NpcAI>().NpcWishFloorNum == 1)
            {
                Floor1_Counts++;
            }
            if (InLiftNpcs[i].GetComponent<NpcAI>().NpcWishFloorNum == 2)
            {
                Floor2_Counts++;
            }
            if (InLiftNpcs[i].GetComponent<NpcAI>().NpcWishFloorNum == 3)
            {
                Floor3_Counts++;
            }
            if (InLiftNpcs[i].GetComponent<NpcAI>().NpcWishFloorNum == 4)
            {
                Floor4_Counts++;
            }
            if (InLiftNpcs[i].GetComponent<NpcAI>().NpcWishFloorNum == 5)
            {
                Floor5_Counts++;
            }
            if (InLiftNpcs[i].GetComponent<NpcAI>().NpcWishFloorNum == 6)
            {
                Floor6_Counts++;
            }
            if (InLiftNpcs[i].GetComponent<NpcAI>().NpcWishFloorNum == 7)
            {
                Floor7_Counts++;
            }
        }
    }
    //设置色块颜色
    public void PrioritySetColor()
    {
        // Gives each floor's tip one of four colours, chosen by how many passengers aboard want
        // that floor. The tests don't overlap, so exactly one colour applies, and three or more
        // share the darkest.
        if (Floor1_Counts == 0)//灰
        {
            PriorityColorTips[0].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        if (Floor1_Counts == 1)//浅
        {
            // Written as one minus each channel, which gives about (0.91, 0.48, 0.53).
            PriorityColorTips[0].GetComponent<Image>().color = new Color(1f - 0.09f, 1f - 0.52f, 1f - .47f, 1f);
        }
        if (Floor1_Counts == 2)//中
        {
            PriorityColorTips[0].GetComponent<Image>().color = new Color(0.84f, 0.098f, 0.11f, 1f);
        }
        if (Floor1_Counts >= 3)//重
        {
            PriorityColorTips[0].GetComponent<Image>().color = new Color(0.463f, 0.098f, 0.11f, 1f);
        }



        if (Floor2_Counts == 0)//灰
        {
            PriorityColorTips[1].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        if (Floor2_Counts == 1)//浅
        {
            PriorityColorTips[1].GetComponent<Image>().color = new Color(1f - 0.09f, 1f - 0.52f, 1f - .47f, 1f);
        }
        if (Floor2_Counts == 2)//中
        {
            PriorityColorTips[1].GetComponent<Image>().color = new Color(0.84f, 0.098f, 0.11f, 1f);
        }
        if (Floor2_Counts >= 3)//重
        {
            PriorityColorTips[1].GetComponent<Image>().color = new Color(0.463f, 0.098f, 0.11f, 1f);
        }


        if (Floor3_Counts == 0)//灰
        {
            PriorityColorTips[2].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        if (Floor3_Counts == 1)//浅
        {
            PriorityColorTips[2].GetComponent<Image>().color = new Color(1f - 0.09f, 1f - 0.52f, 1f - .47f, 1f);
        }
        if (Floor3_Counts == 2)//中
        {
            PriorityColorTips[2].GetComponent<Image>().color = new Color(0.84f, 0.098f, 0.11f, 1f);
        }
        if (Floor3_Counts >= 3)//重
        {
            PriorityColorTips[2].GetComponent<Image>().color = new Color(0.463f, 0.098f, 0.11f, 1f);
        }


        if (Floor4_Counts == 0)//灰
        {
            PriorityColorTips[3].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        if (Floor4_Counts == 1)//浅
        {
            PriorityColorTips[3].GetComponent<Image>().color = new Color(1f - 0.09f, 1f - 0.52f, 1 - .47f, 1f);
        }
        if (Floor4_Counts == 2)//中
        {
            PriorityColorTips[3].GetComponent<Image>().color = new Color(0.84f, 0.098f, 0.11f, 1f);
        }
        if (Floor4_Counts >= 3)//重
        {
            PriorityColorTips[3].GetComponent<Image>().color = new Color(0.463f, 0.098f, 0.11f, 1f);
        }


        if (Floor5_Counts == 0)//灰
        {
            PriorityColorTips[4].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        if (Floor5_Counts == 1)//浅
        {
            PriorityColorTips[4].GetComponent<Image>().color = new Color(1f - 0.09f, 1f - 0.52f, 1f - .47f, 1f);
        }
        if (Floor5_Counts == 2)//中
        {
            PriorityColorTips[4].GetComponent<Image>().color = new Color(0.84f, 0.098f, 0.11f, 1f);
        }
        if (Floor5_Counts >= 3)//重
        {
            PriorityColorTips[4].GetComponent<Image>().color = new Color(0.463f, 0.098f, 0.11f, 1f);
        }


        if (Floor6_Counts == 0)//灰
        {
            PriorityColorTips[5].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        if (Floor6_Counts == 1)//浅
        {
            PriorityColorTips[5].GetComponent<Image>().color = new Color(1f - 0.09f, 1f - 0.52f, 1f - .47f, 1f);
        }
        if (Floor6_Counts == 2)//中
        {
            PriorityColorTips[5].GetComponent<Image>().color = new Color(0.84f, 0.098f, 0.11f, 1f);
        }
        if (Floor6_Counts >= 3)//重
        {
            PriorityColorTips[5].GetComponent<Image>().color = new Color(0.463f, 0.098f, 0.11f, 1f);
        }


        if (Floor7_Counts == 0)//灰
        {
            PriorityColorTips[6].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        if (Floor7_Counts == 1)//浅
        {
            PriorityColorTips[6].GetComponent<Image>().color = new Color(1f - 0.09f, 1f - 0.52f, 1f - .47f, 1f);
        }
        if (Floor7_Counts == 2)//中
        {
            PriorityColorTips[6].GetComponent<Image>().color = new Color(0.84f, 0.098f, 0.11f, 1f);
        }
        if (Floor7_Counts >= 3)//重
        {
            PriorityColorTips[6].GetComponent<Image>().color = new Color(0.463f, 0.098f, 0.11f, 1f);
        }
    }
    //赢或失败游戏结束后加载场景
    void WinOrLoseGameLoadScene()
    {
        // A set flag forces time scale to zero on every frame. This also freezes RoundTime and any
        // scaled WaitForSeconds, and any key press then loads the next scene.
        if (WinGame)                                                                    //胜利游戏并且点击屏幕后重开
        {
            Time.timeScale = 0f;                                                        //游戏暂停

            if (Input.anyKeyDown)
            {
                // A win loads build index 0 and a loss loads build index 1, the same index
                // LoadingAndResetSave loads.
                SceneManager.LoadScene(0);
            }
        }


        if (LoseGame)                                                                   //失败游戏并且点击屏幕后重开
        {
            Time.timeScale = 0f;                                                        //游戏暂停

            if (Input.anyKeyDown)
            {
                SceneManager.LoadScene(1);
            }
        }

    }
}
