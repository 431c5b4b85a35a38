using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a random NPC prefab at a random door after each interval, while CouldBornNpc is set.
/// </summary>
public class NpcBorn_manager : MonoBehaviour
{
    public GameObject[] NpcBorn_doors;                      //npc门数组
    public int num;                                         //中间计数变量
    private float BornInterval;                             //与时间设置值比较计数变量
    public float timeValBornNpc;                            //生成npc等待时间
    public GameObject[] Npcs;                               //npc对象数组
    public AudioSource SoundClip_OpenDoor;                  //开门音效
    public AudioSource SoundClip_CloseDoor;                 //关门音效

    public bool CouldBornNpc;                               //可以生成npc

    public static NpcBorn_manager instance;

    private void Awake()
    {
        instance = this;
        // Starting the counter at the threshold makes the first spawn happen on the first enabled
        // step.
        BornInterval = timeValBornNpc;
    }

    void FixedUpdate()
    {
        if (CouldBornNpc)
        {
            RandomOpenDoor();                               //计时与时差比较，随机开关方法
        }
    }


    #region version2.0：强制取消等待性时间

    //npc门开关的协程
    IEnumerator BornDoorOpenAndClose()
    {
        Animator door = NpcBorn_doors[num].GetComponent<Animator>();                //获取相关门开关门animator脚本
        PlaySound(SoundClip_OpenDoor);//声音相关
        door.SetTrigger("open_door");                                               //开门
        yield return new WaitForSeconds(1.5f);                                      //突出效果
        // The prefab is chosen after the door-open delay; the spawn appears below the door opened
        // above, as num may change during the wait, and is parented under this manager.
        GameObject NpcPrefab = Npcs[Random.Range(0, Npcs.Length)];                  //随机选择一个npc预制件
        Vector3 NpcBornPosition = door.transform.position - new Vector3(0, 0.1f, 0);          //生成位置略低于门

        Instantiate(NpcPrefab, NpcBornPosition, Quaternion.identity, this.transform);

        PlaySound(SoundClip_CloseDoor);
        door.SetTrigger("close_door");                                              //关门
    }
    //随机打开门
    public void RandomOpenDoor()
    {
        // BornInterval holds the interval set at startup; timeValBornNpc is reused as the running
        // timer.
        if (timeValBornNpc >= BornInterval)
        {
            // The integer upper bound is exclusive, so this gives 0 to 17; NpcBorn_doors needs at
            // least 18 entries.
            num = Random.Range(0, 18);                                                 //18个门中随机选一个
            StartCoroutine(BornDoorOpenAndClose());                                    //综合协程合集
            timeValBornNpc = 0f;                                                       //计时清零
        }
        else
        { timeValBornNpc += Time.fixedDeltaTime; }
    }
    #endregion 

    public void PlaySound(AudioSource TempSound)
    {
        // A sound already playing is not restarted, so overlapping door events do not cut it off.
        if (!TempSound.isPlaying)
        {
            TempSound.Play();
        }
    }
}
