/*
 * On each collision, at most once per half second of level time, spawns hitParticlePrefab at every
 * contact point and destroys each copy after two seconds; a collider whose name contains "Finish"
 * spawns nothing but still uses up that half-second window.
 */
using UnityEngine;


public class CarRayControl : MonoBehaviour
{
	public GameObject car;
	public bool carInAir;
	public Animator Playeranimator;
	public float minx;
	public float maxX;

	float movementonAir;

	public GameObject hitParticlePrefab;
	float moveHorizontal;
	float lastOpenTime;
	float lastHitSoundTime;

	void Start ()
	{

	}

	void OnCollisionEnter (Collision info)
	{
		if (Time.timeSinceLevelLoad - lastHitSoundTime > 0.5f) {
			lastHitSoundTime = Time.timeSinceLevelLoad;
		
			if (info.collider.name.Contains ("Finish")) {
				return;
			}

			foreach (ContactPoint contact	in info.contacts) {
			
				GameObject particle = (GameObject)Instantiate (hitParticlePrefab, contact.point, Quaternion.identity);
				Destroy (particle, 2f);

			}
			
		}
		

	}
}
