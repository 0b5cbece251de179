/*
 * Gives a UI element an endless attention animation chosen by its tag in Start. Next and previous
 * buttons slide sideways and back, the tutorial button pulses in scale until DataManager marks the
 * tutorial done, and anything else bobs diagonally. Each animation is a pair of methods whose
 * tween completion callbacks start each other, so the loop needs no Update code.
 */
using DG.Tweening;
using UnityEngine;

public class TouchUI : MonoBehaviour {

    int screenWidth, screenHeight;  //스크린 크기를 저장하는 변수들

    Vector3 beforeScale, afterScale;

    // Use this for initialization
    void Start ()
    {
        beforeScale = this.transform.localScale;
        // The pulse swings between the starting scale and 1.3 times it, for example from 1 to 1.3.
        afterScale = beforeScale * 1.3f;

        screenWidth = Screen.width;         //현재 사용중인 디바이스의 스크린 픽셀 값
        screenHeight = Screen.height;       //현재 사용중인 디바이스의 스크린 픽셀 값

        

        if(gameObject.tag == "NextBtn")
        {
            DoMoveNext2();
        }
        else if(gameObject.tag == "BeforeBtn")
        {
            DoMoveBefore2();
        }
        else if(gameObject.tag == "TutorialBtn" && DataManager.getInstance.isTutorialComple == 0)
        {
            DoScale2();
        }
        else if(gameObject.tag == "TutorialBtn" && DataManager.getInstance.isTutorialComple == 1)
        {

        }
        else
        {
            DoMove2();
        }
    }

    void DoScale1()
    {
        transform.DOScale(beforeScale, 0.6f).OnComplete(DoScale2);
    }

    void DoScale2()
    {
        transform.DOScale(afterScale, 0.6f).OnComplete(DoScale1);
    }

    void DoMove1()
    {
        // Offsets scale with the screen width in pixels: at 1080 wide this step is (64.8, -43.2)
        // and DoMove2 is the opposite. Each target is taken from the position when the tween
        // starts, so a full cycle ends where it began.
        transform.DOMove(this.transform.position + new Vector3(screenWidth * 0.06f, -screenWidth * 0.04f, 0), 0.6f).OnComplete(DoMove2);
    }

    void DoMove2()
    {
        transform.DOMove(this.transform.position + new Vector3(-screenWidth * 0.06f, screenWidth * 0.04f, 0), 0.3f).OnComplete(DoMove1);
    }

    void DoMoveNext1()
    {
        transform.DOMove(this.transform.position + new Vector3(screenWidth*0.06f, 0, 0), 0.6f).OnComplete(DoMoveNext2);
    }

    void DoMoveNext2()
    {
        transform.DOMove(this.transform.position + new Vector3(-screenWidth * 0.06f, 0, 0), 0.3f).OnComplete(DoMoveNext1);
    }

    void DoMoveBefore1()
    {
        transform.DOMove(this.transform.position + new Vector3(-screenWidth * 0.06f, 0, 0), 0.6f).OnComplete(DoMoveBefore2);
    }

    void DoMoveBefore2()
    {
        transform.DOMove(this.transform.position + new Vector3(screenWidth * 0.06f, 0, 0), 0.3f).OnComplete(DoMoveBefore1);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
