using UnityEngine;

public class test_update_return : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Return inside UpdatereturnTest exits only that method. Holding G returns from Update and
        // skips the last print.
        UpdatereturnTest();
        if (Input.GetKey(KeyCode.G))
        {
            return;
        }
        print("aaaaaaaaaaaaaaa");
        
    }
    public void UpdatereturnTest()
    {
        if (Input.GetKey(KeyCode.Space))
        {
            return;
        }
        print("666666666666666");
        print("2222222");
    }
}
