/*
 * One undo entry pushed by Dice and popped by GameManager.Undo: the numbers, cells and kinds of
 * the kept die (curr) and of the other die or the destination.
 */
using UnityEngine;

public class DiceHistory {
	public enum HistoryType {
		None,
		Merge,
		Move,
		Split
	}

	public enum ObjectKind {
		None,
		Dice,
		ArithDice
	}

	public int otherDiceNumber = 1;
	public int currDiceNumber = 1;
	public Vector2 otherDicePos = new Vector2();
	public Vector2 currDicePos = new Vector2();
	public HistoryType type = HistoryType.None;
	public ObjectKind currDiceKind = ObjectKind.Dice;
	public ObjectKind otherDiceKind = ObjectKind.Dice;

}
