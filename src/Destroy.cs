using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destroy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       // Removes this GameObject two seconds after Start.
       StartCoroutine( laterDestroy() ) ;
    }

    // Update is called once per frame
    void Update() 
    {
    }

    IEnumerator laterDestroy()
    {
       yield return new WaitForSeconds(2f);
       Destroy(gameObject); 
    }
}
