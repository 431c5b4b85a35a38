using UnityEngine;

public class test_highestScore : MonoBehaviour
{

    public int score, HighestScore;


    // Start is called before the first frame update
    void Start()
    {
        // GetInt returns 0 when the key is absent, so the first run starts at 0.
        HighestScore = PlayerPrefs.GetInt("HighestScore");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            score += 1;
            print(HighestScore);
        }
        if (score > HighestScore)
        {
            //如果進來這維度，就更新最高分數
            //紀錄最高分數，避免更新後，在下一次rePlay遊戲時的最高分數又歸零回去
            HighestScore = score;
            //超過最高分數就紀錄在遊戲裡面
            PlayerPrefs.SetInt("HighestScore", score);
        }
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            // Deleting the key leaves HighestScore in memory unchanged until the next Start, and a
            // score above it saves the key again.
            PlayerPrefs.DeleteKey("HighestScore");

        }
        if (Input.GetKeyDown(KeyCode.End))
        {
            // End removes every PlayerPrefs key, not just this one.
            PlayerPrefs.DeleteAll();
        }

    }

}
