/*
 * Each test starts the host through Play with a fresh engine and a reloaded preference, which the
 * saved callback may edit first. It then types player commands and checks the printed screen, the
 * sprite names and GameManager state. Play.Level sets the highest level and opens that level from
 * the menu, and any command the host rejects fails the test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of JOBS.md, played through the host's scenes.</summary>
public class JobTests
{
	static string Sprite(string name)
	{
		return GameObject.Find(name).GetComponent<SpriteRenderer>().sprite.name;
	}

	[Fact]
	public void MenuOnLaunchShowsTheLevelAndTheGuidePulsesForANewPlayer()
	{
		Play.Start();
		Assert.Contains("LevelLabel: 1\n", Play.Screen);
		// The guide counts as pulsing if its scale changes within a tenth of a second of game
		// time.
		Vector3 size = GameObject.Find("Son").transform.localScale;
		Play.Do("wait 0.1");
		Assert.NotEqual(size, GameObject.Find("Son").transform.localScale);
	}

	[Fact]
	public void ArrowsChooseALevelBetweenOneAndTheHighest()
	{
		Play.Start(saved: p => p.highestLevel = 2);
		Assert.Contains("LevelLabel: 2\n", Play.Screen);
		Play.Do("tap RightButton");
		Assert.Contains("LevelLabel: 2\n", Play.Screen);
		Play.Do("tap LeftButton", "tap LeftButton");
		Assert.Contains("LevelLabel: 1\n", Play.Screen);
		// Pressing on the arrow shows its pressed sprite. Moving off to (2, 3) before release
		// cancels the tap, so the level stays 1 and the sprite returns to idle.
		Play.Do("press 2 1");
		Assert.Equal("arrow pressed", Sprite("RightButton"));
		Play.Do("move 2 3", "release");
		Assert.Contains("LevelLabel: 1\n", Play.Screen);
		Assert.Equal("arrow idle", Sprite("RightButton"));
		Play.Do("tap RightButton");
		Assert.Contains("LevelLabel: 2\n", Play.Screen);
	}

	[Fact]
	public void StartObjectOpensTheChosenLevel()
	{
		Play.Start(saved: p => p.highestLevel = 3);
		Play.Do("tap LeftButton", "tap StartObject", "wait 1");
		Assert.StartsWith("== GameScene ==\nLevelText: 2\n", Play.Screen);
	}

	[Fact]
	public void RulesShowOneTabAtATimeAndEndTheNewPlayerState()
	{
		Play.Start();
		Play.Do("tap RulesButton");
		string[] panels = { "Rule1_Merge", "Rule2_Portal", "Rule3_Aisle", "Rule4_ArithDice" };
		for (int i = 1; i <= 4; i++)
		{
			Play.Do("tap Rule" + i + "Button");
			for (int j = 1; j <= 4; j++)
			{
				// Tapping tab i prints only panel i and turns only button i blue.
				Assert.Equal(i == j, Play.Screen.Contains(panels[j - 1] + ":"));
				Assert.Equal(i == j ? "tab blue" : "tab white", Sprite("Rule" + j + "Button"));
			}
		}
		Play.Do("back");
		Assert.StartsWith("== MenuScene ==", Play.Screen);
		// Opening the rules ends the new-player state, so the guide is gone from the menu.
		Assert.Null(GameObject.Find("TutorialGuide"));
	}

	[Fact]
	public void SoundPlaysTheTracksInTurnAndTheButtonMutes()
	{
		Play.Start();
		AudioSource music = SoundManager.instance.bgmSource, effects = SoundManager.instance.sfxSource;
		string[] tracks = new string[4];
		for (int i = 0; i < 4; i++)
		{
			tracks[i] = music.clip.name;
			// The clip names are sampled 2.5 seconds apart. Three distinct names, with the fourth
			// equal to the first, mean three tracks played in turn before wrapping round.
			Play.Do("wait 2.5");
		}
		Assert.Equal(3, tracks.Distinct().Count());
		Assert.Equal(tracks[0], tracks[3]);
		Play.Do("tap SoundButton");
		Assert.Equal("sound muted", Sprite("SoundButton"));
		Assert.False(music.isPlaying);
		Play.Do("wait 3", "tap SoundButton");
		Assert.Equal("sound on", Sprite("SoundButton"));
		Assert.True(music.isPlaying);
		Play.Do("tap StartObject");
		// Tapping start and making a merge each leave their own effect clip as the last one
		// played.
		Assert.Equal("rpg_system03", effects.clip.name);
		Play.Do("wait 1", "drag 0 1 0 0");
		Assert.Equal("rpg_system01", effects.clip.name);
	}

	[Fact]
	public void BackOnTheMenuQuits()
	{
		bool quit = false;
		Action ended = () => quit = true;
		Play.Start();
		Application.quitting += ended;
		Play.Do("back");
		Application.quitting -= ended;
		Assert.True(quit);
	}

	[Fact]
	public void BoardTakesTheListedStageOrIsGeneratedFromTheLevel()
	{
		Play.Level(1);
		Assert.Equal(new[] { 3 }, GameManager.instance.goalDices);
		// A die of n counts 2^(n-1), so four 1s, two 2s or one 3 all give 4: the dice can merge
		// into exactly the goal 3.
		Assert.Equal(4, Play.Dice.Sum(d => 1 << (d.number - 1)));
		Assert.Contains("goals: 3 not met;", Play.Screen);
		Play.Level(55);
		// With seed 1, generated level 55 has fixed counts of goals, tiles, objects and arithmetic
		// dice.
		Assert.Contains("LevelText: 55 (50+)\n", Play.Screen);
		Assert.Equal(4, GameManager.instance.goalDices.Count);
		Assert.Equal(8, GameManager.instance.currentGroundTiles.Count);
		Assert.Equal(3, GameManager.instance.currentObjects.Count);
		Assert.Equal(3, Play.Dice.Count(d => d.tag == "ArithDice"));
	}

	[Fact]
	public void EqualNeighboursMergeAndTheTargetIsTintedWhileDragging()
	{
		Play.Level(1);
		Play.Do("press 0 1", "move 0 0.6");
		// While the die hovers near (0, 0), the board text tints both the dragged die and its
		// target.
		Assert.Contains(" 1b  1r ", Play.Screen);
		Play.Do("move 0 0", "release");
		Assert.Equal(2, Play.At(0, 0).number);
		Assert.Null(Play.At(0, 1));
		Play.Do("drag 2 0 1 1");
		Assert.Equal(1, Play.At(2, 0).number);
		Assert.Equal(3, Play.Dice.Length);
		Play.At(1, 0).Initiate(6);
		Play.At(2, 0).Initiate(6);
		Play.Do("drag 2 0 1 0");
		Assert.Equal((6, 6), (Play.At(1, 0).number, Play.At(2, 0).number));
	}

	[Fact]
	public void ArithmeticDiceDroppedOnADiceAddsItsValue()
	{
		Play.Level(14, 1);
		Assert.Equal(1, Play.At(2, 0).number);
		Play.Do("drag 2 0 1 0");
		Assert.Equal(2, Play.At(1, 0).number);
		Assert.Null(Play.At(2, 0));
	}

	[Fact]
	public void TwoQuickTapsSendADiceThroughItsPortal()
	{
		Play.Level(14, 1);
		// Taps with no wait between them count as quick, and the following second lets the die
		// reach (3, 0).
		Play.Do("tap 2 1", "tap 2 1", "wait 1");
		Assert.Null(Play.At(2, 1));
		Assert.Equal(1, Play.At(3, 0).number);
		Assert.Equal("rpg_system12", SoundManager.instance.sfxSource.clip.name);
	}

	[Fact]
	public void MeetingEveryGoalClearsTheLevelAndOpensTheNext()
	{
		Play.Level(1);
		Play.Do("drag 0 1 0 0", "drag 2 0 1 0");
		Assert.Contains("goals: 3 not met;", Play.Screen);
		// Level 1 clears in three merges: (0, 1) into (0, 0) gives 2, (2, 0) into (1, 0) gives 2,
		// then the two 2s give the goal 3.
		Play.Do("drag 0 0 1 0");
		Assert.Contains("goals: 3 met;", Play.Screen);
		Assert.Equal(2, PreferenceManager.instance.GetHighestLevel());
		Assert.NotNull(PlayerPrefs.GetString("PLAYER_PREF", null));
		Play.Do("wait 1");
		Assert.Contains("LevelText: 2\n", Play.Screen);
	}

	[Fact]
	public void UndoTakesBackAMergeForAHint()
	{
		Play.Level(1);
		Play.Do("drag 0 1 0 0", "click UndoButton");
		// The undo brings back the four 1s and spends a hint, taking the count from 10 to 9.
		Assert.Equal(new[] { 1, 1, 1, 1 }, Play.Dice.Select(d => d.number));
		Assert.Equal(1, Play.At(0, 1).number);
		Assert.Contains("UndoCount: 9\n", Play.Screen);
	}

	[Fact]
	public void WithNoHintsTheUndoButtonShowsARewardedAd()
	{
		Play.Start(saved: p => p.hints = 0);
		Play.Do("tap StartObject", "wait 1");
		// With no hints left, the undo button shows its ad. Clicking it gives 10 hints back and
		// leaves the manager idle, so input is not left blocked.
		Assert.Contains("UndoButton (4, -3) undo ad\n", Play.Screen);
		Play.Do("click UndoButton");
		Assert.Contains("UndoCount: 10\n", Play.Screen);
		Assert.Contains("UndoButton (4, -3) undo\n", Play.Screen);
		Assert.False(GameManager.instance.managerWorking);
	}

	[Fact]
	public void RetryPutsTheStartingBoardBack()
	{
		Play.Level(1);
		string start = Play.Screen;
		Play.Do("drag 0 1 0 0", "click RetryButton", "wait 1");
		Assert.Equal(start, Play.Screen);
		// Undo right after a retry has nothing to take back, so even the hint count stays
		// unchanged.
		Play.Do("click UndoButton");
		Assert.Equal(start, Play.Screen);
	}

	[Fact]
	public void HintBoardStepsThroughTheSplits()
	{
		Play.Level(1);
		Play.Do("click HintButton");
		string first = Play.Screen;
		Assert.DoesNotContain("board:\n", first.Replace("hint board:", ""));
		Assert.Contains("hint board:\n2 | .   .   .  \n1 | 1   .   .  \n0 | 1   1   1  \n", first);
		// Left on the first step stays put, and two rights reach the step with two 2s.
		Play.Do("click HintLeft");
		Assert.Equal(first, Play.Screen);
		Play.Do("click HintRight", "click HintRight");
		Assert.Contains("hint board:\n2 | .   .   .  \n1 | .   .   .  \n0 | 2   2   .  \n", Play.Screen);
		Play.Do("click HintLeft", "click HintLeft");
		Assert.Equal(first, Play.Screen);
		// The hint button closes the hint board, and after a retry it reopens at the first step.
		Play.Do("click HintRight", "click HintButton");
		Assert.Contains("goals: 3 not met;", Play.Screen);
		Assert.DoesNotContain("hint board", Play.Screen);
		Play.Do("click RetryButton", "click HintButton");
		Assert.Equal(first, Play.Screen);
	}

	[Fact]
	public void MenuButtonOrBackReturnsToTheMenu()
	{
		Play.Level(1);
		Play.Do("click MenuButton");
		Assert.StartsWith("== MenuScene ==\nLevelLabel: 1\n", Play.Screen);
		Play.Do("tap StartObject", "wait 1", "back");
		Assert.StartsWith("== MenuScene ==", Play.Screen);
	}

	[Fact]
	public void TestButtonPassesTheLevel()
	{
		Play.Level(1);
		// The test button clears the level like a win, raising the highest level to 2.
		Play.Do("click TestButton", "wait 1");
		Assert.Contains("LevelText: 2\n", Play.Screen);
		Assert.Equal(2, PreferenceManager.instance.GetHighestLevel());
	}
}
