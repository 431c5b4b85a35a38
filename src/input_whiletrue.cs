using UnityEngine;

public class input_whiletrue : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            NumAdd(60);
        }
    }
    public void RandomNum()
    {
        // With ints the max is excluded, so values are 1..19; rerolling below 10 leaves 10..19.
        int num = Random.Range(1, 20);
        while(num<10)
        {
            num = Random.Range(1, 20);
        }

        print(num);
    }

    /// <summary>
    /// Sums 1..last, so Space prints sum1830 for 60; zero or negative gives sum0.
    /// </summary>
    public void NumAdd(int last)
    {
        int i = 1;
        int sum = 0;
        while(i<=last)
        {
            sum += i;
            i++;
        }
        print("sum"+sum);
    }
}
