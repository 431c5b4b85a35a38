using UnityEngine;

public class test_localscal : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Negative x scale mirrors horizontally and replaces any scale set in the editor.
        transform.localScale = new Vector3(-1, 1, 1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
