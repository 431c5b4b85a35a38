using UnityEngine;

public class test_bool_FirstTime : MonoBehaviour
{
    /// <summary>
    /// Starts true, and nothing in this class changes it.
    /// </summary>
    public bool isWaiting=true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
