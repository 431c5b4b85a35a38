using UnityEngine;

public class test_raycast : MonoBehaviour
{
    private Camera mainCamera;
    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            // DrawRay shows only in the Scene view, for one frame, 10 units long.
            Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);
            RaycastHit hit;
            Physics.Raycast(ray, out hit);
            // hit.collider is null when no 3D collider is hit; 2D colliders are not detected.
            Debug.Log(hit.collider);
        }
    }
}
