using UnityEngine;

public class test_while_loop : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        RandomNum();
    }
    public void RandomNum()
    {
        // The max is excluded, so values are 1..7. Rerolling 4..7 leaves 1, 2 or 3, equally
        // likely.
        int num = Random.Range(1, 8);
        while(num == 4 || num ==5 || num == 6 || num==7)
        {
            num = Random.Range(1, 8);
        }

        print(num);
    }
}
