/*
 * Drains a patience value from totalHp toward zero at ReduceSpeed per second on the physics step
 * and shows it on a slider as a fraction from 0 to 1. Updates stop once the value is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hp_slider : MonoBehaviour
{
    public float Patinece_HP;
    public float ReduceSpeed = 5f;
    public float totalHp = 100f;
    public Slider PatineceHp_slider;

    void Start()
    {
        Patinece_HP = totalHp;
    }


    void FixedUpdate()
    {
        patineceHpReduce();
    }
    public void patineceHpReduce()
    {
        if (Patinece_HP <= 0)
        {
            return;
        }
        Patinece_HP -= Time.fixedDeltaTime * ReduceSpeed;//时间*速度
        PatineceHp_slider.value = Patinece_HP / totalHp;


        // 耐心耗尽时
        if (Patinece_HP <= 0)
        {
            print("gameover");
            return;
        }
    }
}
