/*
 * Space spawns pf as a child at a whole-number point with x and y from −10 to 9, because integer
 * Random.Range excludes its maximum.
 */
using UnityEngine;

public class test_score_manager : MonoBehaviour
{
    public GameObject pf;
    public int counts;
    private static test_score_manager instance;
    public static test_score_manager Instance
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
    public static bool isdead = false;

    private void Awake()
    {
        instance = this;
    }
    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            Vector3 TempPFRandomVec3 = new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0);
            Instantiate(pf, TempPFRandomVec3, Quaternion.identity, transform);
        }
        // isdead is one shared flag set by test_PFdestroy, so two expiries in the same frame can
        // count once.
        if (isdead)
        {
            counts++;
            isdead = false;
        }
        print(counts);
    }
}
