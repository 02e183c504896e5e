/*
 * Each time the object is enabled, drains the attached Image's fill from 1 to 0. When the fill
 * reaches 0, it closes through Game_Manager the reposition dialogue if that is active, and
 * otherwise ends the respawn flow as a failure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class fade_out : MonoBehaviour {

    Image img;
    float fill_amount = 1;

    private void OnEnable()
    {
        fill_amount = 1;
        img = GetComponent<Image>();

        img.fillAmount = fill_amount;

        StartCoroutine("_Update");
       
    }

    IEnumerator _Update()
    {
        while(fill_amount > 0)
        {
            // At 0.003 per frame the fill empties after about 334 frames.
            fill_amount -= 0.003f;
            img.fillAmount = fill_amount;
            yield return new WaitForSeconds(0);
        }

        if (!Game_Manager.instance.isReposition_dialogue())
        {
            Game_Manager.instance.Respawn_dialogue(false);
        }
        else
        {
            Game_Manager.instance.hide_RepositionDialogue();
        }

        StopAllCoroutines();
    }

}
