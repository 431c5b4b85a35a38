/*
 * When a collider tagged NPC enters this object's 2D trigger, plays this door's open and close
 * animations one second apart, then five seconds later opens and closes Floor1_safeDoor the same
 * way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class safeDoor_openAndClose : MonoBehaviour
{
    public Animator Floor1_safeDoor;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "NPC")
        {
            StartCoroutine(openDoor());
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    IEnumerator openDoor()
    {
        // Each trigger entry starts its own sequence, so overlapping sequences can interleave.
        GetComponent<Animator>().SetTrigger("open_door");
        yield return new WaitForSeconds(1f);
        GetComponent<Animator>().SetTrigger("close_door");
        yield return new WaitForSeconds(5f);
        Floor1_safeDoor.SetTrigger("open_door");
        yield return new WaitForSeconds(1f);
        Floor1_safeDoor.SetTrigger("close_door");
    }
}
