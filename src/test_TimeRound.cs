using UnityEngine;
using UnityEngine.UI;


public class test_TimeRound : MonoBehaviour
{
    public GameObject TimeRound_UI;
    /// <summary>
    /// The field named Time hides UnityEngine.Time inside this class.
    /// </summary>
    public float Time,TotalTime=100;
    // Start is called before the first frame update
    void Start()
    {
        TimeRound_UI.GetComponent<Image>().fillAmount = 1 ;
        Time = TotalTime;
    }

    // Update is called once per frame
    void Update()
    {
        // Fill is Time/TotalTime, e.g. 25 of 100 shows 0.25; a TotalTime of 0 divides by zero.
        TimeRound_UI.GetComponent<Image>().fillAmount = Time / TotalTime;       
    }
    
}
