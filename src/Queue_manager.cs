using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton holder for a non-generic Queue; collider_Queue enqueues into it and Space dequeues one
/// item.
/// </summary>
public class Queue_manager : MonoBehaviour
{
    private static Queue_manager instance;
    public Queue queue;
    public List<GameObject> Queue_objs;
    public static Queue_manager Instance
    {
        get
        {
            return instance;
        }
        set
        {
            instance = value;
        }
    }
    private void Awake()
    {
        queue = new Queue();

        // Instance stays null until this Awake runs, and queue is created before Instance is set.
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        print(queue.Count);
        // The Count check keeps Dequeue from throwing on an empty Queue.
        if(Input.GetKeyDown(KeyCode.Space) && queue.Count > 0)
        {
            queue.Dequeue();
        }
    }
}
