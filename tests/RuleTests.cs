/*
 * Checks what the jobs rest on: progress carried from one host process to the next, the types the
 * preference serializer reads back, which stage is listed, and the merge, arithmetic, clear and
 * portal rules on seeded levels. Most tests run in process through Play, while one starts the
 * built host twice as child processes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

/// <summary>Progress across launches, and the rules that the jobs rest on.</summary>
public class RuleTests
{
	/// <summary>
	/// An empty serializable type from outside the game, used only to check that it cannot be read
	/// back.
	/// </summary>
	[Serializable]
	public class Foreign
	{
	}

	/// <summary>
	/// Runs the built host with the argument 1, writes the commands, then closes input so the host
	/// reaches its end. Reading all the output before waiting avoids a stall on a full pipe.
	/// </summary>
	static string Launch(string commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll") + " 1")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		using (Process host = Process.Start(start))
		{
			host.StandardInput.Write(commands);
			host.StandardInput.Close();
			string screen = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			return screen;
		}
	}

	[Fact]
	public void ProgressIsKeptForTheNextLaunch()
	{
		Engine.Reset();
		Launch("tap RulesButton\nback\ntap StartObject\nwait 1\ndrag 0 1 0 0\nclick UndoButton\nclick TestButton\nwait 1\n");
		string next = Launch("tap StartObject\nwait 1\n");
		// The substring skips any output before the first scene header, and the second launch
		// opens at level 2.
		Assert.StartsWith("== MenuScene ==\nLevelLabel: 2\n", next.Substring(next.IndexOf("==")));
		Assert.DoesNotContain("TutorialText", next);
		Assert.Contains("LevelText: 2\nUndoCount: 9\n", next);
	}

	[Fact]
	public void PreferencesReadBackOnlyAsTheGamesOwnOrCoreTypes()
	{
		Play.Start();
		DataManager.Preference saved = DataManager.GetInstance().GetPreference();
		saved.highestLevel = 7;
		saved.hints = 3;
		saved.newbie = 0;
		DataManager.SavePreference();
		DataManager.LoadPreference();
		DataManager.Preference read = DataManager.GetInstance().GetPreference();
		Assert.NotSame(saved, read);
		Assert.Equal((7, 3, 0), (read.highestLevel, read.hints, read.newbie));
		Assert.Throws<SerializationException>(() => Serializer.Deserialize<object>(Serializer.ObjectToStringSerialize(new Foreign())));
		// A foreign serializable type and System.Version both fail to read back, with
		// SerializationException.
		Assert.Throws<SerializationException>(() => Serializer.Deserialize<object>(Serializer.ObjectToStringSerialize(new Version(1, 2))));
	}

	[Fact]
	public void StageDataListsLevelOneOnly()
	{
		Assert.Equal(new[] { 3 }, DataManager.GetInstance().GetStage(1).dices);
		// Level 2 has no listed stage, so its board comes from generation.
		Assert.Null(DataManager.GetInstance().GetStage(2));
	}

	[Fact]
	public void GeneratedLevelsTurnFeaturesOffBySubLevel()
	{
		Play.Level(20);
		Assert.Empty(GameManager.instance.currentGroundTiles);
		Assert.Empty(GameManager.instance.currentObjects);
		Play.Level(32);
		Assert.Equal(new[] { 6, 6, 6 }, GameManager.instance.goalDices);
		Assert.Empty(GameManager.instance.currentObjects);
		Assert.Equal(6, GameManager.instance.currentGroundTiles.Count);
	}

	[Fact]
	public void OnlyEqualDiceBesideOrAcrossAnAisleMerge()
	{
		Play.Level(1);
		Play.Do("drag 2 0 0 0");
		Assert.Equal((1, 1), (Play.At(0, 0).number, Play.At(2, 0).number));
		Play.Level(14, 1);
		Play.Do("drag 1 1 0 1");
		Assert.Equal((2, 1), (Play.At(0, 1).number, Play.At(1, 1).number));
		Play.Level(23, 2);
		Play.Do("drag 5 4 5 6");
		// With seed 2, two dice two squares apart in a column merge into 3, leaving (5, 4) empty.
		Assert.Equal(3, Play.At(5, 6).number);
		Assert.Null(Play.At(5, 4));
	}

	[Fact]
	public void ADiceOnAnArithmeticDiceTakesItsPlaceOnlyWithinOneToSix()
	{
		Play.Level(14, 5);
		Play.Do("drag 1 1 0 1");
		Assert.Equal(3, Play.At(0, 1).number);
		// The dropped die replaces the arithmetic one and becomes a plain Dice of 3.
		Assert.Equal("Dice", Play.At(0, 1).tag);
		Assert.Null(Play.At(1, 1));
		Play.Level(14, 3);
		Play.Do("drag 2 1 3 1");
		// With seed 3 the drop is refused, and the values 1 and -1 both stay.
		Assert.Equal((1, -1), (Play.At(2, 1).number, Play.At(3, 1).number));
	}

	[Fact]
	public void AllGoalsMetWithDiceLeftOverIsNoClear()
	{
		Play.Level(12, 2);
		Play.Do("drag 1 0 1 1", "wait 1");
		// Every goal is met, but a die left over keeps level 12 from clearing, even after a
		// second.
		Assert.DoesNotContain(" not met;", Play.Screen);
		Assert.Contains(" met but dice left over;", Play.Screen);
		Assert.Contains("LevelText: 12\n", Play.Screen);
	}

	[Fact]
	public void PortalNeedsTwoQuickTapsAndAFreeFarSideAndBlocksInput()
	{
		Play.Level(14, 1);
		// Taps half a second apart are too slow to send the die.
		Play.Do("tap 2 1", "wait 0.5", "tap 2 1", "wait 1");
		Assert.Equal(1, Play.At(2, 1).number);
		Play.Do("tap 2 1", "tap 2 1", "back");
		Assert.StartsWith("== GameScene ==", Play.Screen);
		Play.Do("wait 1", "click UndoButton");
		Assert.Equal(1, Play.At(2, 1).number);
		Assert.Null(Play.At(3, 0));
		Play.Level(14, 4);
		Play.Do("tap 0 0", "tap 0 0", "wait 1");
		// With seed 4 the far side is taken, so neither die moves.
		Assert.Equal((2, 1), (Play.At(0, 0).number, Play.At(2, 0).number));
	}

	[Fact]
	public void UndoWithNothingToTakeBackCostsNoHint()
	{
		Play.Level(1);
		Play.Do("click UndoButton");
		Assert.Contains("UndoCount: 10\n", Play.Screen);
	}
}
