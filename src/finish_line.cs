using UnityEngine;

/// <summary>
/// The finish object: the player's car touching it completes the race.
/// </summary>
public class finish_line : MonoBehaviour {

    void OnTriggerEnter(Collider coll)
    {
        if(coll.gameObject.CompareTag("Player"))
        {
            Game_Manager.instance.current_Status = Game_Manager.GameStatus.Game_Complete;
        }
    }
}
