using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowGoals : MonoBehaviour // GoalDice 클래스 관리자
{
	TextMesh textMesh; // TextMesh
	public GameObject dicePrefab; // GoalDice 의 프리팹
	public List<GameObject> goalPanDices; // 칸 목표 GoalDice 리스트

	void Start() // ShowGoals 시작 함수 
	{
		GameObject textObj = GameObject.FindGameObjectWithTag("UI_LevelText"); // Tag는 인스펙터에서, 직접 "UI_LevelText" 이거 적은 거
		textMesh = textObj.GetComponent<TextMesh>();
		textMesh.text = SceneMaterialManager.instance.selectedLevel + string.Empty; // 텍스트에 현재 레벨숫자 보여줌.
        // At level 50 and above the label also shows "(50+)".
        if(SceneMaterialManager.instance.selectedLevel >= 50) textMesh.text = textMesh.text + "\n(50+)"; // 50레벨 이상은 50레벨+로 표시함.
	}

	void Update() // ShowGoals 업데이트 함수
	{
	}

	/// <summary>
	/// Builds one GoalDice per target number in a row spaced 1 unit apart. For example, 3 goals
	/// give orgX = 0, so they sit at x = 0, 1, 2, y = -1 under this object.
	/// </summary>
	public void initiate(List<int> list) // 인자로 받아온 리스트를 이용해 GoalDice 개체 생성
	{	
		// Calling this again makes a new list, but goal dice created earlier stay under this
		// object.
		goalPanDices = new List<GameObject>(); 
		float orgX = 1f - 0.5f*(list.Count-1); // X 값 계산, (0.5 * (GoalDice_List_Count - 1)) units * 가로 바둑판 칸 갯수 들어가야 함.
		
		for(int i = 0; i < list.Count; i++) // GoalDice 개체 생성 실행 - GoalDice_List_Count 만큼
		{
			GameObject clone = Instantiate(dicePrefab, new Vector3(0, 0), Quaternion.identity); // Instatiate()로 생성
			goalPanDices.Add(clone); // ShowGoals goalPanDices 리스트에 추가
			clone.transform.SetParent(transform); // 위치 조정
			clone.transform.localPosition = new Vector2(orgX +i*1, -1f); 
			clone.GetComponent<GoalDice>().SetNumber(list[i]); // GoalDice 생성하면서 현재 숫자 인자로 바로 설정
		}
		
		CheckStageClear(); // 생성을 다 한 이후 전체 골 -> 골 같은 시각화 작업 돌림.
	}

	public void RefreshGoalDices()
	{
	}

	/// <summary>
	/// Returns true only when every goal is matched and the board holds exactly as many dice as
	/// there are goals. Each call also updates the goaled and not-goaled marks.
	/// </summary>
	public bool CheckStageClear() // 스테이지 클리어 판단
	{
		List<int> goalDices = GameManager.instance.goalDices; // goalDices List를 통해 찾아간 goalDices 에서 숫자들을 가져옴.
		if(goalDices == null || goalDices.Count == 0){ // 빈 goalDices (숫자) 는 레벨클리어 판단이 필요없음.
            return false;
        }
		
		List<GameObject> pandices = GameManager.instance.currentDices; // 판에 놓여있는 dice들의 리스트; GameManager에 있음.
		int currentDicesCount = pandices.Count; // pan dices count : 판에 놓인 다이스 갯수.
		int goalDicesCount = goalPanDices.Count; // goal pan dices count --> goal 판에 놓여있는 dice들 숫자.

		List<GameObject> restDices = new List<GameObject>(goalPanDices); // GoalDice 리스트 복사


		for(int i = 0; i < currentDicesCount; i++){
			int currentDiceNumber = pandices[i].GetComponent<Dice>().GetNumber();
			// Arithmetic dice never match a goal, but they still count toward the board total used
			// below.
			if(pandices[i].tag == "ArithDice") continue;
			for(int j = 0; j < restDices.Count; j++){
				if(currentDiceNumber == restDices[j].GetComponent<GoalDice>().number){
					restDices[j].GetComponent<GoalDice>().SetGoaled(); // 원하는 숫자의 요소에 SetGoaled 적용
					// Each board die consumes at most one goal, so duplicate goal numbers need
					// duplicate dice.
					restDices.RemoveAt(j);
					break;
				}
			}
			if(restDices.Count == 0){ // 모든 goaldice 목표 항목을 달성함.
				// Extra dice on the board block the clear, even when every goal is covered.
				if(currentDicesCount == goalDicesCount) {
					return true;} // 스테이지 클리어
				else{ // 판의 다이스가 goaldice 보다 많을 때 전체 항목을 not enough로 표시.
					// Every goal is then marked not enough, overriding the goaled marks set
					// earlier in this pass.
					restDices = new List<GameObject>(goalPanDices); // GoalDice 리스트 복사
					for(int j = 0; j < restDices.Count; j++){
						restDices[j].GetComponent<GoalDice>().SetNotEnough();
					}
					return false;
				}
			} 
		}

		for(int i = 0; i < restDices.Count; i++){ // 남은 goaldice 항목은 미달성 처리
			restDices[i].GetComponent<GoalDice>().SetNotGoaled();
		}
    	return false;
	}
}
