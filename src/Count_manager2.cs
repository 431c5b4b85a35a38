/*
 * Tracks the objects inside this trigger and, every frame from Start on, sorts them into seven
 * counters by the floor number in their testCount.WishFloorNum, then prints the tallies. The
 * trigger callbacks keep InCounts current, and the static instance set in Awake lets other code
 * reach the component.
 */
using System.Collections.Generic;
using UnityEngine;

public class Count_manager2 : MonoBehaviour
{
    public List<GameObject> InCounts;


    private static Count_manager2 Instance;
    public static Count_manager2 instance
    {
        get { return Instance; }
        set { Instance = value; }
    }


    void Awake()
    {
        // If several of these components exist, each Awake overwrites the static, so instance
        // returns whichever one awoke last.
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

    public int  Floor1_Counts = 0;

    public int Floor2_Counts = 0 ;

    public int Floor3_Counts = 0 ;

    public int Floor4_Counts = 0 ;

    public int Floor5_Counts = 0 ;

    public int Floor6_Counts = 0 ;

    public int Floor7_Counts = 0 ;


    public void CheckIsPolluteOrNot()
    {
      // The counters are zeroed on each pass so the printed numbers describe the current contents
      // instead of growing frame after frame.
      Floor1_Counts = 0;
      Floor2_Counts = 0;
      Floor3_Counts = 0;
      Floor4_Counts = 0;
      Floor5_Counts = 0;
      Floor6_Counts = 0;
      Floor7_Counts = 0;
      for (int i = 0; i < InCounts.Count; i++)
            {
                 // Each element adds to at most one counter; a WishFloorNum outside 1 to 7, such
                 // as 0 or 8, is not counted anywhere.
                 if (InCounts[i].GetComponent<testCount>().WishFloorNum == 1)
                 {
                             Floor1_Counts++;
                 }
                 if (InCounts[i].GetComponent<testCount>().WishFloorNum == 2)
                 {
                             Floor2_Counts++;
                 }
                 if (InCounts[i].GetComponent<testCount>().WishFloorNum == 3)
                 {
                             Floor3_Counts++;
                 }
                 if (InCounts[i].GetComponent<testCount>().WishFloorNum == 4)
                 {
                             Floor4_Counts++;
                 }
                 if (InCounts[i].GetComponent<testCount>().WishFloorNum == 5)
                 {
                             Floor5_Counts++;
                 }
                 if (InCounts[i].GetComponent<testCount>().WishFloorNum == 6)
                 {
                             Floor6_Counts++;
                 }
                 if (InCounts[i].GetComponent<testCount>().WishFloorNum == 7)
                 {
                             Floor7_Counts++;
                 }

            }
        print( " F1=" + Floor1_Counts + "F2=" + Floor2_Counts +"F3=" + Floor3_Counts+ " F4=" + Floor4_Counts + " F5=" + Floor5_Counts + "F6="  + Floor6_Counts +  " F7=" + Floor7_Counts);
    }
}
