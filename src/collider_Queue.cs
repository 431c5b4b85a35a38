using UnityEngine;

public class collider_Queue : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        // This is a 3D trigger and needs Queue_manager.Instance set. Every entry enqueues again,
        // so duplicates are allowed.
        Queue_manager.Instance.queue.Enqueue(this.gameObject);
    }
}
