/*
 * Turns a tap on a tab in the manual scene into a call to the parent ManualManager, and lets the
 * manager switch the tab's sprite between white and blue. Update polls the first touch each frame
 * and records that a touch began. When the touch is released over this tab's own collider, it
 * picks the ShowRule method from the object's name.
 */
using UnityEngine;

public class RuleButton : MonoBehaviour 


{
	ManualManager manager;
	BoxCollider2D boxCollider;
    private bool touched;
	SpriteRenderer spriteRenderer;

	public Sprite white;
	public Sprite blue;

	void Start()
	{
		manager = GetComponentInParent<ManualManager>();
		boxCollider = GetComponent<BoxCollider2D>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void SetBlueImage(){
		spriteRenderer.sprite = blue;
	}
	public void SetWhiteImage(){
		spriteRenderer.sprite = white;
	}

	public void ExecuteShowRule(){
		// The object name must match one of the four tab names exactly; any other name makes the
		// tap do nothing.
		if(name == "Rule1Button") manager.ShowRule1();
		else if(name == "Rule2Button") manager.ShowRule2();
		else if(name == "Rule3Button") manager.ShowRule3();
		else if(name == "Rule4Button") manager.ShowRule4();
	}

	void Update(){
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
					// The flag is set when a touch begins over any collider; only the release is
					// checked against this tab's collider.
					touched = true;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended) // 터치 끝낸 시점
                {
					Debug.Log(hit.collider);
                    if (touched && hit.collider == boxCollider){	// 터치를 2번 실행하지 않도록 함
						ExecuteShowRule();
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
