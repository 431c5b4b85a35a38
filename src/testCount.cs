using UnityEngine;

public class testCount : MonoBehaviour
{
    public bool IsPollute;
    public int WishFloorNum = 1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerEnter(Collider other)
    {
        // Fires only for 3D colliders; this class never clears IsPollute.
        if(other.tag== "Pollute")
        {
            IsPollute = true;
        }
    }
}
