/*
 * Lets a platform fall while a Player-tagged body stays in contact with it, by turning on gravity
 * and removing its constraints.
 */
using UnityEngine;

public class rigid_fall : MonoBehaviour {

    /// <summary>
    /// Inspector-set local position that reset_transform restores.
    /// </summary>
    public float x ;
    public float y ;
    public float z ;

    void OnCollisionExit(Collision col)
    {
        if(col.gameObject.CompareTag("Player"))
        {
        }
        
    }

    void OnCollisionStay(Collision coll)
    { 
     
        Debug.Log("coll");
        if (coll.gameObject.CompareTag("Player"))
        {
            fall_obj();
        }
    }

    void fall_obj()
    {
        gameObject.GetComponent<Rigidbody>().useGravity = true;
        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }

    public void reset_transform()
    {
        // Gravity is turned off and every axis frozen, so the platform stays in place until
        // touched again.
        gameObject.GetComponent<Rigidbody>().useGravity = false;
        transform.localPosition = new Vector3(x , y , z);
        transform.localRotation = Quaternion.identity;

        freez_rig();

    }

    void freez_rig()
    {
        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
    }

}
