/*
 * For new players, pulses the Son and TutorialText objects by changing both scales by 0.025 each
 * frame; for other players, the object deactivates itself in Start.
 */
using UnityEngine;

public class TutorialGuide : MonoBehaviour // 튜토리얼용 장면 몇개만 담은 스테이지와 메뉴씬에서 버튼 누르면 매뉴얼씬으로 가도록 연동
{
    GameObject son;
    GameObject txt;
    bool growing;

    void Start()
    {
        if(!PreferenceManager.instance.IsNewbie()){
            gameObject.SetActive(false);
            return;
        }
        son = GameObject.Find("Son");
        txt = GameObject.Find("TutorialText");
    }

    void Update()
    {
        if(PreferenceManager.instance.IsNewbie()){
                if(growing){
                    son.transform.localScale += new Vector3(0.025f, 0.025f, 0.025f);
                    txt.transform.localScale += new Vector3(0.025f, 0.025f, 0.025f);
                    // Only Son's x scale sets the bounds. Starting from a scale of 1, it shrinks
                    // for about 8 frames to 0.8, then grows for about 16 frames to 1.2, and the
                    // text takes the same steps; the speed depends on the frame rate.
                    if(son.transform.localScale.x >= 1.2f) growing = false;
                }
                else{
                    son.transform.localScale -= new Vector3(0.025f, 0.025f, 0.025f);
                    txt.transform.localScale -= new Vector3(0.025f, 0.025f, 0.025f);
                    if(son.transform.localScale.x <= 0.8f) growing = true;
                }
        }
    }
}
