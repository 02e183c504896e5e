/*
 * When a Player-tagged collider enters this trigger, activates the assigned upcoming objects, if
 * any are set.
 */
using UnityEngine;

public class environment_activator : MonoBehaviour {

    public GameObject disable_objects;
    public GameObject upcoming_objects;

    void OnTriggerEnter(Collider coll)
    {
        if(coll.gameObject.CompareTag("Player"))
        {
            if(upcoming_objects)
            {
                upcoming_objects.SetActive(true);
            }
        }
    }
}
