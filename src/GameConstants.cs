/*
 * Static shared values: resource paths for the dice and floor sprites and for the music and sound
 * folders, plus tints. The Vector4 tints feed Dice.SetColor (blue for a valid target, red for an
 * invalid one, white to reset), and the Color32 ones feed GoalDice.
 */
using UnityEngine;

public class GameConstants {
	public static string DICE_IDLE_IMG = "Sprites/diceidle";
	public static string ARITHDICE_IDLE_IMG = "Sprites/arithdiceidle";
	public static string FLOOR_IMG = "Sprites/floor";

	public static string BGM_PATH = "Sounds/BGM/";
	public static string SFX_PATH = "Sounds/SE/";
	//colors
	public static Vector4 COLOR_BLUE = new Vector4(0.66f, 0.75f, 0.96f, 1f);
	public static Vector4 COLOR_RED = new Vector4(0.96f, 0.66f, 0.75f, 1f);
	public static Vector4 COLOR_INIT = new Vector4(1f, 1f, 1f, 1f);

	public static Color32 COLOR_GOALED = new Color32(10, 204, 102, 255);
	public static Color32 COLOR_NOT_GOALED = new Color32(153, 153, 153, 122);
	public static Color32 COLOR_GOALED_BUT_LEFT = new Color32(204, 51, 51, 122);

}
