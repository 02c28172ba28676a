using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The screen as text: the scene, the visible labels, the board and the goals, the hint board while it is up, and
/// the visible buttons and tappable objects with their sprites.
/// </summary>
public static class Screen
{
	public static string Text()
	{
		StringBuilder s = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
		List<GameObject> shown = Engine.Objects().Where(g => g.activeInHierarchy).ToList();
		foreach (GameObject g in shown)
		{
			string text = g.GetComponent<TextMesh>()?.text ?? g.GetComponent<Text>()?.text;
			if (!string.IsNullOrEmpty(text)) s.Append(g.name + ": " + text.Replace("\n", " ") + "\n");
		}
		GameManager game = GameManager.instance;
		if (game != null && game.currentDices != null && GameObject.Find("Board") != null) Board(s, game);
		if (game != null && game.hintBoard.activeInHierarchy) Hints(s, game);
		foreach (GameObject g in shown)
		{
			Sprite art = g.GetComponent<Image>()?.sprite;
			if (g.GetComponent<BoxCollider2D>() != null && g.GetComponent<Dice>() == null) art = g.GetComponent<SpriteRenderer>().sprite;
			else if (g.GetComponent<Button>() == null) continue;
			s.Append(g.name + " (" + g.transform.position.x + ", " + g.transform.position.y + ") " + art?.name + "\n");
		}
		return s.ToString();
	}

	static (int, int) Cell(GameObject g)
	{
		return ((int)Mathf.Round(g.transform.position.x), (int)Mathf.Round(g.transform.position.y));
	}

	static void Grid(StringBuilder s, int size, Dictionary<(int, int), string> cells)
	{
		for (int y = size - 1; y >= 0; y--)
		{
			s.Append(y + " |");
			for (int x = 0; x < size; x++) s.Append(cells.TryGetValue((x, y), out string cell) ? cell : " .  ");
			s.Append("\n");
		}
		s.Append("   " + string.Concat(Enumerable.Range(0, size).Select(x => " " + x + "  ")) + "\n");
	}

	/// <summary>Each cell: a dice's number (an arithmetic dice's with its sign) or an aisle, b or r for a blue or red tint, and a portal's pair letter.</summary>
	static void Board(StringBuilder s, GameManager game)
	{
		BoardManager.Tile[,] ground = game.boardManager.groundTiles;
		Dictionary<(int, int), string> cells = new Dictionary<(int, int), string>();
		Dictionary<BoardManager.Tile, char> pairs = new Dictionary<BoardManager.Tile, char>();
		foreach (GameObject o in game.currentObjects) cells[Cell(o)] = o.name.StartsWith("AisleHorz") ? " =  " : " |  ";
		foreach (GameObject d in game.currentDices)
		{
			int n = d.GetComponent<Dice>().GetNumber();
			Color tint = d.GetComponent<SpriteRenderer>().material.color;
			cells[Cell(d)] = (d.tag == "ArithDice" ? n.ToString("+0;-0") : " " + n) + (tint == GameConstants.COLOR_BLUE ? "b" : tint == GameConstants.COLOR_RED ? "r" : " ") + " ";
		}
		foreach (GameObject p in game.currentGroundTiles)
		{
			(int x, int y) = Cell(p);
			BoardManager.Tile tile = ground[x, y];
			if (!pairs.ContainsKey(tile)) pairs[tile] = pairs[tile.otherSide] = (char)('A' + pairs.Count / 2);
			string cell = cells.TryGetValue((x, y), out string c) ? c : " .  ";
			cells[(x, y)] = cell.Substring(0, 3) + pairs[tile];
		}
		s.Append("board:\n");
		Grid(s, ground.GetLength(0), cells);
		ShowGoals goals = GameObject.Find("ShowGoals")?.GetComponent<ShowGoals>();
		if (goals == null) return;
		s.Append("goals:");
		foreach (GameObject g in goals.goalPanDices)
		{
			Color mark = g.GetComponent<SpriteRenderer>().material.color;
			s.Append(" " + g.GetComponent<GoalDice>().number + (mark == GameConstants.COLOR_GOALED ? " met" : mark == GameConstants.COLOR_GOALED_BUT_LEFT ? " met but dice left over" : " not met") + ";");
		}
		s.Append("\n");
	}

	/// <summary>Each cell shows the step on top: a dice, an arithmetic dice, the floor (.) or a portal (P).</summary>
	static void Hints(StringBuilder s, GameManager game)
	{
		Dictionary<(int, int), SpriteRenderer> top = new Dictionary<(int, int), SpriteRenderer>();
		foreach (GameObject g in Engine.Objects().Where(g => g.activeInHierarchy && g.name.StartsWith("EmptyTile")))
		{
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (!top.TryGetValue(Cell(g), out SpriteRenderer under) || under.sortingOrder < r.sortingOrder) top[Cell(g)] = r;
		}
		Dictionary<(int, int), string> cells = new Dictionary<(int, int), string>();
		foreach (var (cell, r) in top)
		{
			string[] art = r.sprite.name.Split('_');
			int frame = art.Length > 1 ? int.Parse(art[1]) : 0;
			cells[cell] = art[0] == "diceidle" ? " " + (frame + 1) + "  " : art[0] == "arithdiceidle" ? (frame < 3 ? frame + 1 : 4 - frame).ToString("+0;-0") + "  " : art[0] == "Portal" ? " P  " : " .  ";
		}
		s.Append("hint board:\n");
		Grid(s, game.boardManager.groundTiles.GetLength(0), cells);
	}
}
