/*
 * Opens the manual scene when a mouse release lands within 0.5 world units of this object's centre
 * on both axes; a button at (2, 0), for example, accepts a release at (2.4, -0.3).
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutoButton : MonoBehaviour  
{
	void Start()
	{
		
	}

	void Update()
	{
	}
	
	void OnMouseDown()
	{


	}

	void OnMouseUp()
	{
		Vector3 coorInWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		if (coorInWorld.x <= transform.position.x + 0.5f && coorInWorld.x >= transform.position.x - 0.5f)
		{
			if (coorInWorld.y <= transform.position.y + 0.5f && coorInWorld.y >= transform.position.y - 0.5f)
			{
				SoundManager.instance.PlayButtonClickSfx();
				SceneManager.LoadScene("ManualScene");		
			}
		}				
	}
}
