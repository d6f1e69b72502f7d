/*
 * Keys 1 and 2 switch between the shotgun and the RPG, turning the other one off and calling
 * OnActivate on the one chosen.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour {

    public GameObject Shotgun;
    public GameObject RPG;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Utils.SetActiveRecursively(RPG, false);
            Utils.SetActiveRecursively(Shotgun, true);
            Shotgun.GetComponent<ShotgunController>().OnActivate();
        }
        // If both keys are pressed in the same frame, this branch runs last, so the RPG ends up
        // active.
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Utils.SetActiveRecursively(RPG, true);
            Utils.SetActiveRecursively(Shotgun, false);
            RPG.GetComponent<RPGController>().OnActivate();
        }
    }
}
