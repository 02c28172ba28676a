using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour  
{
	TextMesh textMesh; // TextMesh
	int selectedLevel; // 선택된 레벨

	private void Start() // MainMenu 시작 함수 
	{
		textMesh = GetComponentInChildren<TextMesh>();
		selectedLevel = SceneMaterialManager.instance.selectedLevel;
		// The label shows the level carried over from the last selection, which on first launch is
		// the highest level reached.
		textMesh.text = selectedLevel + string.Empty;
	}

	public void GoToGameScene() // 게임씬으로 가기
    { 
        SceneMaterialManager.instance.selectedLevel = selectedLevel;
        SceneManager.LoadScene("GameScene"); 
    }

	public void LevelChange(GameObject button)	 // 레벨 변화 함수
	{
		if (button.name == "LeftButton")	 // 왼쪽버튼
		{
			if (selectedLevel > 1){ // 레벨 숫자 변화 : 최저 레벨은 1
				selectedLevel--;
			}
		}
		else if (button.name == "RightButton")	// 오른쪽버튼
		{
			// The right button stops at the highest level reached, so unplayed levels cannot be
			// picked; the left button stops at 1.
			if (PreferenceManager.instance.GetHighestLevel() > selectedLevel){ // 레벨 숫자 변화 : 최고 레벨은 highestLevel
				selectedLevel++;
			}	
		}
		textMesh.text = selectedLevel+string.Empty; // 텍스트 변경
	}

	void Update() // MainMenu 업데이트 함수
	{
		// Only on Android does the back key quit the app from the menu.
		if (Application.platform == RuntimePlatform.Android) // 안드로이드 종료 버튼 처리
		{
			if (Input.GetKey(KeyCode.Escape)) 
			{
				Application.Quit();
			}
		}
	}
}
