/*
 * Mute toggle drawn as a sprite. Start shows the sprite that matches SoundManager.instance.muted,
 * Update turns a completed tap on this object into a call to Pressed, and Pressed switches
 * SoundManager between muted and unmuted and swaps the sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundButton : MonoBehaviour // 뮤트버튼 처리
{
	bool touched;
	SpriteRenderer spriteRenderer;
	BoxCollider2D boxCollider;
	public Sprite mutedSprite;
	public Sprite unmutedSprite; // 뮤트 or Not 표시

	void Start()
	{
		boxCollider = GetComponent<BoxCollider2D>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		if(SoundManager.instance.muted){
			spriteRenderer.sprite = mutedSprite;
		}
		else{
			spriteRenderer.sprite = unmutedSprite;
		}
	}

	void Update()
    {
        if (Input.touchCount > 0)
        {
            Vector2 touchPosition = Input.GetTouch(0).position;
            Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint(touchPosition);
            RaycastHit2D[] touches = Physics2D.RaycastAll(touchPosWorld, touchPosWorld, 0.5f);
            if (touches.Length > 0) // 해당 위치에 아무 오브젝트라도 배치되어 있다면
            {
                RaycastHit2D hit = touches[0]; // 해당 위치의 히트정보
                if (Input.GetTouch(0).phase == TouchPhase.Began) // 처음 터치 시점
                {
					// A tap counts only if it both begins and ends over this object's collider;
					// the beginning is recorded here and the end is checked below.
					touched = hit.collider == boxCollider;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended) // 터치 끝낸 시점
                {
					if (touched && hit.collider == boxCollider){			
						Pressed();
					}
                    touched = false; // 원래대로
                }
            }
        }
	}

	void OnMouseUp()
	{
	}

	void Pressed(){
		// The click plays before the toggle, so PlayButtonClickSfx still sees the old state and
		// returns early when the button is unmuting.
		SoundManager.instance.PlayButtonClickSfx();

		if(SoundManager.instance.muted){
			SoundManager.instance.UnMute();
			spriteRenderer.sprite = unmutedSprite;
			// Mute and UnMute only change the audio sources, so the muted flag is set here;
			// SoundManager.Update and the Play methods read that flag.
			SoundManager.instance.muted = false;
		}
		else{
			SoundManager.instance.Mute();
			spriteRenderer.sprite = mutedSprite;
			SoundManager.instance.muted = true;
		}
	}
	
}
