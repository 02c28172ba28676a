/*
 * Drags dice with the mouse or a touch and ignores all input while managerWorking is set. Pressing
 * over a die picks it up, and holding moves it with the grab offset and sets its Way pose from the
 * drag direction. Releasing tries merges with overlapping dice, or else snaps the die back. A
 * quick second release on a portal cell sends the die through when the far side is empty.
 */
using UnityEngine;


using UnityEngine.UI;
using UnityEngine.Advertisements;

public class InputManager : MonoBehaviour {
	bool draggingItem = false;
	GameObject draggedObject = null;
	Vector2 touchOffset;

	Vector3 initialPosition = new Vector3();

	/// <summary>
	/// Time of the last release that neither merged nor teleported. A second release within 0.5 s
	/// of it counts as a double tap.
	/// </summary>
	float firstTouch = -1;

	void Update () {
		if(!GameManager.instance.managerWorking) {
			if(HasInput) {
				DragOrPickUp();
			} else if(draggingItem) {
				DropItem();
			}
		}
	}
    Vector2 CurrentTouchPosition {
        get {
			return Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

	void DragOrPickUp() {
		var inputPosition = CurrentTouchPosition;

		if(draggingItem) {
			draggedObject.transform.position = inputPosition + touchOffset;
			draggedObject.GetComponent<Dice>().SetWay(GetDiceForm(initialPosition, draggedObject.transform.position));
			
		} else {
			// Casts a 0.5-long ray from the pointer and takes the first hit. Only dice can be
			// picked up.
			RaycastHit2D[] hit = Physics2D.RaycastAll(inputPosition, inputPosition, 0.5f);
			
			if(hit.Length > 0 && !GameManager.instance.managerWorking) {
				RaycastHit2D closestHit = hit[0];

				if(closestHit.transform != null) {
					if(closestHit.transform.tag == "Dice" || closestHit.transform.tag == "ArithDice") {
						draggingItem = true;
						draggedObject = hit[0].transform.gameObject;
						initialPosition = hit[0].transform.position;
						// Draws the held die above the others and enlarges it. DropItem restores
						// sort order 0 and scale 1.
						draggedObject.GetComponent<SpriteRenderer>().sortingOrder = 1;
						touchOffset = (Vector2)hit[0].transform.position - inputPosition;
						draggedObject.transform.localScale = new Vector3(1.2f, 1.2f, 1);
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// The larger axis wins, and moves under 0.3 count as none: a drag of (0.5, 0.2) gives 6, (0.1,
	/// -0.4) gives 2, and (0.2, 0.1) gives 0.
	/// </summary>
	int GetDiceForm(Vector3 origin, Vector3 current) {
		Vector2 diff = current - origin;
		if(Mathf.Abs(diff.x) >= Mathf.Abs(diff.y)) {
			if(diff.x >= 0.3f) {
				return 6;
			} else if(diff.x <= -0.3f) {
				return 4;
			}
		} else {
			if(diff.y >= 0.3f) {
				return 8;
			} else if(diff.y <= -0.3f) {
				return 2;
			}
		}
		return 0;
	}

	bool HasInput {
		get { return Input.GetMouseButton(0); }
	}

	void DropItem() {
		if(draggedObject != null)
			draggedObject.GetComponent<SpriteRenderer>().sortingOrder = 0;
		draggingItem = false;
		
		draggedObject.transform.localScale = new Vector3(1, 1, 1);

		RaycastHit2D[] hit = Physics2D.RaycastAll(draggedObject.transform.position, 
												  draggedObject.transform.position, 
												  0.5f);
		bool merged = false;
		if(hit != null) {
			for(int i = 0 ; i < hit.Length ; ++ i) {
				if(hit[i].transform != draggedObject.transform) 
				{
					if(hit[i].transform.tag == "Dice" || hit[i].transform.tag == "ArithDice") 
					{
						// An arith die under the drop is absorbed by the dragged die, which moves
						// into its cell. A plain die under the drop absorbs the dragged one. Each
						// hit is tried, and CheckState runs after every merge.
						if(hit[i].transform.tag == "ArithDice") {
							if(draggedObject.transform.GetComponent<Dice>().Merge(hit[i].transform, true)) {
								merged = true;
								SoundManager.instance.PlayMergeSfx();
								GameManager.instance.CheckState();
							}
						} else {
							if(hit[i].transform.GetComponent<Dice>().Merge(draggedObject.transform)) {
								merged = true;
								SoundManager.instance.PlayMergeSfx();
								GameManager.instance.CheckState();
							}
						}
					}
				}
			}
		}
		if(!merged) {
			//return to initial position
			draggedObject.transform.position = initialPosition;
			draggedObject.GetComponent<Dice>().SetWay(0);
			//transport
			if(Time.time < 0.5f + firstTouch) {

				// Rounded to whole cells because the finders compare coordinates exactly.
				float x = Mathf.Round(initialPosition.x);
				float y = Mathf.Round(initialPosition.y);
				GameObject initObj = GameManager.instance.FindGroundInitObjectAt(x, y);

				if(initObj != null) {
					if(initObj.tag == "Portal") {
						
						BoardManager.Tile info = GameManager.instance.boardManager.groundTiles[(int)x, (int)y];
						if(info != null) {
							BoardManager.Tile infoOtherSide = info.otherSide;
							if(infoOtherSide != null) {
								GameObject otherSideObj = GameManager.instance.FindDiceInitObjectAt(infoOtherSide.x, infoOtherSide.y);

								// Teleports only into an empty cell. The Move history is pushed
								// before the coroutine starts, and merged is set so firstTouch is
								// not reset.
								if(otherSideObj == null) {
									merged = true;
									Dice d = draggedObject.GetComponent<Dice>();
									d.CreateTransportHistory(d.currentPosition.x, d.currentPosition.y, infoOtherSide.x, infoOtherSide.y);
									StartCoroutine(GameManager.instance.TransportDice(draggedObject, info));
								} else {
									//otherside가 막혀있는 상황이지만 사용자의 편의를 위해 컷
								}
							}
						}
					}
				}
			}

			if(!merged) {
				firstTouch = Time.time;
			}
		}
	}
}
