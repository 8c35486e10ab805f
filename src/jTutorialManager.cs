/*
 * Runs a fixed fourteen-step tutorial over an overlay and a pointing finger. showTutorial reveals
 * the overlay and starts step1. Each stepN coroutine records stepIndex, waits, then shows a popup
 * (Japanese or English, chosen by jUIManager.isJapanese) and/or moves and shows the finger. The
 * matching public stepN_clear hides the finger and starts the next coroutine. Apart from steps 9
 * and 10, which clear themselves, a step advances only when other code calls its clear method.
 * step14 has no clear: it marks the tutorial as shown, starts the main game and clears isTutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class jTutorialManager : MonoSingleton<jTutorialManager>{
	public GameObject object_Tutorial;
	public GameObject object_Finger;

    /// <summary>
    /// True from showTutorial until step14 finishes or destroyTutorial runs.
    /// </summary>
    public bool isTutorial;
    /// <summary>
    /// Set at the start of each step coroutine, before its first wait, so it names the current step
    /// even while that step's delays are still running; values run from 1 to 14.
    /// </summary>
    public int stepIndex;
	
	/// <summary>
	/// Sets both this flag and the static jUserDefine.showTutorial, reveals the overlay with the
	/// finger hidden, and starts step1. Steps are started by name string, so renaming a stepN
	/// method breaks the chain only at run time, not at compile time.
	/// </summary>
	public void showTutorial()
	{
        isTutorial = true;
        jUserDefine.showTutorial = true;

        object_Tutorial.SetActive(true);
		object_Finger.SetActive(false);
		
		StartCoroutine("step1");
	}
	
	/// <summary>
	/// Only clears isTutorial and destroys the overlay; it stops no running step coroutine and
	/// leaves stepIndex and jUserDefine.showTutorial unchanged.
	/// </summary>
	public void destroyTutorial()
	{
        isTutorial = false;

        Destroy(object_Tutorial);
	}
	
	/// <summary>
	/// Coordinates are local to the finger's parent; the two-argument Vector3 leaves z at 0.
	/// </summary>
	void setFingerPosition(Vector3 position)
	{
		object_Finger.transform.localPosition = position;
	}
	
	void showFinger()
	{
		object_Finger.SetActive(true);
	}
	
	void hideFinger()
	{
		object_Finger.SetActive(false);
	}
	
	/// <summary>
	/// The popup comes first, the bubble 0.6 s later, and the finger 1.2 s after the step starts;
	/// the step then waits for step1_clear to be called from outside.
	/// </summary>
	IEnumerator step1()
	{
        stepIndex = 1;

        if(MonoSingleton<jUIManager>.inst.isJapanese()){
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("吹き出しにタッチして、魚を釣ってください。", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}else{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Touch the speech bubble to fish.", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}
		
		yield return new WaitForSeconds(0.6f);
		
		MonoSingleton<jMainManager>.inst.fisherManManager.defaultFisherMan.showBubbleWith(jFisherMan.Item_Type.Item_Type_NormalFish, 1, 96);
		
		yield return new WaitForSeconds(0.6f);
		
		setFingerPosition(new Vector3(-2f, -36f));
		
		showFinger();
	}

	/// <summary>
	/// Each stepN_clear hides the finger and starts the next coroutine; this one and step2_clear
	/// leave the current popup up.
	/// </summary>
	public void step1_clear()
	{
		hideFinger();
		
		StartCoroutine("step2");
	}
	
	/// <summary>
	/// Unlike step1, the finger appears before the popup: bubble at 1.2 s, finger at 2.0 s, popup
	/// at 2.8 s.
	/// </summary>
	IEnumerator step2()
	{
        stepIndex = 2;

        yield return new WaitForSeconds(1.2f);
		
		MonoSingleton<jMainManager>.inst.fisherManManager.defaultFisherMan.showBubbleWith(jFisherMan.Item_Type.Item_Type_Material, 1, 4);
		
		yield return new WaitForSeconds(0.8f);
		
		setFingerPosition(new Vector3(-2f, -36f));
		
		showFinger();
		
		yield return new WaitForSeconds(0.8f);
		
		if(MonoSingleton<jUIManager>.inst.isJapanese()){
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("魚は自動的に釣れますが、タッチするともっと速く釣れます。", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}else{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Fish are caught automatically, but you can catch them faster by touching the screen.", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}
	}

	public void step2_clear()
	{
		hideFinger();
		
		StartCoroutine("step3");
	}
	
	/// <summary>
	/// Plays the fishery bounce animation with false, shows the popup 0.4 s later, then shows the
	/// finger at (-280, 200) 0.8 s after that.
	/// </summary>
	IEnumerator step3()
	{
        stepIndex = 3;

        yield return new WaitForSeconds(1f);
		
		MonoSingleton<jMainManager>.inst.playFisheryBounceAnimation(false);
		
		yield return new WaitForSeconds(0.4f);
		
		if(MonoSingleton<jUIManager>.inst.isJapanese()){
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("生け簀が魚でいっぱいです！\n生け簀が魚でいっぱいになったら、生け簀をアップグレードするか、販売してお金を稼いでください！", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}else{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("The fishery is full!\nIf the fishery is full, you need to upgrade your fishery or sell it for cash!", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}
		
		yield return new WaitForSeconds(0.8f);
		
		setFingerPosition(new Vector3(-280f, 200f));
		
		showFinger();
	}

	/// <summary>
	/// Hides the step3 popup before step4 shows its own.
	/// </summary>
	public void step3_clear()
	{
		MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
		
		hideFinger();
		
		StartCoroutine("step4");
	}
	
	/// <summary>
	/// There is no wait between popup and finger; both appear 1 s into the step.
	/// </summary>
	IEnumerator step4()
	{
        stepIndex = 4;

        yield return new WaitForSeconds(1f);
		
		if(MonoSingleton<jUIManager>.inst.isJapanese()){
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("ゲットした魚は生け簀から販売して、ゴールドをゲットしてください！", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}else{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Get gold by selling your catches from the fishery.!", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}
		
		setFingerPosition(new Vector3(200f, 121));
		
		showFinger();
	}

	public void step4_clear()
	{
		MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
		
		hideFinger();
		
		StartCoroutine("step5");
	}
	
	/// <summary>
	/// Steps 5 to 8 show no popup of their own; only the finger moves, each time 1 s after the step
	/// starts.
	/// </summary>
	IEnumerator step5()
	{
        stepIndex = 5;

        yield return new WaitForSeconds(1f);
		
		setFingerPosition(new Vector3(-184f, -176f));
		
		showFinger();
	}

	public void step5_clear()
	{
		hideFinger();
		
		StartCoroutine("step6");
	}
	
	IEnumerator step6()
	{
        stepIndex = 6;

        yield return new WaitForSeconds(1f);

		setFingerPosition(new Vector3(-236f, -118f));
		
		showFinger();
    }

	public void step6_clear()
	{
		hideFinger();
		
		StartCoroutine("step7");
	}
	
	IEnumerator step7()
	{
        stepIndex = 7;

        yield return new WaitForSeconds(1f);
		
		setFingerPosition(new Vector3(-236f, -184f));
		
		showFinger();
	}

	/// <summary>
	/// Unlike the other clears, this one shows a popup; step8 and step8_clear leave it up until
	/// step9_clear hides it.
	/// </summary>
	public void step7_clear()
	{
		if(MonoSingleton<jUIManager>.inst.isJapanese()){
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("このようにゴールドをゲットして、漁船、3種の釣器をアップグレードしてください！", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}else{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Collect gold to upgrade your boat and skills!", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}

		hideFinger();
		
		StartCoroutine("step8");
	}
	
	/// <summary>
	/// The finger goes to (346, 110), the same spot step13 uses.
	/// </summary>
	IEnumerator step8()
	{
        stepIndex = 8;

        yield return new WaitForSeconds(1f);
		
		setFingerPosition(new Vector3(346f, 110f));
		
		showFinger();
	}

	public void step8_clear()
	{
		hideFinger();
		
		StartCoroutine("step9");
	}
	
	/// <summary>
	/// Steps 9 and 10 do not wait for outside input; each calls its own clear 3 s after showing the
	/// finger.
	/// </summary>
	IEnumerator step9()
	{
        stepIndex = 9;

        yield return new WaitForSeconds(1f);
		
		if(MonoSingleton<jUIManager>.inst.isJapanese()){
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("漁船をアップグレードすると、船の速さと釣りの速度が速くなります。", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}else{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("If you upgrade your boat, your boat speed and fishing speed will improve.", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}
		
		yield return new WaitForSeconds(0.8f);
		
		setFingerPosition(new Vector3(-150f, 208f));
		
		showFinger();
		
		yield return new WaitForSeconds(3f);
		
		step9_clear();
	}

	/// <summary>
	/// Reached from step9 itself; hides the popup and finger, then starts step10.
	/// </summary>
	public void step9_clear()
	{
		MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
		
		hideFinger();
		
		StartCoroutine("step10");
	}
	
	/// <summary>
	/// The popup and finger appear together after 1 s, and step10_clear runs 3 s later.
	/// </summary>
	IEnumerator step10()
	{
        stepIndex = 10;

        yield return new WaitForSeconds(1f);
		
		if(MonoSingleton<jUIManager>.inst.isJapanese()){
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("3種の釣器をアップグレードすると、より多くの魚を捕まえることができます。", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}else{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("You can catch more fish by upgrading your three fishing tools.", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}
		
		setFingerPosition(new Vector3(-30f, 208f));
		
		showFinger();
		
		yield return new WaitForSeconds(3f);
		
		step10_clear();
	}

	public void step10_clear()
	{
		MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
		
		hideFinger();
		
		StartCoroutine("step11");
	}
	
	/// <summary>
	/// Shows only the finger, at (350, 0).
	/// </summary>
	IEnumerator step11()
	{
        stepIndex = 11;

        yield return new WaitForSeconds(1f);

		setFingerPosition(new Vector3(350f, 0f));
		
		showFinger();
	}

	public void step11_clear()
	{
		hideFinger();
		
		StartCoroutine("step12");
	}
	
	/// <summary>
	/// The popup appears at 1 s and the finger 0.4 s later at (288, 64).
	/// </summary>
	IEnumerator step12()
	{
        stepIndex = 12;

        yield return new WaitForSeconds(1f);
		
		if(MonoSingleton<jUIManager>.inst.isJapanese()){
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("足りない材料は、コンバータで、次のステップに変換することができます。", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}else{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("You can convert insufficient materials to the next level with the converter.", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}
		
		yield return new WaitForSeconds(0.4f);
		
		setFingerPosition(new Vector3(288f, 64f));
		
		showFinger();
	}

	public void step12_clear()
	{
		hideFinger();
		
		MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
		
		StartCoroutine("step13");
	}
	
	/// <summary>
	/// Points again at (346, 110), as in step8.
	/// </summary>
	IEnumerator step13()
	{
        stepIndex = 13;

        yield return new WaitForSeconds(1f);
		
		setFingerPosition(new Vector3(346f, 110f));
		
		showFinger();
	}

	public void step13_clear()
	{
		hideFinger();
		
		StartCoroutine("step14");
	}
	
	/// <summary>
	/// This is the final step and has no clear method; it finishes the tutorial on its own.
	/// </summary>
	IEnumerator step14()
	{
        stepIndex = 14;

        yield return new WaitForSeconds(1f);

		if(MonoSingleton<jUIManager>.inst.isJapanese()){
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("このように魚を釣ったり売ったりアップグレードして、漁師の王に挑戦してください！", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}else{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Upgrade by catching and selling, then challenge yourself to become the King of Fishing by upgrading.", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short);
		}
		
		// Recorded in user data before the 3 s wait, so the tutorial counts as shown as soon as
		// this step's message appears.
		MonoSingleton<jUserData>.inst.setShownTutorial(true);
		
		yield return new WaitForSeconds(3f);
		
		MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
		
		// Started on jMainManager, so initGame runs as that object's coroutine rather than this
		// one's.
		MonoSingleton<jMainManager>.inst.StartCoroutine("initGame");
		
		MonoSingleton<jAudioManager>.inst.playBgm("Main");
		
		if(MonoSingleton<jUIManager>.inst.isJapanese()){
			// Passes an extra 4f argument that the earlier popups omit; the overlay stays active
			// here, since only destroyTutorial removes it.
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("ゲーム中、気になる点があったら、上部メニューの「百科事典」を参照してください。", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short, 4f);
		}else{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("If you have any questions about the game, check the 'Encyclopedia' in the top menu.", jDripPopupManager.FaceType.FaceType_Default, jDripPopupManager.DurationType.DurationType_Short, 4f);
		}
		
		// Cleared only after the closing popup is shown; jUserDefine.showTutorial stays true.
		isTutorial = false;
	}
}
