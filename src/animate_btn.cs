/*
 * Makes the object pulse. After one second, set_isOut flips a flag every half second, and Update
 * eases the scale toward 1.1 or 1 accordingly.
 */
using UnityEngine;

public class animate_btn : MonoBehaviour
{
	bool isOut = true;

	void Start()
    {
        InvokeRepeating("set_isOut", 1f, 0.5f);
    }

	void Update ()
    {
        if (isOut)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1.1f, 1.1f, 1), Time.deltaTime * 5);
        }
        else
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1f, 1f, 1), Time.deltaTime * 5);
        }
	}

    void set_isOut()
    {
        isOut = !isOut;
    }

}
