/*
 * Tracks repair progress on a bar that starts empty. A bullet hit while Energy, Matter and Crytals
 * are all at least 500 spends 500 of each and adds 0.2 to the bar. Once the bar is full it shows
 * the win message and removes the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class WallHP_And_Upgrade_System : MonoBehaviour
{
    string tagStore;
    string Txt = " ";

    public Image Bar;
    public GameObject obj;
    public GameObject player;
    public GameObject canvas;
    public float fill;
    public Text WarTxt;
    // Start is called before the first frame update
    void Start()
    {

        
        fill = 0;

    }




        private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Bullet")
        {

            if (ResourseSystem.Energy >= 500 && ResourseSystem.Matter >= 500 && ResourseSystem.Crytals >= 500)
            {

                ResourseSystem.Energy -= 500;
                ResourseSystem.Matter -= 500;
                ResourseSystem.Crytals -= 500;
                // Five paid hits take the bar from 0 to 1. A hit that cannot be paid for spends
                // nothing but still refreshes the bar below.
                fill += 0.2f;


            }

            Bar.fillAmount = fill;

            if (Bar.fillAmount >= 1)
            {
                Txt = "Вітаємо, ви відремонтували свою ракету. Гру пройдено";
                WarTxt.text = Txt;
                Destroy(player);

            }




        }

    }









}
