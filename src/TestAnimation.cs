/*
 * Debug key switcher that shows one GameObject at a time: keys 1 to 5 activate the matching
 * ActionGO entry, and Escape returns to MoveGO. Each press first hides MoveGO and every ActionGO
 * entry, then shows the chosen one.
 */
using UnityEngine;

public class TestAnimation : MonoBehaviour {
    public GameObject MoveGO;
    public GameObject[] ActionGO; 


 
    void Update()
    {
       
        // The length checks skip keys past the end of the array, so a three-entry array ignores 4
        // and 5.
        if (Input.GetKeyDown(KeyCode.Alpha1) && ActionGO.Length > 0)
        {
            SetGOActive(ActionGO[0]);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2) && ActionGO.Length > 1)
        {
            SetGOActive(ActionGO[1]);
        }
     
        if (Input.GetKeyDown(KeyCode.Alpha3) && ActionGO.Length > 2)
        {
            SetGOActive(ActionGO[2]);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4) && ActionGO.Length > 3)
        {
            SetGOActive(ActionGO[3]);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5) && ActionGO.Length > 4)
        {
            SetGOActive(ActionGO[4]);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SetGOActive(MoveGO);
        }
    }

    private void SetGOActive(GameObject GO)
    {
        MoveGO.SetActive(false);
        foreach (GameObject go in ActionGO)
        {
            go.SetActive(false);
        }
        GO.SetActive(true);
    }
}
