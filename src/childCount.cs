using UnityEngine;

public class childCount : MonoBehaviour
{
    public GameObject counts;
    // Start is called before the first frame update
    void Start()
    {
        // Counts only direct children of counts, once at start.
        print(counts.transform.childCount);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
