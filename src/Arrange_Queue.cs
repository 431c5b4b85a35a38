/*
 * Keeps a line of up to six objects that enter this trigger, and places the one at index n at
 * StartPosition minus n times tempPosition. Pressing Space spawns a new prefab, and pressing
 * Delete pops the front of the line. OnTriggerEnter appends the arriving object to WaitingBeTakens
 * and clears its isWaiting flag so it is queued only once. RemoveAndBack destroys the front object
 * and, after a one-second pause, shifts the others forward by tempPosition so each fills the slot
 * ahead of it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Arrange_Queue : MonoBehaviour
{
    public List<GameObject> WaitingBeTakens;

    public GameObject pf;

    public Transform Spheres;

    public Vector3 StartPosition = Vector3.zero;
    /// <summary>
    /// Spacing between slots; with (1,0,0), index 3 sits at StartPosition minus (3,0,0).
    /// </summary>
    public Vector3 tempPosition = new Vector3(1f,0f,0 );

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Instantiate(pf, new Vector3(1, 1, 1), Quaternion.identity,Spheres);
        }

        // The Count guard keeps RemoveAndBack from reading index 0 of an empty list.
        if (Input.GetKeyDown(KeyCode.Delete) && WaitingBeTakens.Count > 0)
        {
            StartCoroutine(RemoveAndBack());
        }
    }

    IEnumerator RemoveAndBack()
    {
        Destroy(WaitingBeTakens[0]);
        // The list is shortened right away, before the wait, so a second Delete press targets the
        // next object.
        WaitingBeTakens.Remove(WaitingBeTakens[0]);
        // Only the objects queued now move; one that enters during the wait already takes its slot.
        List<GameObject> stepping = new List<GameObject>(WaitingBeTakens);

        yield return new WaitForSeconds(1f);

        for (int i = 0 ;i < WaitingBeTakens.Count; i++)
        {
            if (stepping.Contains(WaitingBeTakens[i]))
            {
                // Adding one spacing moves the object one slot toward StartPosition, e.g. from
                // StartPosition-(2,0,0) to StartPosition-(1,0,0), which matches its new index.
                WaitingBeTakens[i].transform.position = WaitingBeTakens[i].transform.position + tempPosition;
            }
        }

        
    }

    void OnTriggerEnter(Collider other)
    {
        test_bool_FirstTime tempScript = other.gameObject.GetComponent<test_bool_FirstTime>();
        // The checks run in order and the list grows inside each one, but clearing isWaiting stops
        // the same object from matching the next check. An object arriving when six are already
        // queued is not added and keeps isWaiting true.
        if (WaitingBeTakens.Count == 0 && tempScript.isWaiting)
        {
            tempScript.isWaiting = false;
            WaitingBeTakens.Add(other.gameObject);
            WaitingBeTakens[0].transform.position = StartPosition - tempPosition*0;
        }

        if (WaitingBeTakens.Count == 1 && tempScript.isWaiting)
        {
            tempScript.isWaiting = false;
            WaitingBeTakens.Add(other.gameObject);
            WaitingBeTakens[1].transform.position = StartPosition - tempPosition * 1;
        }

        if (WaitingBeTakens.Count == 2 && tempScript.isWaiting)
        {
            tempScript.isWaiting = false;
            WaitingBeTakens.Add(other.gameObject);
            WaitingBeTakens[2].transform.position = StartPosition - tempPosition * 2;
        }

        if (WaitingBeTakens.Count == 3 && tempScript.isWaiting)
        {
            tempScript.isWaiting = false;
            WaitingBeTakens.Add(other.gameObject);
            WaitingBeTakens[3].transform.position = StartPosition - tempPosition * 3;
        }

        if (WaitingBeTakens.Count == 4 && tempScript.isWaiting)
        {
            tempScript.isWaiting = false;
            WaitingBeTakens.Add(other.gameObject);
            WaitingBeTakens[4].transform.position = StartPosition - tempPosition * 4;
        }

         if (WaitingBeTakens.Count == 5 && tempScript.isWaiting)
        {
            tempScript.isWaiting = false;
            WaitingBeTakens.Add(other.gameObject);
            WaitingBeTakens[5].transform.position = StartPosition - tempPosition * 5;
        }
    }




}
