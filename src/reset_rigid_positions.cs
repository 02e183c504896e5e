/*
 * Keeps a list of falling objects and puts each back in place through its rigid_fall component;
 * empty entries are skipped.
 */
using UnityEngine;

public class reset_rigid_positions : MonoBehaviour {

    public static reset_rigid_positions instance;
    public GameObject [] fall_objs;

    void Start()
    {
        instance = this;
    }

    public void reset_position()
    {
        foreach (GameObject obj in fall_objs)
        {
            if(obj)
            {
                obj.GetComponent<rigid_fall>().reset_transform();
            }
        }
    }
}
