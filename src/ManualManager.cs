/*
 * Shows one of four rule panels at a time in the manual scene, along with a row of RuleButton tabs
 * whose sprite is blue for the shown panel and white for the others. Start finds the panels and
 * tabs by name, shows the first panel, and clears the player's newbie flag through
 * PreferenceManager, which saves the change. RuleButton instances call the ShowRule methods on
 * touch, and each method hides the other three panels and recolours all four tabs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ManualManager : MonoBehaviour
{
	GameObject rule1;
	GameObject rule2;
	GameObject rule3;
	GameObject rule4;
	RuleButton rule1Button;
	RuleButton rule2Button;
	RuleButton rule3Button;
	RuleButton rule4Button;

	void Start()
	{
		// GameObject.Find only returns active objects, so the panels are found here before three
		// of them are deactivated; finding them after that would return null.
		rule1 = GameObject.Find("Rule1_Merge");
		rule2 = GameObject.Find("Rule2_Portal");
		rule3 = GameObject.Find("Rule3_Aisle");
		rule4 = GameObject.Find("Rule4_ArithDice");

		// If any panel is missing, Start stops here, so the button fields stay unset and the
		// newbie flag stays as it was; every ShowRule method then does nothing, because it repeats
		// this null check.
		if(rule1 == null || rule2 == null || rule3 == null || rule4 == null) return;

		rule1.SetActive(true);
		rule2.SetActive(false);
		rule3.SetActive(false);
		rule4.SetActive(false);

		rule1Button = GameObject.Find("Rule1Button").GetComponent<RuleButton>();
		rule2Button = GameObject.Find("Rule2Button").GetComponent<RuleButton>();
		rule3Button = GameObject.Find("Rule3Button").GetComponent<RuleButton>();
		rule4Button = GameObject.Find("Rule4Button").GetComponent<RuleButton>();

		// Opening the manual is what clears the newbie flag, so TutorialGuide deactivates itself
		// from then on.
		PreferenceManager.instance.NotNewbie();
	}

	void Update()
	{
        if (Application.platform == RuntimePlatform.Android) // 안드로이드 버튼 처리
		{
			if (Input.GetKey(KeyCode.Escape)) // 안드로이드 뒤로가기 버튼
			{
				SceneManager.LoadScene("MenuScene"); // 메인 메뉴 씬으로
			}
		}
	}

	public void ShowRule1(){

		if(rule1 != null && rule2 != null && rule3 != null && rule4 != null){
			rule2.SetActive(false);
			rule3.SetActive(false);
			rule4.SetActive(false);
			rule1.SetActive(true);
			rule1Button.SetBlueImage();
			rule2Button.SetWhiteImage();
			rule3Button.SetWhiteImage();
			rule4Button.SetWhiteImage();
		}
	}

	public void ShowRule2(){
		if(rule1 != null && rule2 != null && rule3 != null && rule4 != null){
			rule1.SetActive(false);
			rule3.SetActive(false);
			rule4.SetActive(false);
			rule2.SetActive(true);
			rule1Button.SetWhiteImage();
			rule2Button.SetBlueImage();
			rule3Button.SetWhiteImage();
			rule4Button.SetWhiteImage();
		}
	}

	public void ShowRule3(){
		if(rule1 != null && rule2 != null && rule3 != null && rule4 != null){
			rule1.SetActive(false);
			rule2.SetActive(false);
			rule4.SetActive(false);
			rule3.SetActive(true);
			rule1Button.SetWhiteImage();
			rule2Button.SetWhiteImage();
			rule3Button.SetBlueImage();
			rule4Button.SetWhiteImage();
		}
	}

	public void ShowRule4(){
		if(rule1 != null && rule2 != null && rule3 != null && rule4 != null){
			rule1.SetActive(false);
			rule2.SetActive(false);
			rule3.SetActive(false);
			rule4.SetActive(true);
			rule1Button.SetWhiteImage();
			rule2Button.SetWhiteImage();
			rule3Button.SetWhiteImage();
			rule4Button.SetBlueImage();
		}
	}


}
