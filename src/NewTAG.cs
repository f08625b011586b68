using UnityEngine;

/// <summary>
/// Sets up per-building income from the object's tag when the object starts.
/// </summary>
public class NewTAG : MonoBehaviour
{
    string tagStore;

    // Start is called before the first frame update
    void Start()
    {
        tagStore = tag;
        switch (tagStore)
        {

            case "Generator":
                // Each generator adds 10 energy per AddRes tick.
                ResourseSystem.EnergyCount += 10;
                break;


        }

    }
}
