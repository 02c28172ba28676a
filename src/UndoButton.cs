/*
 * In-game undo button whose label shows the number of hints left. Start builds two sprite sets,
 * one for normal use and one for when no hints remain, registers the button with UnityAdsManager
 * and calls Refresh. Undo spends a hint only when GameManager performs the undo, and it offers a
 * rewarded ad when the player has no hints left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UndoButton : MonoBehaviour // 인게임씬에서의 돌아가기 버튼 처리 클래스.
{
	Text text;
	SpriteState normalState, adsState;
	public Sprite normalHighlighted, normalPressed, adsHighlighted, adsPressed;

	void Start()
	{
		text = GetComponentInChildren<Text>();
		normalState = new SpriteState();
		normalState.disabledSprite = this.normalHighlighted;
        normalState.highlightedSprite = this.normalHighlighted;
        normalState.pressedSprite = this.normalPressed;
		adsState = new SpriteState();
		adsState.disabledSprite = adsHighlighted;
        adsState.highlightedSprite = adsHighlighted;
        adsState.pressedSprite = this.adsPressed;
		UnityAdsManager.SetUndoButton(this);
		Refresh();
	}

	public void SetText(string t){
		text.text = t;
	}

	public void Refresh(){
		// At zero hints the label is emptied and the ad sprites are used; otherwise the label
		// shows the count, e.g. "3".
		if(PreferenceManager.instance.GetHintCount() == 0){
			SetText(string.Empty);
			GetComponent<Button>().spriteState = this.adsState;
			gameObject.GetComponent<Image>().sprite = adsHighlighted;
		}
		else{
			gameObject.GetComponent<Image>().sprite = this.normalHighlighted;
			GetComponent<Button>().spriteState = this.normalState;
			SetText(PreferenceManager.instance.GetHintCount()+string.Empty);
		}
	}

	public void Undo(){
        if (GameManager.instance.managerWorking) return; // 다른 애니메이션 진행 중이면 힌트 실행 차단
		if(GameManager.instance.Undo()){ // 뒤로가기 명령 실행됨.
			// Refresh below redraws the label after the count drops, for example from 3 to 2.
			PreferenceManager.instance.UseHint();
		}
		else{
			if(PreferenceManager.instance.GetHintCount() == 0){
				UnityAdsManager.GetInstance().ShowRewardedAd();
			}
		}
		Refresh();
	}

	void Update()
	{
	}
}
