using UnityEngine;

public class Sphere_move : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves up 5 world units per second, independent of frame rate.
        transform.position += Vector3.up * Time.deltaTime * 5;
    }
}
