using UnityEngine;

/// <summary>
/// Level arrow on the main menu: swaps sprites while held and changes the level only when released
/// over itself.
/// </summary>
public class MenuButton : MonoBehaviour  // 메인메뉴 씬에서 사용하는 버튼 클래스
{
	MainMenu menu;
	public Sprite idleSprite; // 현재 이미지
	public Sprite pushedSprite; // 버튼 눌렀을 때로 이미지 변경할 때 사용
	SpriteRenderer spriteRenderer; // 버튼의 스프라이트 렌더러

	void Start() // MenuButton 시작 함수
	{
		spriteRenderer = GetComponent<SpriteRenderer>(); // 스프라이트 렌더러 할당
	}

	void Update() // MenuButton 업데이트 함수
	{
	}
	
	void OnMouseDown() // 버튼 눌렀을 때 처리 (이미지 변경)
	{
		spriteRenderer.sprite = pushedSprite; // 버튼 스프라이트 할당
	}

	void OnMouseUp() // 버튼 땠을 때의 처리 (이미지 되돌리고 레벨숫자 변경 실행)
	{
		spriteRenderer.sprite = idleSprite;	// 버튼이 원래 이미지로 돌아오도록 처리
		
		// The release counts only if it lands inside a 1x1 world-unit square centred on the
		// button, so dragging off it cancels the press.
		Vector3 coorInWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// 유니티 에디터 터치 입력	

		if (coorInWorld.x <= transform.position.x + 0.5f && coorInWorld.x >= transform.position.x - 0.5f)
		{
			if (coorInWorld.y <= transform.position.y + 0.5f && coorInWorld.y >= transform.position.y - 0.5f)
			{
				menu = GetComponentInParent<MainMenu>();
				menu.LevelChange(gameObject); // 레벨숫자 변경					
			}
		}				
	}
}
