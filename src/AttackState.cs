using UnityEngine;

/// <summary>
/// On the attack states of the player's animator: when an attack state ends, the player can attack
/// again.
/// </summary>
public class AttackState : StateMachineBehaviour {

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.GetComponent<Player>().canAttack = true;
	}
}
