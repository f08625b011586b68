using UnityEngine;

public class CreateOBJ : MonoBehaviour
{
    public GameObject Stone;
    public GameObject Enemies;

    public float x;
    public float y;

    float spawnTimer = 3f;

    void Start()
    {

        CreateResourses();

    }



    void FixedUpdate()
    {

        SpawnEnemies();

    }

    /// <summary>
    /// Picks a random point in the ±190 square and retries while it falls in the excluded zone. A
    /// point is accepted anywhere outside the central square within 20 of the origin.
    /// </summary>
    void GenerationSpawnResXY()
    {
        float fx = 0;
        float fy = 0;
        do
        {
            // newSpawnPosition rand not in range X by 20
            fx = Random.Range(-190f, 190f);
            fy = Random.Range(-190f, 190f);
            if (fx > 20.0f || fx < -20.0f || fy > 20.0f)
            {
                break;
            }
        } while (fy >= -20.0f);


        x = fx;
        y = fy;
    }

    void SpawnEnemies()
    {
        // Counts down by the fixed timestep, so one enemy spawns every 3 seconds.
        spawnTimer = spawnTimer - Time.deltaTime;
        if (spawnTimer <= 0)
        {
            spawnTimer = 3f;
            GenerationSpawnResXY();
            // Spawns at z = -1, the same z used for stones and buildings.
            Instantiate(Enemies, new Vector3(x, y, -1), Quaternion.identity);
            print("Enemies Spawned");
        }

    }


    void CreateResourses()
    {
        // Places 100 stones once at startup, using the same spawn rule as enemies.
        for (int i = 0; i < 100; i++)
        {

            GenerationSpawnResXY();
            Instantiate(Stone, new Vector3(x, y, -1), Quaternion.identity);
            print("Create Tree is success");



        }

    }
}
