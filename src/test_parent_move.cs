using UnityEngine;

public class test_parent_move : MonoBehaviour
{
    public Transform fuckyou;
    // Start is called before the first frame update
    void Start()
    {
       
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            // GameObject.Find returns only active objects by name. Zeroing localPosition
            // afterwards snaps this object onto the new parent's origin.
            transform.parent = GameObject.Find("Sphere").transform;
            transform.localPosition = Vector3.zero;
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            transform.parent = GameObject.Find("fuckyou").transform;
            transform.localPosition = Vector3.zero;
        }
    }
}
