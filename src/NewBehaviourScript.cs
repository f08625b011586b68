/*
 * Drives the build cursor. Keys 1, 2 and 3 toggle factory, generator and turret modes and swap the
 * cursor sprite. Space builds each active mode's prefab at the cursor when the shared
 * ResourseSystem totals cover its cost, then returns that mode to idle. Releasing X dismantles
 * touching buildings in the next physics step and refunds part of their cost. All resource checks
 * and changes go through ResourseSystem's static fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewBehaviourScript : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the idle sprite; indexes 1 to 3 belong to the modes toggled by keys 1, 2 and 3.
    /// </summary>
    public Sprite[] sprites = new Sprite[4];
    public Text WarTxt;

    string Txt = " ";

 
    /// <summary>
    /// Prefabs for the build branches: 0 factory, 1 generator, 2 turret.
    /// </summary>
    public GameObject[] obj;


    /// <summary>
    /// The three modes are separate flags, so more than one mode can be on at once. In that case a
    /// single Space press can try to build each of them.
    /// </summary>
    bool factoryMode, generatorMode, turretMode, rot;

    /// <summary>
    /// An X release read in Update waits in released for the next physics step, which acts on it
    /// through dismantle, so each release dismantles once however many steps a frame runs.
    /// </summary>
    bool released, dismantle;

    public float VarRotation;


    private void Update()
    {

        if (Input.GetKeyUp(KeyCode.X))
        {
            released = true;
        }

        // Turning a mode off restores sprites[0] even if another mode is still on, so the sprite
        // reflects the last key pressed, not every active mode.
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {

            if (factoryMode)
            {

                GetComponent<SpriteRenderer>().sprite = sprites[0];

                factoryMode = false;
            }
            else
            {


                GetComponent<SpriteRenderer>().sprite = sprites[1];



                factoryMode = true;
            }
        }



        if (Input.GetKeyUp(KeyCode.Space))
        {



            if (factoryMode)
            {


                // Both costs are checked before either is taken, so a failed build spends nothing
                // and leaves factory mode on for a retry.
                if (ResourseSystem.Energy >= 25 && ResourseSystem.Matter >= 50)
                {
                    // The building is placed at the cursor's x and y, at z -1.
                    Instantiate(obj[0], new Vector3(transform.position.x, transform.position.y, -1), Quaternion.identity);
                    ResourseSystem.Energy -= 25;
                    ResourseSystem.Matter -= 50;
                    GetComponent<SpriteRenderer>().sprite = sprites[0];
                    factoryMode = false;

                }
                else
                {
                    Txt = "Недостатньо ресурсів для зведення Заводу";
                    WarTxt.text = Txt;
                }


            }









        }
    




        if (Input.GetKeyUp(KeyCode.Alpha2))
        {

            if (generatorMode)
            {

                GetComponent<SpriteRenderer>().sprite = sprites[0];

                generatorMode = false;
            }
            else
            {


                GetComponent<SpriteRenderer>().sprite = sprites[2];

                generatorMode = true;
            }
        }



        if (Input.GetKeyUp(KeyCode.Space))
        {



            if (generatorMode)
            {


                // The generator is the only build that also costs Crytals, 10 of them.
                if (ResourseSystem.Energy >= 40 && ResourseSystem.Matter >= 40 && ResourseSystem.Crytals >= 10)
                {

                    Instantiate(obj[1], new Vector3(transform.position.x, transform.position.y, -1), Quaternion.identity);


                    ResourseSystem.Energy -= 40;
                    ResourseSystem.Matter -= 40;
                    ResourseSystem.Crytals -= 10;

                    GetComponent<SpriteRenderer>().sprite = sprites[0];
                    generatorMode = false;

                }
                else
                {
                    Txt = "Недостатньо ресурсів для зведення Генератора";
                    WarTxt.text = Txt;
                }


            }




        }



        if (Input.GetKeyUp(KeyCode.Alpha3))
        {

            if (turretMode)
            {

                GetComponent<SpriteRenderer>().sprite = sprites[0];

                turretMode = false;
            }
            else
            {


                GetComponent<SpriteRenderer>().sprite = sprites[3];


                turretMode = true;
            }
        }



        if (Input.GetKeyUp(KeyCode.Space))
        {



            if (turretMode)
            {


                // The turret costs the most: 60 Energy and 100 Matter.
                if (ResourseSystem.Energy >= 60 && ResourseSystem.Matter >= 100)
                {




                    Instantiate(obj[2], new Vector3(transform.position.x, transform.position.y, -1), Quaternion.identity);



                    ResourseSystem.Energy -= 60;
                    ResourseSystem.Matter -= 100;
           
                    GetComponent<SpriteRenderer>().sprite = sprites[0];
                    turretMode = false;

                }
                else
                {
                    Txt = "Недостатньо ресурсів для зведення Турелі";
                    WarTxt.text = Txt;
                }



            }







        }



    }

    private void FixedUpdate()
    {
        dismantle = released;
        released = false;
    }

    /// <summary>
    /// This runs after FixedUpdate for every collider touching this one, so all buildings touched
    /// during the dismantle step are removed, not just one.
    /// </summary>
    private void OnCollisionStay2D(Collision2D other)
    {

        if (dismantle)
        {
            switch (other.gameObject.tag)
            {
                // The refunds are fixed amounts; for example, a Tower returns 50 Matter and 30
                // Energy.
                case "Tower":

                    Destroy(other.gameObject);
                    ResourseSystem.Matter += 50;
                    ResourseSystem.Energy += 30;


                    break;

                // The 10 taken from EnergyCount offsets the 10 that NewTAG adds when a
                // Generator-tagged object starts, so the per-second Energy income falls back.
                case "Generator":

                    Destroy(other.gameObject);
                    ResourseSystem.Energy += 20;
                    ResourseSystem.Matter += 20;
                    ResourseSystem.Crytals += 5;
                    ResourseSystem.EnergyCount -= 10;

                    break;

                case "Factory":

                    Destroy(other.gameObject);
                    ResourseSystem.Energy += 13;
                    ResourseSystem.Matter += 25;


                    break;


            }







        }




    }


















}
