/*
 * Keeps game-wide resource totals and per-second rates in static fields that other scripts read
 * and change. Start launches an endless coroutine that adds each rate to its total once a second
 * and refreshes the four UI texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ResourseSystem : MonoBehaviour
{

    public Text txtE;
    public Text txtM;
    public Text txtS;
    public Text txtC;
    public static int EnergyCount = 0;
    public static int MatterCount = 0;
    public static int StoneCount = 0;
    public static int CrytalsCount = 0;
    public static int Energy = 2500;
    public static int Matter = 2500;
    public static int Stone = 2500;
    public static int Crytals = 2500;
    void Start()
    {
        StartCoroutine(AddRes());
    }

    IEnumerator AddRes()
    {
        while (true)
        {
            Energy += EnergyCount;

            // Conversion runs only while at least 10 Stone remain, so with StoneCount at -10 the
            // Stone total cannot drop below zero through this step.
            if (Stone >= 10)
            {
                Matter += MatterCount;
                Stone += StoneCount;
            }

            Crytals += CrytalsCount;




            txtE.text = "Energy: " + Energy.ToString() + "+" + EnergyCount.ToString();
            txtM.text = "Matter: " + Matter.ToString() + "+" + MatterCount.ToString();
            txtS.text = "Stone: " + Stone.ToString() ;
            txtC.text = "Crytals: " + Crytals.ToString() ;
            yield return new WaitForSeconds(1.0f);
        }
       
    }
}
