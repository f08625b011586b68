/*
 * Moves a spawned bullet toward the world point under the mouse at spawn time, destroys it on
 * arrival or when it leaves a trigger, and turns touched stones into Stone resource.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public Vector3 MousePosition;
    public Vector3 Destination;
    public GameObject Bullet;

    public int speed = 100;
    public float rayDistance = 100f;

    private string tagStore;
    // Start is called before the first frame update
    void Start()
    {
        MousePosition = Input.mousePosition;


        Ray raydir = Camera.main.ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(transform.position, raydir.direction * rayDistance);

        RaycastHit raytarget;
        // Destination changes only when the ray hits a 3D collider; otherwise it keeps whatever
        // value it already held.
        if (Physics.Raycast(raydir, out raytarget))
        {
            Destination = raytarget.point;
            print(raytarget.point);
        }


    }

    void FixedUpdate()
    {


        if (transform.position != Destination)
        {
            // MoveTowards never overshoots, so the bullet lands exactly on Destination and the
            // equality check below can pass. At a 0.02 s step, speed 100 moves 2 units.
            transform.position = Vector3.MoveTowards(transform.position, Destination, speed * Time.deltaTime);
        }

        if (transform.position == Destination)
        {
            Destroy(Bullet);
        }


    }



    private void OnTriggerExit2D(Collider2D other)
    {
        Destroy(Bullet);
    }


    private void OnTriggerStay2D(Collider2D other)
    {

        print("Натисніть Пробіл щоб добути " + other.gameObject.tag + "ТЕГ");
        tagStore = other.gameObject.tag;

        // Only the Stone tag has an effect: it adds 10 Stone and removes that stone.
        switch (tagStore)
        {
            case "Stone":
                ResourseSystem.Stone += 10;
                Destroy(other.gameObject);
                break;

        }



    }


}
