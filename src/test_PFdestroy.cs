using UnityEngine;

public class test_PFdestroy : MonoBehaviour
{
    public float existTime = 2;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        existTime -= Time.deltaTime;
        if (existTime <= 0)
        {
            // The flag is read by test_score_manager's Update. Destroy takes effect at the end of
            // the frame.
            Destroy(gameObject);
            test_score_manager.isdead = true;
        }
    }
}
