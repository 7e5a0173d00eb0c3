/*
 * Gives board objects hit points that rise with the game level and handles damage to them. Each
 * hit shows floating damage text and shrinks the optional Health/Life bar. The killing hit adds 15
 * score, frees the object's board cells, destroys it and pays out its gold and life.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Completed
{
	public class DestroyableObject : MonoBehaviour
	{
		public int baseHealth;	//vida
		public int objectGold = 5;	//oro que entrega 
		public int level;
		public int objectLife;
		private int originalBaseHealth;

		// Use this for initialization
		void Start () 
		{
			// Grows by a twentieth of the base per level above 1, using integer division: base 100
			// at level 5 gives 100 + 4*5 = 120, and bases under 20 never grow. The result is kept
			// as the full-health reference for the bar.
			baseHealth = baseHealth + (GameManager.instance.level - 1) * (baseHealth/20);

			originalBaseHealth = baseHealth;
		}
		
		// Update is called once per frame
		void Update ()
		{
		}

		//método lógico de daño
		public void Damage (int damage)
		{
			baseHealth -= damage;

			if (baseHealth <= 0) {
                GameManager.instance.player.score += 15;
				AudioSource.PlayClipAtPoint (GameManager.instance.objetoDestruido.clip,transform.position);
				// Cells are freed before Destroy, while the position can still be read; Destroy
				// takes effect at the end of the frame, so the lines after it still run.
				GameManager.instance.boardScript.removeObjectFromBoard (gameObject);
				Destroy (gameObject);
				GameManager.instance.boardScript.objectsDestroyed += 1;

				if (objectGold > 0) {
					GameManager.instance.player.AddRemoveGold (objectGold);
					FloatingTextController.CreateFloatingTextGold (((int)Math.Round(objectGold*GameManager.instance.player.goldBonus)).ToString (), 
						new Vector3 (gameObject.transform.position.x + gameObject.GetComponent<SpriteRenderer> ().bounds.size.x / 2, gameObject.transform.position.y + gameObject.GetComponent<SpriteRenderer> ().bounds.size.y, gameObject.transform.position.z));
				}

				if (objectLife > 0) {
					GameManager.instance.player.AddRemoveHealth (objectLife);
					FloatingTextController.CreateFloatingTextLife (objectLife.ToString (), 
						new Vector3 (gameObject.transform.position.x + gameObject.GetComponent<SpriteRenderer> ().bounds.size.x / 2, gameObject.transform.position.y + gameObject.GetComponent<SpriteRenderer> ().bounds.size.y, gameObject.transform.position.z));
				}
			} else {
				FloatingTextController.CreateFloatingTextDamage ((-damage).ToString(), 
					new Vector3 (gameObject.transform.position.x + gameObject.GetComponent<SpriteRenderer> ().bounds.size.x / 2, gameObject.transform.position.y + gameObject.GetComponent<SpriteRenderer> ().bounds.size.y, gameObject.transform.position.z));
			}

			if (transform.Find ("Health")) {
				RectTransform LifeBar = this.transform.Find ("Health").Find ("Life").GetComponent<RectTransform> ();

				// Bar width is remaining health over full health: 60 of 120 gives a scale of 0.5.
				decimal percent = Decimal.Divide(baseHealth,originalBaseHealth);
				LifeBar.localScale = new Vector3 ((float)percent, 1, 1);
			}
		}
	}
}
