/*
 * Destroys itself once it leaves the play area and reacts to contact with the hero's children.
 * Start reads index.yusyaObject, so index must be assigned before the first frame.
 */
using UnityEngine;

public class enemy : MonoBehaviour
{

	public IndexScene index;
	Transform target;
	int enemyModeNum = 0;
	int moveNum = 0;
	float runSpeed = 0.5f;
	float walkSpeed = 0.5f;

	void Start ()
	{
		target = index.yusyaObject.transform;
	}

	void Update ()
	{
		if (moveNum == 0) {
			// Removes the object once it passes local x -800 or local z 10000, and only while
			// moveNum is 0.
			if (this.transform.localPosition.x < -800f || this.transform.localPosition.z > 10000f) {
				GameObject.Destroy (gameObject);
			}
		}
	}

	void OnCollisionEnter (Collision collision)
	{
		attackEnemyFunction (collision);
	}

	void OnCollisionStay (Collision collision)
	{
		attackEnemyFunction (collision);
	}

	void attackEnemyFunction (Collision collision)
	{
		// A top-level object such as the ground has no parent and is not the hero.
		if (collision.gameObject.transform.parent != null && collision.gameObject.transform.parent.name == "yusya") {
		}
	}

	void OnCollisionExit (Collision collision)
	{
		// Ending any contact resets enemyModeNum to 0.
		enemyModeNum = 0;
	}
}
