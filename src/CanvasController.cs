/*
 * Keeps a static list of the UI panels and shows at most one at a time. initCanvas registers the
 * panels and leaves only the game menu visible, showPanel activates one panel by name and pauses
 * the game, and showGame hides them all and resumes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Completed
{
	public class CanvasController : MonoBehaviour {

		/// <summary>
		/// Found by name when the static fields initialize; GameObject.Find returns only active
		/// objects, so the panels must be active in the scene at that point.
		/// </summary>
		public static GameObject gameMenu = GameObject.Find("GameMenuPanel");
		public static GameObject levelInfo = GameObject.Find("LevelInfoPanel");
		public static GameObject levelCompleted = GameObject.Find("LevelCompletedPanel");
		public static GameObject gameOver = GameObject.Find("GameOverPanel");
		public static GameObject levelUp = GameObject.Find("LevelUpPanel");
		public static GameObject goldStore = GameObject.Find("GoldStorePanel");
		public static GameObject gamePaused = GameObject.Find("GamePausedPanel");
		public static GameObject tutorial = GameObject.Find("TutorialPanel");

		public static List<GameObject> panels = new List<GameObject>();

		public static void initCanvas(){

			// Cleared first so repeated calls don't register the panels twice.
			panels.Clear ();
			panels.Add (gameMenu);
			panels.Add (levelInfo);
			panels.Add (levelCompleted);
			panels.Add (gameOver);
			panels.Add (levelUp);
			panels.Add (goldStore);
			panels.Add (gamePaused);
			panels.Add (tutorial);

			foreach(GameObject panel in panels){
				// Recentres each panel on its parent before setting its visibility.
				panel.GetComponent<RectTransform> ().transform.position = panel.GetComponent<RectTransform> ().transform.parent.position;

				if (panel.name.Equals (gameMenu.name)) {
					panel.SetActive (true);
				} else {
					panel.SetActive (false);
				}
			}
		}

		public static void showPanel(GameObject panelToShow){
			foreach(GameObject panel in panels){
				
				// Panels are matched by name, not by reference. The level-up and gold-store panels
				// also play a sound and refresh their contents, and the store also switches the
				// music.
				if (panel.name.Equals (panelToShow.name)) {
					panel.SetActive (true);

					switch(panel.name){
					case "LevelUpPanel":
						AudioSource.PlayClipAtPoint (GameManager.instance.subirNivel.clip, panel.transform.position);
						PlayerUpgrades.setUpgrades ();
						break;
					case "GoldStorePanel":
						AudioSource.PlayClipAtPoint (GameManager.instance.abrirTienda.clip, panel.transform.position);
						Shop.setSkills ();

						GameManager.instance.PlayBackgroundMusic (GameManager.instance.musicaTienda);

						break;
					}

				} else {
					panel.SetActive (false);
				}
			}

			GameManager.instance.gamePaused = true;
		}

		public static void showGame(){
			foreach (GameObject panel in panels) {
				panel.SetActive (false);
			}

			GameManager.instance.gamePaused = false;
		}


	}
}
