/*
 * Handles a click on a skill UI element, with behaviour chosen by its flags and the shared
 * GameControl.control state cached in Start. An X click shows the jar, while a ghostJar click
 * starts a coroutine that hides it once no ghost is flying. Tutorial clicks either end the
 * tutorial or show a scroll hint. Every click then activates showThis and finally deactivates
 * hideThis.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class UseThisSkill : MonoBehaviour, IPointerClickHandler {
	public GameObject[] showThis, hideThis;
	GameControl gc;
	/// <summary>
	/// once is cleared on this instance, but the tutorial check reads it from the UseThisSkill
	/// found under the new skill circle's parent.
	/// </summary>
	public bool isX, ghostJar, once=true;
	void Start(){
		gc = GameControl.control;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// Setting showJar here also ends a pending NoGhostFlying wait, so the jar stays visible.
		if (isX) {
			gc.showJar = true;
			if (gc.finished || gc.goldenGhosts > 0) {
				gc.jar.SetActive (true);
			}
		}
		if (ghostJar) {
			if (gc.jar.activeSelf) {
				gc.showJar = false;
				StartCoroutine (NoGhostFlying ());
			}
		}
		if (gc.evolvable) {
			gc.ArrowPointer (500, 19);
		}
		// The X click enables the start and quest buttons, ends the tutorial and saves; other
		// skill clicks show the scroll hint.
		if (gc.tutorial && gc.skillsOpened.Count > 0) {
			if (isX) {
				gc.startButton.interactable = true;
				gc.questButton.interactable = true;
				if (gc.en) {
				gc.Bubble (-270, 40, "Let's eat some villagers!", false, false, false);} 
				else if (gc.cz) {
				gc.Bubble (-270, 40, "Jdi sezrat nejake vesnicany!", false, false, false);}
				gc.tutorial = false;
				gc.ArrowPointer (-300, -50);
				gc.Save ();
			} else if (gc.newSkill.GetComponent<NewSkill>().hracCircle.transform.parent.GetComponentInChildren<UseThisSkill>().once) {
				once = false;
				gc.arrowPointer.SetActive (false);
				gc.newSkill.GetComponent<NewSkill>().hracCircle.SetActive (false);
				if (gc.en) {
					gc.Bubble (0, 0, "Here you can <color=#00ff99>experiment</color> with <color=#ff9900>scrolls</color>\nand try various combinations!\nbut that later.. now activate <color=#ff9900>Health</color>", true, true, false);} 
				else if (gc.cz) {
					gc.Bubble (0, 0, "Tady muzes <color=#00ff99>experimentovat</color> se <color=#ff9900>svitkama</color>\na zkouset ruzne kombinace!\nale to az pozdeji.. ted aktivuj <color=#ff9900>Zivoty</color>", true, true, false);}
				StartCoroutine (Bublina ());
			}
		}
		// Hide runs after this, so an object listed in both arrays ends up inactive.
		if (showThis != null) {
			for (int a = 0; a < showThis.Length; a++) {
				if (showThis [a] != null) {
					showThis [a].SetActive (true);
				}
			}
		}
		Hide ();
	}
	/// <summary>
	/// Polls every frame until the bubble closes, then moves the arrow and starts its drag
	/// animation.
	/// </summary>
	IEnumerator Bublina(){
		while (gc.isBubble) {
			yield return null;
		}
		gc.ArrowPointer (0, 242);
		gc.arrowPointer.GetComponentInChildren<Animator>().SetBool ("Drag", true);
	}
	IEnumerator NoGhostFlying(){
		// Returns early without hiding the jar if showJar becomes true while ghosts are still
		// flying.
		while (gc.ghostStillFlying) {

			if (gc.showJar) {
				yield break;
			}
			yield return null;
		}
		gc.jar.SetActive (false);
	}
	/// <summary>
	/// Null arrays and null entries are skipped.
	/// </summary>
	public void Hide(){
		if (hideThis != null) {
			for (int a = 0; a < hideThis.Length; a++) {
				if (hideThis [a] != null) {
					hideThis [a].SetActive (false);
				}
			}
		}
	}
}
