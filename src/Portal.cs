using UnityEngine;

/// <summary>
/// Plays the portal's open and close animations through Animator triggers.
/// </summary>
public class Portal : MonoBehaviour // 포탈 열기/닫기 애니메이션 처리
{
	Animator animator;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void Open() // 포탈 열기 (효과음 실행)
	{
		SoundManager.instance.PlayPortalSfx();
		animator.SetTrigger("OpenSwitch");
	}

	public void Close() // 포탈 닫기
	{
		animator.SetTrigger("CloseSwitch");
	}
}
