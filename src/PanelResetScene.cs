/*
 * Pressing R, or calling Use, clears the log and turns back on and shows every object that was
 * tagged Exploder when the scene started.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelResetScene : UseObject {

	// Use this for initialization
	void Start ()
	{
        // The list is filled once, so objects tagged later are never restored.
        objectList = new List<GameObject>(GameObject.FindGameObjectsWithTag("Exploder"));
	}

    List<GameObject> objectList;

	// Update is called once per frame
	void Update () {
	    if (Input.GetKeyDown(KeyCode.R))
	    {
            Use();
	    }
	}

    public override void Use()
    {
        base.Use();

        Utils.ClearLog();
        foreach (var go in objectList)
        {
            Utils.SetActiveRecursively(go, true);
            Utils.SetVisible(go, true);
        }
    }
}
