using UnityEngine;

public class birdPlayer : MonoBehaviour
{
    public bool isClick;
    private void OnMouseDown()
    {
        isClick = true;
    }
    private void OnMouseUp()
    {
        isClick = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(isClick)
        {
            transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Mouse z is 0, so the point lands at the camera's depth. Subtracting the camera z,
            // e.g. -10, brings it back to 0.
            transform.position -= new Vector3(0, 0, Camera.main.transform.position.z);

        }
        print(Camera.main.transform.position);
    }
}
