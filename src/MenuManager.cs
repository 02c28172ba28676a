using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// In-game buttons. The hint board and the play UI swap visibility, so the board never sits on top
/// of live dice.
/// </summary>
public class MenuManager : MonoBehaviour
{
	GameObject hintBoard, menuButton, hintButton, undoButton, retryButton, 
			goalsUI, diceBoard; // 인게임 씬에 있는 여러 버튼들 처리, 힌트 UI와 일자 보드

	public Sprite hintOffSprite;
	public Sprite hintOnSprite;

	void Awake() // MenuManager Awake 함수
    {
	}

	void Start() // MenuManager 시작 함수
	{
	}

	public void BackToMenuScene() // 메인메뉴씬으로 돌아가는 버튼에 연결한 함수
	{	
		SoundManager.instance.PlayButtonClickSfx(); //  버튼 효과음 실행
		SceneManager.LoadScene("MenuScene");
	}

	public void RetryCurrentGame() // 다시 시도 버튼 함수
	{
		SoundManager.instance.PlayButtonClickSfx(); // 버튼 효과음 실행
		GameManager.instance.Retry();
	}

	public void Init() // 초기화 함수
	{
		// Lookups run only while a field is still null, so repeat calls keep the objects found on
		// the first call.
		if (hintButton == null) hintButton = GameObject.Find("HintButton");
		if (hintBoard == null) hintBoard = GameManager.instance.hintBoard;
		if (menuButton == null) menuButton = GameObject.Find("MenuButton");
		if (undoButton == null) undoButton = GameObject.Find("UndoButton");
		if (retryButton == null) retryButton = GameObject.Find("RetryButton");
		if (goalsUI == null) goalsUI = GameObject.Find("ShowGoals");
		if (diceBoard == null) diceBoard = GameObject.Find("Board");
	}

	public void PopupHint() // 힌트보드가 활성화되어있지 않으면 힌트보드를 활성화시키고, 활성화되어 있으면 힌트보드를 비활성화시키면서 힌트버튼의 이미지를 ON또는 OFF 형태로 바꿈
	{
		Init();
		// A null hint board takes this branch, and its own SetActive call then throws.
		if (hintBoard == null || !hintBoard.activeInHierarchy) // 힌트보드 활성화
		{
			menuButton.SetActive(false);
			undoButton.SetActive(false);
			retryButton.SetActive(false);
			goalsUI.SetActive(false);
			diceBoard.SetActive(false);
			hintBoard.SetActive(true);
			hintButton.GetComponent<Image>().sprite = hintOnSprite; // 이미지를 ON모양으로 변경
		}
		else // 힌트보드 비활성화
		{
			hintBoard.SetActive(false);
			menuButton.SetActive(true);
			undoButton.SetActive(true);
			retryButton.SetActive(true);
			goalsUI.SetActive(true);
			diceBoard.SetActive(true);
			hintButton.GetComponent<Image>().sprite = hintOffSprite; // 이미지를 OFF모양으로 변경
		}
	}
}
