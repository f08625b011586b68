/*
 * Moves the player from the input axes through its Rigidbody2D and turns it toward the mouse. It
 * switches Stone-to-Matter production on while inside a Factory trigger, and drains health while
 * touching enemies, ending the game at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{

    Rigidbody2D rb;

    public float speed= 10.0f;
    public Image Bar;
    public GameObject obj;
    public GameObject canvas;
    public float fill;
    public Text WarTxt;
    public Text HPtxt;

    string Txt = " ";
    string tagStore;


    string TxtHP = "HP: 100% ";
    int currentHP;

    public double dx;
    public double dy;

    // Start is called before the first frame update
    void Start()
    {
        HPtxt.text = TxtHP;
        rb = GetComponent<Rigidbody2D>();

    }

    void FixedUpdate()
    {
        float dirX = Input.GetAxis("Horizontal");
        float dirY = Input.GetAxis("Vertical");
        Vector2 DirSquare = new Vector2(dirX, dirY);
        rb.MovePosition(rb.position + DirSquare * speed * Time.deltaTime);

        // Mouse offset from screen centre, which serves as the aim direction with the player taken
        // to be at the centre.
        dx = (Input.mousePosition.x - Screen.width / 2.0);
        dy = (Input.mousePosition.y - Screen.height / 2.0);


        var x = (float)dx;
        var y = (float)dy;

        // Atan2(x, y) measures the angle from straight up toward the right. For example, a mouse
        // right of centre gives 90 degrees, and the z angle of -90 turns the sprite to face right.
        var angle = Mathf.Atan2(x,y);


        var angleInDegrees = 360 * angle / (2 * Mathf.PI);
      
        var targetRotation = Quaternion.Euler(0, 0,-angleInDegrees);

        // The player turns at most 500 degrees per second toward the target.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, Time.deltaTime * 500f);
       



    }


    private void OnTriggerEnter2D(Collider2D other)
    {

        print(other.gameObject.tag);
        switch (other.gameObject.tag)
        {
            case "Factory":
                // With StoneCount -10 and MatterCount at least 10, each one-second tick in
                // ResourseSystem turns 10 Stone into Matter. Leaving the trigger sets both back to
                // zero.
                ResourseSystem.StoneCount = -10;
                if (ResourseSystem.MatterCount < 10) ResourseSystem.MatterCount = 10;

              break;

        }

    }


    private void OnTriggerExit2D(Collider2D other)
    {

        switch (other.gameObject.tag)
        {
            case "Factory":
                ResourseSystem.StoneCount = 0;
                ResourseSystem.MatterCount = 0;

                break;

        }

    }


    private void OnCollisionStay2D(Collision2D other)
    {

       

     

        if (other.gameObject.tag == "Enemies")
        {
            
            // fill is health from 0 to 1. Each touching enemy drains 0.1 per second, so full
            // health lasts about ten seconds against one enemy.
            fill -= Time.deltaTime*0.1f;
            
            TxtHP = "HP: " + 100*fill + "%";
            HPtxt.text = TxtHP;
            if (fill <= 0)
            {
                Txt = "Ехх, на жаль ви програли(";

                Destroy(obj);
                WarTxt.text = Txt;
            }

           

        }



    }



}
