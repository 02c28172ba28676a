using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host afresh and plays typed commands, as a player would.</summary>
static class Play
{
	public static void Start(int seed = 1, Action<DataManager.Preference> saved = null)
	{
		Engine.Reset();
		DataManager.LoadPreference();
		saved?.Invoke(DataManager.GetInstance().GetPreference());
		Host.Start(seed);
	}

	/// <summary>A player who has reached the level starts it from the menu.</summary>
	public static void Level(int level, int seed = 1)
	{
		Start(seed, p => p.highestLevel = level);
		Do("tap StartObject", "wait 1");
	}

	public static void Do(params string[] lines)
	{
		foreach (string line in lines) Assert.Null(Host.Do(line));
	}

	public static string Screen { get { return global::Screen.Text(); } }

	public static Dice[] Dice { get { return GameManager.instance.currentDices.Select(d => d.GetComponent<Dice>()).ToArray(); } }

	public static Dice At(float x, float y)
	{
		return GameManager.instance.FindDiceInitObjectAt(x, y)?.GetComponent<Dice>();
	}
}
