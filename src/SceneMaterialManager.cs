using UnityEngine;

/// <summary>
/// Survives scene loads to carry the chosen level from the menu into the game scene.
/// </summary>
public class SceneMaterialManager : MonoBehaviour // 메인메뉴씬에서 인게임씬으로 넘어갈 때 유저가 선택한 레벨에 대한 정보를 넘겨줌.
{
	public static SceneMaterialManager instance = null;
	public int selectedLevel; // 씬 넘어갈 때 레벨 숫자 정보 실어보냄.

	void Awake() // SceneMaterialManager Awake 함수
    {
		if (instance == null) instance = this;
		else 
			if (instance != this) Destroy(gameObject);
		

		DontDestroyOnLoad(gameObject); //위 아래 뭘로하든 상관없고 이거만 다른 씬가도 살아있음.

		// PreferenceManager.instance must already exist when this Awake runs, or this line throws.
		selectedLevel = PreferenceManager.instance.GetHighestLevel(); // 기본값 : highestLevel
		
	}

	void Start() // SceneMaterialManager 시작 함수
	{
	}

	void Update() // SceneMaterialManager 업데이트 함수
	{
	}
}
