using UnityEngine;
using UnityEngine.UI;

public class AIController : MonoBehaviour
{
    public Transform goal;
    public GameObject Rotat;
    public float speed;
    public double dx;
    public double dy;
    public Image Bar;
    public GameObject obj;
    public GameObject canvas;
    public float fill;
    bool dead;
    // Start is called before the first frame update
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {

        // Moves at most speed*deltaTime units per frame, so the enemy never overshoots the goal.
        transform.position = Vector2.MoveTowards(transform.position, goal.position, speed*Time.deltaTime);
        dx = goal.transform.position.x / 2;
        dy = goal.transform.position.y / 2;

        // Points the sprite's up axis at the goal while keeping it in the 2D plane.
        transform.rotation = Quaternion.LookRotation(Vector3.forward, goal.position - transform.position);

    }



    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Bullet")
        {
            fill -= Time.deltaTime * 5;
            Bar.fillAmount = fill;
            if (fill < 1)
            {
                // Moves the health canvas to z = 1 once the enemy has taken damage.
                canvas.transform.position = new Vector3(canvas.transform.position.x, canvas.transform.position.y, 1);
            }

            // Each hit removes deltaTime*5, 0.1 at the 0.02 s physics step, so a fill of 1 takes
            // about eleven hits. Destroy waits for the end of the frame, so bullets that hit in the
            // same step still get here; dead lets only the first of them kill.
            if (fill < 0 && !dead)
            {
                dead = true;
                Destroy(obj);
                // Killing an enemy adds 10 crystals.
                ResourseSystem.Crytals += 10;
                print("Destroy");
            }

        }
    }
}
