/*
 * While the left mouse button is held, shows the firing sprite and spawns a bullet at the gun
 * every 0.2 seconds, each shot costing 1 Energy. Releasing the button restores the idle sprite.
 */
using UnityEngine;
using UnityEngine.UI;
public class Shooting : MonoBehaviour
{

    public GameObject Bullet;
    public GameObject Gun;
    public GameObject player;
    public Sprite[] sprites = new Sprite[2];

    float fireTimer = 0.2f;

    void Update()
    {

        if (Input.GetMouseButton(0))
        {
            player.GetComponent<SpriteRenderer>().sprite = sprites[1];
            fireTimer -= Time.deltaTime;
       
            // The timer keeps its remainder between presses, so the first shot of a new press can
            // come sooner than 0.2 s.
            if (fireTimer <= 0)
            {
                fireTimer = 0.2f;
                Fire();


            }
           


        }


        if (Input.GetMouseButtonUp(0))
        {
            
            player.GetComponent<SpriteRenderer>().sprite = sprites[0];

        }





    }

    void Fire()
    {
        ResourseSystem.Energy -= 1;
         
        Instantiate(Bullet, new Vector3(Gun.transform.position.x, Gun.transform.position.y, -1), Quaternion.identity);
       

    }






}
