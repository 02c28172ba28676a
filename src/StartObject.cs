/*
 * Start button in the menu scene. It polls the first touch each frame, and when a touch both
 * begins and ends over its own collider, it plays the click effect and asks the parent MainMenu to
 * load the game scene with the selected level.
 */
using UnityEngine;

public class StartObject : MonoBehaviour 
{
	MainMenu menu;
	bool touched;
	BoxCollider2D boxCollider;

	void Start()
	{
		// Both components are looked up once, so the MainMenu must be on this object or a parent
		// when the scene starts.
		menu = GetComponentInParent<MainMenu>();
		boxCollider = GetComponent<BoxCollider2D>();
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
					touched = hit.collider == boxCollider;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended) // 터치 끝낸 시점
                {
                    if (touched && hit.collider == boxCollider){
						SoundManager.instance.PlayButtonClickSfx();
						menu.GoToGameScene();
					}
                    touched = false; // 원래대로
                }
            }
        }
	}
	void OnMouseUp()
	{
	}
}
