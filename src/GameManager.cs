/*
 * Singleton holding a level's state: the spawned dice and tiles, the goal faces, the undo stack
 * and the managerWorking flag that blocks input. Setup loads or generates stage data, sizes the
 * map from the goals, centres the camera and has BoardManager build the board and hints before the
 * goal panel is created. Dice push history during play and Undo pops it last-first. CheckState
 * asks the goal panel whether the stage is clear and reloads the scene on the next level.
 * TransportDice animates portal moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
	public static GameManager instance = null;

	public GameObject mainCamera;
	public GameObject hintBoard;
	public GameObject showGoalsPrefab;

	public BoardManager boardManager;
	
	public const int MAP_COLUMN = 8;
	public const int MAP_ROW = 8;
	public const float CAMERA_INITPOS_X = 8;
	public const float CAMERA_INITPOS_Y = 8;

	public List<GameObject> currentDices;
	public List<GameObject> currentFloorTiles;//장치류가 놓일 수 없는 타일
	public List<GameObject> currentGroundTiles;//게임적으로 유의미하지 않은 타일
	public List<GameObject> currentObjects;//보드에 상주하고 있으면서 게임적으로 유의미한 타일 - 만들어진 뒤 변하지 않음
	public List<int> goalDices;
	public DataManager.Stage currentStageInfo;

	/// <summary>
	/// While true, InputManager ignores the pointer, Undo refuses and the Android back key does
	/// nothing. Start clears it once the board is built.
	/// </summary>
	public bool managerWorking = true;

	GameObject goalPan;
	public Stack<DiceHistory> historyStack;
	void Awake() {
		if(instance == null) {
			instance = this;
		}
		else if(instance != this){
			Destroy(this.gameObject);
		}

		historyStack = new Stack<DiceHistory>();
		boardManager = GetComponent<BoardManager>();
	}

	void Start () {
		instance.Setup();
		instance.managerWorking = false;
	}

	void Setup() {
		currentDices = new List<GameObject>();
		currentGroundTiles = new List<GameObject>();
		currentObjects = new List<GameObject>();
		currentFloorTiles = new List<GameObject>();
		
		//SettingBoardInfo
		currentStageInfo = DataManager.GetInstance().GetStage(SceneMaterialManager.instance.selectedLevel);
		// With no stored stage for the level, one is generated from the level number.
		if(currentStageInfo == null) {
			currentStageInfo = CreateStageInfo();
		}
			
		goalDices = new List<int>(currentStageInfo.dices);

		int mapSize = GetMapSize(goalDices, false);
		adjustCameraPosition(mapSize);

		//Start() : 보드 생성
		boardManager.SetupBoard(SceneMaterialManager.instance.selectedLevel, mapSize);
		boardManager.CreateHints();

		createGoalSprite();
	}

	public void adjustCameraPosition(int mapSize) {
		// Centres the camera on cells 0..mapSize-1. For mapSize 5, x = 3.5 - 1.5 = 2, the middle
		// of five cells.
		mainCamera.transform.position = new Vector3((MAP_COLUMN - 1)/2f - (MAP_COLUMN - mapSize)/2f, (MAP_ROW - 1)/2f - (MAP_ROW - mapSize)/2f, -10);
	}

	/// <summary>
	/// Each goal face n costs 2^(n-1) ones, since two equal dice merge into one higher. The side
	/// grows from 3 until side² + 1 covers that count, capped at 8. Goals {4,3} need 8 + 4 = 12
	/// ones; 3² + 1 = 10 is short, so the side is 4.
	/// </summary>
	int GetMapSize(List<int> goalDices, bool suffOption) {
		int onesRequired = 0;
		for(int i = 0 ; i < goalDices.Count; ++ i) {
			onesRequired += (int)Mathf.Pow(2, goalDices[i] - 1);
		}
		int mapSize = 3;
		while(Mathf.Pow(mapSize, 2) + 1 < onesRequired) {
			++ mapSize;
		}
		return (mapSize > 8) ? 8 : mapSize;
	}

	/// <summary>
	/// Builds a stage from the level number: level 37 gives stage 3 and sub-level 7. The stage caps
	/// the aisle and portal counts. The arith rate falls by 5 per stage from 40 and is reset to 10
	/// once it reaches 0.
	/// </summary>
	public DataManager.Stage CreateStageInfo() {
		int level = SceneMaterialManager.instance.selectedLevel; 
		int stage = level / 10;
		int subLevel = level % 10;
		DataManager.Stage newStage = new DataManager.Stage();

		newStage.level = level;
		newStage.aisle = (stage > 3) ? 3 : stage;
		newStage.portal = (stage > 4) ? 4 : stage;
		newStage.maxArithDice = ((stage + 1) > 3) ? 3 : stage;
		newStage.arithDiceRate = 40 - (stage * 5) ;
		if(newStage.arithDiceRate <= 0) {
			newStage.arithDiceRate = 10;
		}
		int diceNumber = stage + 1;
		bool hard = false;
		bool superhard = false;

		// Stage 3 uses three fixed sixes and skips the face split below. Stage 4 and above use
		// four dice.
		if(stage == 3) {
			newStage.dices = new int[3]{6,6,6};
		} else if(stage == 4) {
			newStage.dices = new int[4];
			hard = true;
			diceNumber = 4;
		} else if(stage > 4) {
			newStage.dices = new int[4];
			superhard = true;
			diceNumber = 4;
		} else {
			newStage.dices = new int[diceNumber];
		}

		int minSum = 0;
		int maxSum = 0;
		// haveToSpread reduces to diceNumber, so the sum bands are [4n, 5n-1] and [5n, 6n-1]: for
		// 3 dice, 12..14 or 15..17. Sub-levels 0-4 and stage 4 use the lower band. Sub-levels 5-9
		// and stages above 4 use the upper band.
		int haveToSpread = (6 * diceNumber - (3 * diceNumber + diceNumber)) / 2;
		if(!superhard) {
			if(subLevel < 5 || hard) {
				minSum = 3 * diceNumber + diceNumber;
				maxSum = 3 * diceNumber + diceNumber + haveToSpread - 1;
			} else {
				minSum = 3 * diceNumber + diceNumber + haveToSpread;
				maxSum = 6 * diceNumber - 1;
			}
		} else {
			minSum = 3 * diceNumber + diceNumber + haveToSpread;
			maxSum = 6 * diceNumber - 1;
		}

		// Target sum of all goal faces, chosen in [minSum, maxSum].
		int targetSum = Random.Range(minSum, maxSum + 1);
		if(stage == 3) {
		} else if(targetSum == 6 * diceNumber) {
			for(int i = 0 ; i < diceNumber ; ++ i) {
				newStage.dices[i] = 6;
			}
		} else {
			int diceIndex = 0;
			int remainder = targetSum;
			// Splits targetSum into faces 3..6; if the last remainder exceeds 6 the whole split
			// restarts from targetSum.
			while(diceIndex < diceNumber) {
				// With one die the whole target goes to it, so stage 0 gives a face of 4 or 5.
				if(diceIndex == diceNumber - 1) {
					if(remainder <= 6) {
						newStage.dices[diceIndex] = remainder;
						break;
					} else {
						diceIndex = 0;
						remainder = targetSum;
						continue;
					}
				}

				int face;
				// Draws faces 3..6 (Random.Range's upper bound is exclusive) until the rest
				// averages 3..6 over the dice still to fill. This loop runs only before the last
				// die, so the divisor is at least 1. For 3 dice and a target of 14: 5 leaves 9,
				// then 4 leaves 5, and the last die takes 5.
				while(true) {
					face = Random.Range(3, 7);
					if((remainder - face) < 3) {
						continue;
					}
					if(((float)remainder - face)/(diceNumber - (float)(diceIndex + 1)) > 6) {
						continue;	
					} else if(((float)remainder - face)/(diceNumber - (float)(diceIndex + 1)) < 3) {
						continue;
					}

					break;
				}
				newStage.dices[diceIndex] = face;
				remainder -= face;
				++ diceIndex;
			}
		}

		// Sub-level 0 removes aisles, portals and arith dice. Sub-levels 1 and 5 drop arith dice,
		// 2 and 6 drop aisles, and 3 and 7 drop portals. Sub-levels 4, 8 and 9 keep the stage
		// values.
		switch (subLevel) {
			default :
				break;
			case 0 :
				newStage.aisle = 0;
				newStage.portal = 0;
				newStage.maxArithDice = 0;
				break;
			case 1 :
			case 5 :
				newStage.maxArithDice = 0;
				break;
			case 2 :
			case 6 :
				newStage.aisle = 0;
				break;
			case 3 :
			case 7 :
				newStage.portal = 0;
				break;
		}

		// Applied after the switch, so from stage 4 on the arith-dice cap is 3 on every sub-level.
		if(stage > 3) {
			newStage.maxArithDice = 3;
		}

		return newStage;
	}

	/// <summary>
	/// Rebuilds the board from stored stage data and clears the undo stack.
	/// </summary>
	public void Retry() {
		managerWorking = true;
		historyStack.Clear();
		currentDices = new List<GameObject>();
		currentGroundTiles = new List<GameObject>();
		currentObjects = new List<GameObject>();
		
		boardManager.InstantiateGround();
		boardManager.InstantiateObjects();

		hintBoard.GetComponent<HintBoard>().SpreadOut();
		CheckState();
		managerWorking = false;
	}

	public void createGoalSprite() {
		goalPan = Instantiate(showGoalsPrefab, new Vector3(0,0), Quaternion.identity);
		goalPan.name = "ShowGoals";
		
		GameObject bottomPan = GameObject.Find("BottomBar");
		
		if(bottomPan != null) {
			goalPan.transform.SetParent(bottomPan.transform);
			goalPan.transform.localPosition = new Vector3(1f, 6.25f, 10f);
			goalPan.GetComponent<ShowGoals>().initiate(goalDices);
		}
	}

	public void EraseDice(GameObject obj) {
		if(currentDices != null) {
			currentDices.Remove(obj);
			Destroy(obj);
		}
	}

	/// <summary>
	/// On a clear, the highest unlocked level rises only when the newest level was played.
	/// selectedLevel then advances and the scene reloads after one second, where Setup reads the
	/// new level. managerWorking stays true until then.
	/// </summary>
	public void CheckState() {
		if(goalPan.GetComponent<ShowGoals>().CheckStageClear()) {
			if(SceneMaterialManager.instance.selectedLevel == PreferenceManager.instance.GetHighestLevel()) {
				PreferenceManager.instance.LevelUp();
			}
			SceneMaterialManager.instance.selectedLevel++;
			
			managerWorking = true;
			Invoke("Restart", 1f);
			return;
		}
	}

	void Restart() {
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	void Update() {
		if(Application.platform == RuntimePlatform.Android) {
			if(Input.GetKey(KeyCode.Escape)) {
				if(!managerWorking) {
					SceneManager.LoadScene("MenuScene");
					return;
				}
			}
		}
	}

	/// <summary>
	/// Linear scan with exact float equality, so callers pass coordinates exactly as the objects
	/// were placed. The three finders below work the same way on their own lists.
	/// </summary>
	public GameObject FindFloorInitObjectAt(float x, float y) {
		if(currentFloorTiles == null || currentFloorTiles.Count == 0) {
			return null;
		}
		for(int i = 0 ; i < currentFloorTiles.Count ; ++ i) {
			if(currentFloorTiles[i].transform.position.x == x) {
				if(currentFloorTiles[i].transform.position.y == y) {
					return currentFloorTiles[i];
				}
			}
		}
		return null;
	}

	public GameObject FindGroundInitObjectAt(float x, float y) {
		if(currentGroundTiles == null || currentGroundTiles.Count == 0) {
			return null;
		}
		for(int i = 0 ; i < currentGroundTiles.Count ; ++ i) {
			if(currentGroundTiles[i].transform.position.x == x) {
				if(currentGroundTiles[i].transform.position.y == y) {
					return currentGroundTiles[i];
				}
			}
		}
		return null;
	}

	public GameObject FindBoardObjectAt(float x, float y) {
		if(currentObjects == null || currentObjects.Count == 0) {
			return null;
		}
		for(int i = 0 ; i < currentObjects.Count ; ++ i) {
			if(currentObjects[i].transform.position.x == x) {
				if(currentObjects[i].transform.position.y == y) {
					return currentObjects[i];
				}
			}
		}
		return null;
	}
	
	public GameObject FindDiceInitObjectAt(float x, float y) {
		if(currentDices == null || currentDices.Count == 0) {
			return null;
		}
		for(int i = 0 ; i < currentDices.Count ; ++ i) {
			if(currentDices[i].transform.position.x == x) {
				if(currentDices[i].transform.position.y == y) {
					return currentDices[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Needs an idle manager and a hint count above zero, which this method does not spend. A Merge
	/// record erases the survivor at currDicePos and respawns both recorded dice. A Move record
	/// erases the die at the destination and respawns it at the origin. The click plays even when
	/// the stack is empty.
	/// </summary>
	public bool Undo() {
		if(managerWorking)
			return false;
		if(PreferenceManager.instance.GetHintCount() <= 0) {
			return false;
		}
		
		SoundManager.instance.PlayButtonClickSfx();
		if(historyStack.Count > 0) {
			DiceHistory lastHistory = historyStack.Pop();
			
			if(lastHistory.type == DiceHistory.HistoryType.Merge) {
				GameObject original = FindDiceInitObjectAt(lastHistory.currDicePos.x, lastHistory.currDicePos.y);
				if(original == null) {
					return false;
				}
				EraseDice(original);
				boardManager.InstantiateDice(
					lastHistory.currDicePos.x,
					lastHistory.currDicePos.y, 
					lastHistory.currDiceNumber, 
					lastHistory.currDiceKind
				);
				boardManager.InstantiateDice(
					lastHistory.otherDicePos.x,
					lastHistory.otherDicePos.y, 
					lastHistory.otherDiceNumber, 
					lastHistory.otherDiceKind
				);
				return true;
			} else if(lastHistory.type == DiceHistory.HistoryType.Move) {
				GameObject lastdice = FindDiceInitObjectAt(lastHistory.otherDicePos.x, lastHistory.otherDicePos.y);
				EraseDice(lastdice);
				boardManager.InstantiateDice(
					lastHistory.currDicePos.x,
					lastHistory.currDicePos.y, 
					lastHistory.currDiceNumber, 
					lastHistory.currDiceKind
				);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Blocks input for the whole animation. The die shrinks by 0.1 every 0.03 s until below 0.1,
	/// then jumps to the far portal with currentPosition updated. It then grows past 1.3 and eases
	/// back below 1.1 before snapping to 1.
	/// </summary>
	public IEnumerator TransportDice(GameObject dice, BoardManager.Tile tile) {
		managerWorking = true;

		GameObject portal = instance.FindGroundInitObjectAt(tile.x, tile.y);
		GameObject otherside = instance.FindGroundInitObjectAt(tile.otherSide.x, tile.otherSide.y);
		portal.GetComponent<Portal>().Open();
		while(dice.transform.localScale != Vector3.zero) {
			dice.transform.localScale -= new Vector3(0.1f, 0.1f, 0.1f);
			if(dice.transform.localScale.x < 0.1f) {
				break;
			}
			yield return new WaitForSeconds(0.03f);
		}

		dice.transform.localScale = Vector3.zero;
		dice.transform.position = otherside.transform.position;
		portal.GetComponent<Portal>().Close();
		dice.GetComponent<Dice>().AdjustPosition();

		otherside.GetComponent<Portal>().Open();
		otherside.GetComponent<Portal>().Close();

		while(dice.transform.localScale.x < 1.3f) {
			dice.transform.localScale += new Vector3(0.1f, 0.1f, 0.1f);
			yield return new WaitForSeconds(0.03f);
		}
		while(dice.transform.localScale.x > 1.1f) {
			dice.transform.localScale -= new Vector3(0.1f, 0.1f, 0.1f);
			yield return new WaitForSeconds(0.03f);
		}
		dice.transform.localScale = new Vector3(1,1,1);
		managerWorking = false;
		yield return null;
	}

	/// <summary>
	/// Same level advance as CheckState, but managerWorking is cleared at once, so input stays live
	/// during the one-second wait.
	/// </summary>
	public void TEST_FORCE_STAGE_CLEAR() {
		managerWorking = true;
		if(SceneMaterialManager.instance.selectedLevel == PreferenceManager.instance.GetHighestLevel()) {
			PreferenceManager.instance.LevelUp();
		}
		SceneMaterialManager.instance.selectedLevel++;
		Invoke("Restart", 1f);
		managerWorking = false;
		return;
	}
}
