using UnityEngine;
using UnityEngine.SceneManagement;


public class logo_manager : MonoBehaviour
{
    private void Awake()
    {
        //避免二次開啟遊戲後，一打開遊戲的開始-按下任意按鈕-進入第二個場景就倒數計時，導致很快的進入第二場景
        Time.timeScale = 1f;
    }
    // Update is called once per frame
    void Update()
    {
        // anyKeyDown includes mouse buttons; this loads build index 2.
        if (Input.anyKeyDown)
        {
            //讀取遊戲第二個場景
            SceneManager.LoadScene(2);
        }
    }
}
