/*
 * Lines up NPCs that stand in this 2D trigger into a queue of up to ten, placing index n at this
 * object's position minus n times NpcQueueDistance. OnTriggerStay2D appends a tagged NPC whose
 * isWaiting is true and CouldMove is false, then clears isWaiting so it is queued only once.
 * FixedUpdate watches the NpcAI flags of the front NPC. Once that NPC has been taken or is moving
 * on, RemoveAndBack drops it from the list and, after 0.65 seconds, shifts each remaining NPC one
 * spacing forward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Floor_ArrangeQueue : MonoBehaviour
{
    public List<GameObject> WaitingBeTakens = new List<GameObject> ();

    public Vector3 StartPosition     =  new Vector3(15f,19f,0);
    /// <summary>
    /// Spacing between slots; with (1,0,0), the NPC at index 2 stands two units along negative x
    /// from this object.
    /// </summary>
    public Vector3 NpcQueueDistance  =  new Vector3(1f ,0f ,0 );

    public bool tempBool = new bool();

    private void FixedUpdate()
    {
        // StartCoroutine runs RemoveAndBack up to its first yield straight away, so the front NPC
        // leaves the list in the same step and the next FixedUpdate does not start a second
        // removal for it.
        if(WaitingBeTakens.Count > 0)
        {
            // Either flag on the front NPC frees its slot; both branches start the same removal.
            if (WaitingBeTakens[0].GetComponent<NpcAI>().NpcHasBeTaken == true )
            {
                StartCoroutine(RemoveAndBack());
            }else if(WaitingBeTakens[0].GetComponent<NpcAI>().IsSecondMoving == true)
            {
                StartCoroutine(RemoveAndBack());
            }
        }
        
    }


    IEnumerator RemoveAndBack()
    {
        WaitingBeTakens.Remove(WaitingBeTakens[0]);
        // Only the NPCs queued now step forward; one that joins during the wait already stands in
        // its slot.
        List<GameObject> stepping = new List<GameObject>(WaitingBeTakens);

        yield return new WaitForSeconds(0.65f);

        for (int i = 0 ;i < WaitingBeTakens.Count; i++)
        {
            if (stepping.Contains(WaitingBeTakens[i]))
            {
                // Adding one spacing moves an NPC one slot toward this object, e.g. from
                // position-(2,0,0) to position-(1,0,0), which matches its index after the removal.
                WaitingBeTakens[i].transform.position    =  WaitingBeTakens[i].transform.position + NpcQueueDistance ;
            }
        }
        
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // Only objects tagged NPC have their NpcAI state read.
        if(collision.tag == "NPC")
        {
            NpcAI tempScript = collision.gameObject.GetComponent<NpcAI>();
            // The checks run in sequence and the list grows inside each one, but clearing
            // isWaiting keeps the same NPC from matching the next check. With ten already queued
            // no check matches, so the NPC keeps waiting and is tried again on later stay
            // callbacks while it remains in the trigger.
            if (WaitingBeTakens.Count == 0 && tempScript.isWaiting == true && tempScript.CouldMove == false )
            {
                tempScript.isWaiting = false;
                WaitingBeTakens.Add(collision.gameObject);
                WaitingBeTakens[0].transform.position = this.transform.position  - NpcQueueDistance*0;
            }

            if (WaitingBeTakens.Count == 1 && tempScript.isWaiting == true && tempScript.CouldMove == false)
            {
                tempScript.isWaiting = false;
                WaitingBeTakens.Add(collision.gameObject);
                WaitingBeTakens[1].transform.position = this.transform.position - NpcQueueDistance * 1;
            }

            if (WaitingBeTakens.Count == 2 && tempScript.isWaiting == true && tempScript.CouldMove == false)
            {
                tempScript.isWaiting = false;
                WaitingBeTakens.Add(collision.gameObject);
                WaitingBeTakens[2].transform.position = this.transform.position  - NpcQueueDistance * 2;
            }

            if (WaitingBeTakens.Count == 3 && tempScript.isWaiting == true && tempScript.CouldMove == false)
            {
                tempScript.isWaiting = false;
                WaitingBeTakens.Add(collision.gameObject);
                WaitingBeTakens[3].transform.position = this.transform.position - NpcQueueDistance * 3;
            }

            if (WaitingBeTakens.Count == 4 && tempScript.isWaiting == true && tempScript.CouldMove == false)
            {
                tempScript.isWaiting = false;
                WaitingBeTakens.Add(collision.gameObject);
                WaitingBeTakens[4].transform.position = this.transform.position  - NpcQueueDistance * 4;
            }

            if (WaitingBeTakens.Count == 5 && tempScript.isWaiting == true && tempScript.CouldMove == false)
            {
                tempScript.isWaiting = false;
                WaitingBeTakens.Add(collision.gameObject);
                WaitingBeTakens[5].transform.position = this.transform.position - NpcQueueDistance * 5;
            }

              if (WaitingBeTakens.Count == 6 && tempScript.isWaiting == true && tempScript.CouldMove == false)
            {
                tempScript.isWaiting = false;
                WaitingBeTakens.Add(collision.gameObject);
                WaitingBeTakens[6].transform.position = this.transform.position- NpcQueueDistance * 6;
            }


             if (WaitingBeTakens.Count == 7 && tempScript.isWaiting == true && tempScript.CouldMove == false)
            {
                tempScript.isWaiting = false;
                WaitingBeTakens.Add(collision.gameObject);
                WaitingBeTakens[7].transform.position = this.transform.position - NpcQueueDistance * 7;
            }


             if (WaitingBeTakens.Count == 8 && tempScript.isWaiting == true && tempScript.CouldMove == false)
            {
                tempScript.isWaiting = false;
                WaitingBeTakens.Add(collision.gameObject);
                WaitingBeTakens[8].transform.position = this.transform.position - NpcQueueDistance * 8;
            }


             if (WaitingBeTakens.Count == 9 && tempScript.isWaiting == true && tempScript.CouldMove == false)
            {
                tempScript.isWaiting = false;
                WaitingBeTakens.Add(collision.gameObject);
                WaitingBeTakens[9].transform.position = this.transform.position - NpcQueueDistance * 9;
            }


        }
    }


}
