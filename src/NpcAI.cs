/*
 * Drives one passenger from spawn to exit. A floor trigger picks its waiting spot and its wish
 * floor, and patience drains while it waits. A lift contact that passes the capacity check boards
 * it. It is delivered when the lift opens at its wish floor, or teleported there, or it walks off
 * angry when patience runs out. Most state lives in one-shot bool flags, because FixedUpdate
 * re-enters the same paths every physics step. It reports to GameManager through the static
 * counters, InLiftNpcs and the prize window fields, and reads flags from lift_controller.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NpcAI : MonoBehaviour
{
    public float NpcMoveSpeed = 1f;                     //Npc移动速度
    public Transform tempPosition;                      //暂时的目标点
    /// <summary>
    /// True until the passenger boards. While it is true FixedUpdate calls NpcMove, and BeliftTaken
    /// uses it once to place the sprite inside the car.
    /// </summary>
    private bool Canmove = true;                        //前往电梯外可移动
    private bool UsedOneTime = false;                   //只能使用一次

    /// <summary>
    /// Each of these guards lets its block run only once per passenger: joining the lift list, the
    /// patience penalty, the boarding count, the delivery count, the patience reward and the
    /// teleport effect.
    /// </summary>
    private bool CanJoinLift = true;                    //单次加分执行
    private bool CanPenalize = true;                    //单次加分执行
    private bool CanCountBoarding = true;               //单次加分执行
    private bool CanCountDelivery = true;               //单次加分执行
    private bool CanReward = true;                      //单次加分执行
    private bool CanShowTeleportFx = true;              //单次传送门执行
    /// <summary>
    /// Stays true until the lift allows teleport while this passenger is aboard. After that, the
    /// teleport coroutine is started on every physics step.
    /// </summary>
    private bool WaitingForSkill = true;                //单次传送门执行
    public float Patinece_Hp;                           //npc耐心值，平时HP
    public float ReduceSpeed = 5f;                      //减HP速度
    public float totalPatineceHp = 100f;                //耐心总值
    public GameObject PatineceHp_slider;                //显示耐心值
    public GameObject PatienceRound_UI;                 //圆环ui耐心
    public GameObject childPic;                         //小精灵动画对象

    /// <summary>
    /// Overwritten on each trigger contact, and FixedUpdate boards the passenger while it is true.
    /// It is set true only by a lift contact that passes the boarding check. The else-if chain
    /// follows only the floor_Trigger_007 test, so the other floor triggers also reach the branch
    /// that clears it.
    /// </summary>
    public bool NpcHasBeTaken = true;                   //npc已被电梯接走
    public bool CouldMove = true;                       //能否移动至另外点
    public bool IsSecondReach;                          //第二次是否抵达
    public bool HasFirstReach;                          //是否抵达过
    public bool NpcIswaiting;                           //等待
    /// <summary>
    /// Both arrays are indexed by num from the floor trigger (0 to 5). A holds the waiting spots
    /// and B the exits used after patience runs out.
    /// </summary>
    public Transform[] goal_positionA;                  //目标点A
    public Transform[] goal_positionB;                  //目标点B
    /// <summary>
    /// Floor trigger index: floor_Trigger_00k sets k - 2, so floor_Trigger_004 gives 2.
    /// RandomWishNum treats num + 2 as the passenger's current floor.
    /// </summary>
    public int num;                                     //中间变量
    /// <summary>
    /// Drawn from 1 to 7. GameManager's floor tallies and Teleport_position use it minus one, and
    /// delivery compares it with the lift's reached floor.
    /// </summary>
    public int NpcWishFloorNum;                         //npc期望的楼层
    /// <summary>
    /// Patience rounded to an int at delivery. The same number is added to Score and shown as the
    /// plus points.
    /// </summary>
    public int IntPatineceHp;                           //Hp转化为INT型

    public GameObject UI_WishNum;                       //期望数字显示UI
    public GameObject Npc_Angery_UI;                    //开始移动后愤怒脸UI显示
    public GameObject Npc_SatisFaction_UI;              //送达后满意脸UI显示
    public GameObject Teleport_FX;                      //传送特效
    public AudioSource sound_satisfy;                   //满意音效
    public AudioSource sound_angery;                    //愤怒音效
    public AudioSource LiftCount_Add_Sound;             //电梯内计数增加音效

    public bool IsSecondMoving = false;                 //正在第二次运动
    public bool IsInlift = false;                       //是否在电梯内
    public bool IsRealFirstReach = false;               //是否真正抵达A点
    public bool CouldBeTaken = false;                   //是否已经可以被电梯召唤




    /// <summary>
    /// Set after the delay that follows the space press. From then on, each run of the teleport
    /// coroutine moves the passenger to its floor and starts the exit.
    /// </summary>
    public bool IsUseTeleportSkill = false;             //是否可以使用技能：传送门
    public bool sixtime = true;                         //多次调用计数器
    public bool isWaiting = true;                       //是否在等传送







    /// <summary>
    /// Set true once the lift opens at the wish floor with the passenger aboard, and never cleared.
    /// The exit coroutine is therefore started on every physics step until the object is destroyed.
    /// </summary>
    private bool BeUninstall = false;                   //start协程中带走npc并消除

    void Awake()
    {
        // A spawn restarts the delivery streak count, which needs GameManager.instance to be set
        // already.
        GameManager.instance.tempCount = 0;                                                                                 //加载npc，计数清零

        // With int bounds Random.Range leaves out the upper bound, so the result is 1 to 7. A
        // floor trigger later replaces it through RandomWishNum.
        NpcWishFloorNum = UnityEngine.Random.Range(1, 8);                                                                   //1-7数字范围，随机期望楼层值
        this.GetComponent<BoxCollider2D>().enabled = true;
        this.GetComponent<BoxCollider2D>().size = new Vector2(UnityEngine.Random.Range(0.4f, 0.85f), 1.7f);                 //随机设置碰撞器大小

        // Moves the assigned target Transform to the origin until a floor trigger points
        // tempPosition at a goal_positionA entry.
        tempPosition.position = Vector3.zero;                                                                               //任务点位置清零
        PatineceHp_slider.SetActive(false);                                                                                 //耐心条初始关闭
        Patinece_Hp = totalPatineceHp;                                                                                      //耐心值回归全值
        childPic.transform.localPosition = new Vector3(0f, 0f, UnityEngine.Random.Range(-0.25f, 0.25f));                   //pic的z位移，消除z-fighting        
    }
    /// <summary>
    /// Draws again until the wish differs from num + 2, the floor whose trigger was touched. After
    /// floor_Trigger_004 (num 2), a draw of 4 is rejected, so a passenger never wants the floor it
    /// stands on.
    /// </summary>
    public void RandomWishNum()
    {
        NpcWishFloorNum = UnityEngine.Random.Range(1, 8);
        while (NpcWishFloorNum == (num + 2))
        {
            NpcWishFloorNum = UnityEngine.Random.Range(1, 8);
        }
        UI_WishNum.GetComponent<Text>().text = NpcWishFloorNum.ToString();
    }
    //获取指定点
    private void OnTriggerEnter2D(Collider2D collision)
    {
        #region 获取需要移动的目标点               
        // Each floor trigger sets num to its index, aims the walk at goal_positionA[num] and draws
        // a wish that leaves out that floor.
        if (collision.name == "floor_Trigger_002")
        {
            num = 0;
            print("touch002");
            tempPosition = goal_positionA[num];

            RandomWishNum();                                                                        //想去的楼层

        }
        if (collision.name == "floor_Trigger_003")
        {
            num = 1;
            print("touch003");
            tempPosition = goal_positionA[num];

            RandomWishNum();                                                                        //想去的楼层
        }
        if (collision.name == "floor_Trigger_004")
        {
            num = 2;
            print("touch004");
            tempPosition = goal_positionA[num];

            RandomWishNum();                                                                        //想去的楼层
        }
        if (collision.name == "floor_Trigger_005")
        {
            num = 3;
            print("touch005");
            tempPosition = goal_positionA[num];

            RandomWishNum();                                                                        //想去的楼层
        }
        if (collision.name == "floor_Trigger_006")
        {
            num = 4;
            print("touch006");
            tempPosition = goal_positionA[num];

            RandomWishNum();                                                                        //想去的楼层
        }
        if (collision.name == "floor_Trigger_007")
        {
            num = 5;
            print("touch007");
            tempPosition = goal_positionA[num];

            RandomWishNum();                                                                        //想去的楼层

        }
        #endregion
        //如果电梯的坐标与目标坐标相同，且门已经打开，可以被带走
        else if (collision.tag == "lift" && GameManager.InLiftCount <= GameManager.InliftLimitedCount && CouldBeTaken && lift_controller.Instance.LiftDoorHasOpen)
        {
            // Reached only when every lift check passes: InLiftCount at most InliftLimitedCount,
            // the passenger already waiting at its spot, and the lift door open.
            NpcHasBeTaken = true;                                                                   //如果npc已经被电梯接走，不能二次计数
                                                                                                    //进出电梯位于moveandbetaken函数中

        }
        else
        {
            NpcHasBeTaken = false;                                                                  //需要及时更新状态
        }
    }
    /// <summary>
    /// Each physics step runs in this order: teleport arming and attempt, delivery latch and exit,
    /// walking while not aboard, then boarding.
    /// </summary>
    private void FixedUpdate()
    {

        

        //0.电梯可使用传送门且npc在电梯内时开启传送
        if (lift_controller.Instance.CouldUseTeleport && IsInlift)
        {
            // Once cleared it stays cleared, so the teleport coroutine keeps being started on
            // every step while the passenger is aboard.
            WaitingForSkill = false;
        }
        //1.传送门技能
        Start_Teleport_UniqueSkill();
        //2.电梯到达目标点的时候将npc送走，
        if ((NpcWishFloorNum == lift_controller.Instance.LiftReachNum) && NpcHasBeTaken && lift_controller.Instance.LiftDoorHasOpen)
        {
            // Delivery needs all three at once: the lift's reached floor equals the wish, the
            // passenger is aboard, and the door is open.
            BeUninstall = true;
        }
        if (BeUninstall)
        {
            // Reparents out of the car while keeping world position, so the passenger stops riding
            // with the lift. This repeats every step while BeUninstall is true.
            this.transform.SetParent(GameObject.Find("NPC_born_manager").transform, true);
            StartCoroutine(LeftLiftAndDestroy());                                   //电梯离开到达点后开启协程清除
        }

        if (Canmove)//无电梯召唤时
        {
            NpcMove();
        }
        //3.加载后真正抵达到点后，运动取消，被电梯召唤设置为父对象，重设玩家期望
        BeliftTaken();
    }
    //被电梯召唤方法
    public void BeliftTaken()
    {
        // Once NpcHasBeTaken is true this runs every step, and the one-shot flags keep the sound,
        // list add, reparenting and count to one time each. Disabling the collider stops trigger
        // events, so NpcHasBeTaken stays true from then on.
        if (NpcHasBeTaken)
        {
            if (CanJoinLift)
            {
                LiftCount_Add_Sound.Play();

                GameManager.instance.InLiftNpcs.Add(this.gameObject);         //添加到电梯内计数的目标npc列表
                PatineceHp_slider.SetActive(true);                                      //耐心条打开
                // Reparented under the car with world position kept, so the passenger rides along
                // with it.
                this.transform.SetParent(GameObject.Find("carriage _Scipts").transform, true);            //设置为电梯子对象
                IsInlift = true;
                CanJoinLift = false;
            }
            if (CanCountBoarding)
            {
                GameManager.InLiftCount += 1;                                              //每进一次电梯，人数+1
                CanCountBoarding = false;
                // Set after reparenting, so zero here means the car's origin. The spread inside
                // the car comes from childPic's random offset below.
                this.transform.localPosition = Vector3.zero;                        //被电梯带走并设置为父对象后，x,y置于（0,0）点
            }








            //x轴的偏移控制
            if (Canmove)
            {
                // Random x within ±0.7 and y of −0.4 inside the car. This runs once, because
                // Canmove is cleared right after.
                childPic.transform.localPosition = new Vector3(UnityEngine.Random.Range(-(0.7f), 0.7f), -0.4f, UnityEngine.Random.Range(-0.25f, 0.25f));
                UI_WishNum.SetActive(false);                                        //期望数字显示取消
            }
            Canmove = false;
            GetComponent<BoxCollider2D>().enabled = false;                          //关闭碰撞器

        }
    }


    public void NpcMove()
    {

        // NpcMoveSpeed is the largest step per physics tick, not per second. With 1, the passenger
        // moves up to one unit every step.
        if ((Vector2)transform.position != (Vector2)tempPosition.position && CouldMove)//没有抵达且可以移动时
        {
            GetComponent<Rigidbody2D>().MovePosition(Vector2.MoveTowards(transform.position, tempPosition.position, NpcMoveSpeed));
            GetComponent<Animator>().SetTrigger("npc_move");
        }
        // MoveTowards returns the target itself once it is within NpcMoveSpeed, so exact equality
        // is reached. From then on this branch runs every step and starts a patience coroutine
        // each time.
        if ((Vector2)transform.position == (Vector2)tempPosition.position)//抵达后
        {
            IsRealFirstReach = true;
            GetComponent<Animator>().SetTrigger("npc_idle");//ui显示状态
            RandomXposition();                                                      //取消前往A点运动，独立耐心计时函数
            StartCoroutine(PatineceHpReduce());

            if (IsSecondReach)                                                      //第二次抵达
            {
                // Reaching goal_positionB after patience has run out removes the passenger.
                Destroy(this.gameObject);                                           //完成后清除
                return;
            }
        }
        else if ((IsRealFirstReach) && (!CouldMove))//抵达后且不应该继续移动
        {
            // A passenger that has reached its spot and stopped, but isn't exactly on the target,
            // still shows and drains patience.
            PatineceHp_slider.SetActive(true);
            RandomXposition();
            StartCoroutine(PatineceHpReduce());
        }
    }
    //npc耐心减少    
    IEnumerator PatineceHpReduce()
    {
        // Each started coroutine takes one fixed-step decrement straight away. Started once per
        // waiting step, this drains ReduceSpeed per second, so 100 at speed 5 lasts 20 seconds.
        // Boarding stops the NpcMove calls, so patience freezes at its boarding value, which
        // delivery later adds to Score.
        Patinece_Hp -= Time.fixedDeltaTime * ReduceSpeed;                                                       //时间*速度
        PatineceHp_slider.GetComponent<Slider>().value = Patinece_Hp / totalPatineceHp;
        PatienceRound_UI.GetComponent<Image>().fillAmount = Patinece_Hp / totalPatineceHp;     //圆环耐心显示


        // 耐心耗尽时
        if (Patinece_Hp <= 0)
        {
            // CanPenalize keeps the score loss to one time, even though this block runs every step
            // after patience is gone.
            if (CanPenalize)
            {
                sound_angery.Play();
                StartCoroutine(showReduceScore());                                     //分数显示显示
                GameManager.Score -= GameManager.ReduceScore;                          //扣除分数
                CanPenalize = false;
            }



            CouldMove = true;                                                       //移动判定真
            CouldBeTaken = false;

            IsSecondMoving = true;
            Npc_Angery_UI.SetActive(true);//愤怒ui

            // Retargets the walk to this floor's exit, and CouldMove being true lets NpcMove walk
            // there.
            tempPosition = goal_positionB[num];//第二个目标点进入列表

            NpcIswaiting = false;

            childPic.transform.localScale = new Vector3(-1, 1f, 1f);   //方向转变
            childPic.transform.localPosition = Vector3.zero;//第一次movement那里设置了x，y坐标，到达后，为保证精灵x,y置于（0,0）以下同理
            PatineceHp_slider.SetActive(false);                                     //耐心条关闭
            yield return new WaitForSeconds(1f);
            // Set a second later. The next exact arrival at goal_positionB then destroys the
            // passenger.
            IsSecondReach = true;                                                   //第二次抵达了
        }
    }
    /// <summary>
    /// Marks the first arrival at the waiting spot. It opens boarding through CouldBeTaken and
    /// stops walking after a 0.25 s delay, and its flags make it run once.
    /// </summary>
    public void RandomXposition()
    {
        //抵达运动取消
        if (transform.position == goal_positionA[num].position && !HasFirstReach && !NpcIswaiting)
        {
            PatineceHp_slider.SetActive(true);
            HasFirstReach = true;
            CouldBeTaken = true;
            NpcIswaiting = true;
            StartCoroutine(laterfalse());

        }
    }
    //延时问题，当移动到goal_positiona点时直接取消移动的话会出现在电梯内位置偏移问题，那停一下再取消运动吧
    IEnumerator laterfalse()
    {
        yield return new WaitForSeconds(0.25f);
        CouldMove = false;
    }

    //被电梯接走
    IEnumerator LeftLiftAndDestroy()
    {
        // Started every step while BeUninstall is set. The one-shot flags make the count, streak
        // and reward happen once, while the visual steps below repeat on every call.
        if (CanCountDelivery)
        {
            GameManager.InLiftCount -= 1;                                          //npc成功被送达后人数计算修正
            GameManager.instance.IsStartToSentNPC = true;                          //加分数计算总人数
            GameManager.instance.tempCount += 1;
            CanCountDelivery = false;
            sound_satisfy.Play();
        }

        //为了突出满意脸，让npc移动
        childPic.transform.position -= new Vector3(0.05f, 0, 0);                    //自然行走感
        childPic.transform.localScale = new Vector3(-1, 1f, 1f);                    //方向调整向右
        PatineceHp_slider.SetActive(false);                                         //进距离以后，关掉耐心条
        GameManager.instance.InLiftNpcs.Remove(this.gameObject);               //从电梯内的npc列表中移除
        GetComponent<Animator>().SetTrigger("npc_move");                            //跑路的状态
        Npc_SatisFaction_UI.SetActive(true);                                        //满意脸显示
        if (CanReward)
        {
            // Remaining patience, rounded, becomes the reward: 63.4 adds 63 points.
            IntPatineceHp = (int)Mathf.Round(Patinece_Hp);                          //耐心值得显示
            GameManager.Score += IntPatineceHp;                                        //本局npc分数计算
            StartCoroutine(showAddScore());                                         //分数出现显示

            CanReward = false;
        }


        // Each call lowers alpha by 0.01, so with one call per step the sprite fades out over
        // about a hundred steps.
        AlphaReduce();                                                                  //透明度减少，逃跑感增强


        // Every pending coroutine waits its own random delay. The first to finish sets
        // UninstallNpc and destroys the passenger.
        yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 2.5f));       //随机等待后消失

        GameManager.UninstallNpc = true;                                               //npc被成功送达

        Destroy(this.gameObject);

    }
    //透明度递减
    public void AlphaReduce()
    {
        childPic.GetComponent<SpriteRenderer>().color = new Color(childPic.GetComponent<SpriteRenderer>().color.r,
                                                               childPic.GetComponent<SpriteRenderer>().color.g,
                                                               childPic.GetComponent<SpriteRenderer>().color.b,
                                                               childPic.GetComponent<SpriteRenderer>().color.a - 0.01f);         //子对象淡化消失
    }
    //减分数显示协程
    IEnumerator showReduceScore()
    {
        GameManager.instance.ReduceScore_UI.SetActive(true);                            //减分数UI
        yield return new WaitForSeconds(1f);
        GameManager.instance.ReduceScore_UI.SetActive(false);                           //减分数UI
    }
    //加分数剩余耐心协程
    IEnumerator showAddScore()
    {
        GameManager.instance.AddScore_UI.GetComponent<Text>().text = "+" + IntPatineceHp;
        GameManager.instance.AddScore_UI.SetActive(true);                               //加分数UI
        yield return new WaitForSeconds(1f);
        GameManager.instance.AddScore_UI.SetActive(false);                              //加分数UI
    }
    //传送门技能：瞬间转移（附带有等待时间）
    IEnumerator Teleport_UniqueSkill()
    {
        // Either a space press seen in this step or the lift's UseSpaceKey flag hides the
        // passenger and then, 1.25 seconds later, sets IsUseTeleportSkill.
        if (Input.GetKeyDown(KeyCode.Space) || lift_controller.Instance.UseSpaceKey)
        {
            yield return new WaitForSeconds(0.25f);//突出特效
            childPic.SetActive(false);
            yield return new WaitForSeconds(1f);                                      //npc消失
            IsUseTeleportSkill = true;
        }
        if (IsUseTeleportSkill)
        {
            this.transform.SetParent(GameManager.instance.TeleportNpcParent);                    //设置为集合父对象
            if (CanShowTeleportFx)
            {
                Instantiate(Teleport_FX, childPic.transform.position, Quaternion.identity, this.transform);
                CanShowTeleportFx = false;                                                         //计数器清零
            }
            // Wish floor 1 maps to Teleport_position[0]. The position is set on every run, which
            // holds the passenger at the portal until it is destroyed.
            this.transform.position = GameManager.instance.Teleport_position[NpcWishFloorNum - 1].position;//根据期望点去往不同地点
            yield return new WaitForSeconds(1f);
            childPic.SetActive(true);                                                              //同样突出传送功能性出现npc
            yield return new WaitForSeconds(0.25f);
            // Starts the normal exit, which counts, rewards and destroys the passenger just as a
            // lift delivery would.
            StartCoroutine(LeftLiftAndDestroy());                                                  //被转移走后消除
        }
    }
    //在电梯内且可以传送时开启传送协程
    public void Start_Teleport_UniqueSkill()
    {
        // Needs both the arming done in FixedUpdate and the passenger being aboard.
        if (!WaitingForSkill && IsInlift)
        {
            StartCoroutine(Teleport_UniqueSkill());
        }
    }

}
