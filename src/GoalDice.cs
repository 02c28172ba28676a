/*
 * One face of the goal panel. SetNumber stores the value and sets the Animator's Number parameter,
 * and the three setters tint the sprite with the GameConstants colours for goaled, not goaled and
 * not enough.
 */
using UnityEngine;

public class GoalDice : MonoBehaviour {
	Animator animator;
	SpriteRenderer spriteRenderer;
	public int number = 1;
	void Awake() {
		animator = GetComponent<Animator>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void Start () {
	}
	
	void Update () {
	}

	public void SetNumber(int num) {
		number = num;
		animator.SetInteger("Number", num);
	}
	
	public void SetGoaled() {
		spriteRenderer.material.color = GameConstants.COLOR_GOALED;
	}
	public void SetNotGoaled() {
		spriteRenderer.material.color = GameConstants.COLOR_NOT_GOALED;
	}
	public void SetNotEnough() {
		spriteRenderer.material.color = GameConstants.COLOR_GOALED_BUT_LEFT;
	}
}
