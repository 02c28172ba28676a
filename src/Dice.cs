/*
 * A board die that grows in from zero scale after Start and shows its number and drag pose through
 * Animator parameters. currentPosition holds its logical cell, which stays apart from the
 * transform while the die is dragged. Merge absorbs a neighbour. It pushes a DiceHistory onto
 * GameManager.instance.historyStack before changing the number and erasing the other die, so Undo
 * can restore both. Interact tints the sprite by the same rules while colliders overlap, and
 * CanMove supplies the reach test for both.
 */
using UnityEngine;

public class Dice : MonoBehaviour {
	protected Animator animator;
	protected SpriteRenderer spriteRenderer;

	public int number = 1;
	/// <summary>
	/// Logical board cell of the die. The transform moves freely during a drag, so CanMove and the
	/// history records read this value, which AdjustPosition refreshes after a real move.
	/// </summary>
	public Vector3 currentPosition = new Vector3();
	private bool isArithDice = false;	
	private bool created = false;

	void Start () {
		animator = GetComponent<Animator>();
		// number is read here, so a value set by Initiate before Start reaches the animator. After
		// Start, Initiate alone does not change the sprite.
		animator.SetInteger("Number", number);
		spriteRenderer = GetComponent<SpriteRenderer>();
		currentPosition = transform.position;

		if(transform.tag == "ArithDice") {
			isArithDice = true;
		}

		transform.localScale = new Vector3(0f, 0f, 0f);

		created = true;
	}

	public void AdjustPosition() {
		currentPosition = transform.position;
	}
	
	void Update () {
		if(created) {
			Vector3 scale = transform.localScale;
			// Grows 0.05 per frame, so from zero it reaches full size in about 20 frames. The snap
			// to exactly 1 drops float drift.
			transform.localScale = new Vector3(scale.x + 0.05f, scale.y + 0.05f, scale.z + 0.05f);
			if(transform.localScale.x >= 1) {
				created = false;
				transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
	}

	public void Initiate(int number) {
		this.number = number;
	}

	public int GetNumber() {
		return number;
	}

	public void SetWay(int way){
		if(!isArithDice)
			animator.SetInteger("Way", way);
	}

	public void SetTrigger(string trigger){
		animator.SetTrigger(trigger);
	}

	/// <summary>
	/// Absorbs other into this die and returns true, or returns false with nothing changed. Two
	/// plain dice need equal numbers below 6 and give number + 1. A plain die and an arith die need
	/// a sum from 1 to 6. With reversed, this die also moves into other's cell: a plain 2 dropped
	/// on an arith 3 becomes a 5 where the arith die was.
	/// </summary>
	public bool Merge(Transform other, bool reversed = false) {
		if(other.tag != "Dice" && other.tag != "ArithDice") {
			return false;
		}
		//arithdice only use ASD
		if(transform.tag == "ArithDice" && other.tag == "ArithDice") {
			return false;
		}
		Dice otherDice = other.gameObject.GetComponent<Dice>();
		if(transform.tag == "Dice" && other.tag == "Dice") {
			if(otherDice.GetNumber() == number && number != 6 && CanMove(other)) {
				// The record is pushed before anything changes. curr is the survivor and other is
				// the erased die, which is what Undo needs to respawn both.
				DiceHistory newHistory = new DiceHistory();
				newHistory.currDiceNumber = number;
				newHistory.currDicePos = currentPosition;
				newHistory.otherDiceNumber = otherDice.number;
				newHistory.otherDicePos = otherDice.currentPosition;
				newHistory.type = DiceHistory.HistoryType.Merge;
				GameManager.instance.historyStack.Push(newHistory);

				animator.SetInteger("Number", ++number);
				GameManager.instance.EraseDice(other.gameObject);
				if(GameManager.instance.managerWorking){
					GameManager.instance.managerWorking = false;
				}
				return true;
			}
		} else {
			if(otherDice.GetNumber() + number > 0 && otherDice.GetNumber() + number < 7 && CanMove(other)) {
				DiceHistory newHistory = new DiceHistory();
				
				newHistory.type = DiceHistory.HistoryType.Merge;
				
				// The survivor ends up in other's cell. That cell and the arith die that sat there
				// are recorded as curr, because Undo looks for the survivor at currDicePos.
				if(reversed) {
					newHistory.currDiceNumber = otherDice.number;
					newHistory.currDicePos = otherDice.currentPosition;
					newHistory.currDiceKind = DiceHistory.ObjectKind.ArithDice;
					newHistory.otherDiceNumber = number;
					newHistory.otherDicePos = currentPosition;
					newHistory.otherDiceKind = DiceHistory.ObjectKind.Dice;
				}
				else {
					newHistory.currDiceNumber = number;
					newHistory.currDicePos = currentPosition;
					newHistory.otherDiceNumber = otherDice.number;
					newHistory.otherDicePos = otherDice.currentPosition;
					newHistory.otherDiceKind = DiceHistory.ObjectKind.ArithDice;
				}
				GameManager.instance.historyStack.Push(newHistory);

				animator.SetInteger("Number", otherDice.GetNumber() + number);
				number += otherDice.GetNumber();
				if(reversed) {
					transform.position = other.transform.position;
					AdjustPosition();
					SetWay(0);
				}
				GameManager.instance.EraseDice(other.gameObject);
				if(GameManager.instance.managerWorking){
					GameManager.instance.managerWorking = false;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Records a portal move. Undo erases the die found at the destination and respawns it at the
	/// origin with the same number.
	/// </summary>
	public void CreateTransportHistory(float fromX, float fromY, float toX, float toY) {
		DiceHistory newHistory = new DiceHistory();
		newHistory.currDiceNumber = number;
		newHistory.currDicePos = new Vector2(fromX, fromY);
		newHistory.otherDiceNumber = number;
		newHistory.otherDicePos = new Vector2(toX, toY);
		newHistory.type = DiceHistory.HistoryType.Move;
		if(transform.tag == "ArithDice") {
			newHistory.currDiceKind = DiceHistory.ObjectKind.ArithDice;
			newHistory.otherDiceKind = DiceHistory.ObjectKind.ArithDice;
		}
		GameManager.instance.historyStack.Push(newHistory);
	}

	/// <summary>
	/// Tints blue while hovering over a valid target and red otherwise; it mirrors Merge's rules.
	/// </summary>
	public void Interact(Transform other) {
		if(other.tag != "Dice" && other.tag != "ArithDice") {
			return;
		}
		if(transform.tag == "ArithDice" && other.tag == "ArithDice") {
			return;
		}
		if(CanMove(other)) {
			Dice otherDice = other.gameObject.GetComponent<Dice>();
			if(transform.tag == "Dice" && other.tag == "Dice") {
				if(otherDice.GetNumber() == number && number != 6) {
					SetColor(GameConstants.COLOR_BLUE);
					return;
				}
			} else {
				if(otherDice.GetNumber() + number < 7 && otherDice.GetNumber() + number > 0) {
					SetColor(GameConstants.COLOR_BLUE);
					return;
				}
			}
		}
		SetColor(GameConstants.COLOR_RED);
	}

	void OnTriggerStay2D(Collider2D other) {
		if(other.tag == "Dice" || other.tag == "ArithDice") {
			Interact(other.transform);
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if(other.tag == "Dice" || other.tag == "ArithDice") {
			SetColor(GameConstants.COLOR_INIT);
		}
	}

	public void SetColor(float r, float g, float b, float a) {
		spriteRenderer.material.color = new Vector4(r,g,b,a);
	}

	public void SetColor(Vector4 color) {
		spriteRenderer.material.color = color;
	}

	//initial condition = 최단거리 1칸
	public bool CanMove(Transform t) {
		if(t.tag == "Dice" || t.tag == "ArithDice") {
			Dice otherDice = t.gameObject.GetComponent<Dice>();
			Vector3 otherPosition = otherDice.currentPosition;

			float distance = Vector3.Distance(otherPosition, currentPosition);

			if(distance <= 1.0f) {
				return true;
			}
			if(distance == 2.0f) {
				//check center object is aisle?
				Vector3 halfStep = (otherPosition - currentPosition) / 2;
				Vector3 center = currentPosition + halfStep;

				// Cells lie on integer coordinates, so the cast centre is the middle cell. With no
				// tile there, the jump is refused.
				BoardManager.Tile centerObject = GameManager.instance.boardManager.GetObjectTileXY((int)center.x, (int)center.y);

				if(centerObject == null) {
					return false;
				}
				if(halfStep == Vector3.up || halfStep == Vector3.down) {
					if(centerObject.type == BoardManager.Tile.Type.AisleVert) {
						return true;
					}
				}
				if(halfStep == Vector3.left || halfStep == Vector3.right) {
					if(centerObject.type == BoardManager.Tile.Type.AisleHorz) {
						return true;
					}
				}
			}

			return false;
		}
		return false; 
	}
}
