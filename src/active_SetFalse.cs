using UnityEngine;

public class active_SetFalse : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setFalse()
    {
        // Deactivating the GameObject also stops its Update and hides its children.
        gameObject.SetActive(false);
    }
}
