/*
 * Steps through the scene's hint panels, named pan0 upward. CurrentTurn counts from 1: PushRight
 * hides the current panel and advances, and PushLeft steps back and shows that panel again. Both
 * pass over turns whose hint IsGoalTile. SetHints keeps a reversed copy of the list, and SpreadOut
 * shows every panel and returns to turn 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class HintBoard : MonoBehaviour
{
	int Size = 0;
	public List<BoardManager.TurnElement> Hints = null;
	int CurrentTurn = 1;
	List<GameObject> PanList = new List<GameObject>();
	
	void Awake()
	{
	}
	
	public void Init()
	{
		CurrentTurn = 1;
		Size = 0;
		
	}
	
	public void SetHintSize(int size)
	{
		Size = size;
	}
	
	public void SetHints(List<BoardManager.TurnElement> list)
	{
		Hints = new List<BoardManager.TurnElement>(list);
		Hints.Reverse();
	}
	
	public void AnalyzeHintInfo()
	{	
		// Run after SetHintSize. Inserting at the front means a Size of 3 yields pan2, pan1, pan0.
		for(int i = 0 ; i < Size ;  ++ i)
		{
			PanList.Insert(0, GameObject.Find("pan" + i));
		}
	}
	
	public void SpreadOut()
	{
		CurrentTurn = 1;
		for(int i = 0 ; i < PanList.Count ; ++ i)
		{
			PanList[i].SetActive(true);
		}
	}
	
	public void PushLeft()
	{
		if(CurrentTurn == 1)
		{
			return;
		}
		-- CurrentTurn;
		if((CurrentTurn - 1 >= 0 && CurrentTurn - 1 < Size) && (Hints[CurrentTurn - 1].IsGoalTile()))
		{
			PushLeft();
		}
		else
		{
			PanList[CurrentTurn - 1].SetActive(true);
		}
	}
	
	public void PushRight()
	{
		if(CurrentTurn == Size)
		{
			return;
		}
		if((CurrentTurn - 1 >= 0 && CurrentTurn - 1 < Size) && (Hints[CurrentTurn - 1].IsGoalTile()))
		{
			++ CurrentTurn;
			PushRight();
		}
		else
		{
			PanList[CurrentTurn - 1].SetActive(false);
			++ CurrentTurn;
		}
	}
}
