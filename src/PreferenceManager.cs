using UnityEngine;

/// <summary>
/// Persistent holder of saved progress; every change is written out immediately through
/// DataManager.SavePreference.
/// </summary>
public class PreferenceManager : MonoBehaviour  // 유저정보(최고 도달 레벨과 유저에게 남은 힌트 개수) 보관 클래스
{ // 이 클래스 멤버변수가 유저에게 제공하는 데이터, DataManager.Preference 클래스 자체가 언제든지 현재 최고 레벨과 남은 힌트 개수를 저장할 수 있음.
	public static PreferenceManager instance = null;
	public DataManager.Preference preference; // DataManager.Preference 타입이므로 언제든지 최고 레벨과 남은 힌트 개수 보관 가능

	void Awake() // PreferenceManager Awake 함수
	{
		// Only the first instance is kept; later copies destroy their own GameObject.
		if (instance == null) instance = this; // 인스턴스 할당
		else if (instance != this) Destroy(gameObject);
		
		DontDestroyOnLoad(gameObject);
		
		preference = DataManager.GetInstance().GetPreference(); // 최고 레벨과 현재 힌트 개수 항목에 데이터 할당
	}

	public int GetHighestLevel() // 최고 레벨 반환
	{
		return preference.highestLevel;
	}

	public int GetHintCount() // 힌트 개수 반환
	{
		return preference.hints;
	}

	public void UseHint() // 힌트 사용시 힌트개수 차감 처리
	{
		// There is no lower bound here; callers must check the hint count before spending one.
		preference.hints--;
		DataManager.SavePreference();
	}

	public void LevelUp() // 현재 레벨 증가 처리
	{
		preference.highestLevel++;
		DataManager.SavePreference();
	}

	public void AddHint(int times) // 힌트 추가 처리
	{
		preference.hints += times;
		DataManager.SavePreference();
	}

	public bool IsNewbie() // 신규유저 판단
	{
		if(preference.newbie == 1) return true;
		return false;
	}

	public void NotNewbie() // 신규유저아님을 처리
	{
		preference.newbie = 0;
		DataManager.SavePreference();
	}

}
