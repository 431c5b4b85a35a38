/*
 * Tracks the objects inside this trigger and, every frame, counts how many have
 * testCount.IsPollute set and how many do not, then prints both numbers. Other code reaches the
 * component through a static instance that is assigned in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class Count_manager : MonoBehaviour
{
    public List<GameObject> InCounts;

    public int IsPolluteCounts  = 0;
    public int NotPolluteCounts = 0;

    private static Count_manager Instance;
    public static Count_manager instance
    {
        get { return Instance; }
        set { Instance = value; }
    }


    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        CheckIsPolluteOrNot();
    }

    // Update is called once per frame
    void Update()
    {
        CheckIsPolluteOrNot();
    }

    void OnTriggerEnter(Collider other)
    {
        InCounts.Add(other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        InCounts.Remove(other.gameObject);
    }

    public void CheckIsPolluteOrNot()
    {
      // Both counts are reset before each pass so they describe only what is in the trigger now,
      // rather than adding up across frames.
      IsPolluteCounts  = 0;
      NotPolluteCounts = 0;
        for (int i = 0; i < InCounts.Count; i++)
            {
                if(InCounts[i].GetComponent<testCount>().IsPollute == true)
                {
                        IsPolluteCounts++;
                }else if(InCounts[i].GetComponent<testCount>().IsPollute == false)
                {
                        NotPolluteCounts++;
                }
            }
        print(IsPolluteCounts + "           " + NotPolluteCounts);
    }
}
