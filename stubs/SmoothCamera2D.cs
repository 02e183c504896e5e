// Stand-in for the store's 2D follow camera script: each frame its object moves smoothly toward
// the target, keeping its own depth.
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        if (target)
        {
            Vector3 goal = new Vector3(target.position.x, target.position.y, transform.position.z);
            transform.position = Vector3.Lerp(transform.position, goal, Time.deltaTime * 5);
        }
    }
}
