using UnityEngine;

/// <summary>
/// On the Bite and Claw objects. Their colliders are enabled by the attack's animation events; a
/// person they touch dies, and the manager counts the kill at the person's place.
/// </summary>
public class Weapon : MonoBehaviour {

	private GameManager manager;

	void Start () {
		manager = GameObject.Find("Manager").GetComponent<GameManager>();
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Enemy") {
			other.GetComponentInChildren<EnemyActivator>().Die();
			manager.KilledEnemy(other.transform.position);
		}
	}
}
