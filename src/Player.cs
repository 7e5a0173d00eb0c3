using System;
using System.Collections.Generic;
using UnityEngine;

namespace Completed
{
	/// <summary>
	/// The player's state for one game; GameManager.StartGame makes a new one.
	/// </summary>
	public class Player
	{
		public int score;
		public int gold;
		public int health = 10;
		public int maxHealth = 10;
		public int experience;
		public int level = 1;
		public int damage = 10;
		public int rebounds = 3;
		public float goldBonus = 1;
		public float experienceBonus = 1;
		public List<Skill> skills = new List<Skill>();

		//las ganancias se multiplican por el bonus, como muestra el texto flotante
		public void AddRemoveGold(int n)
		{
			gold += n > 0 ? (int)Math.Round(n * goldBonus) : n;
		}

		public void AddRemoveExperience(int n)
		{
			experience += (int)Math.Round(n * experienceBonus);
			if (experience >= level * 100) {
				experience -= level * 100;
				level++;
				CanvasController.showPanel(CanvasController.levelUp);
			}
		}

		public void AddRemoveHealth(int n)
		{
			health = Math.Min(health + n, maxHealth);
			if (health <= 0) {
				GameManager.instance.GameOver();
			}
		}

		//mejoras
		public void AddRemoveAttack(int n)
		{
			damage += n;
		}

		public void AddRemoveRebounds(int n)
		{
			rebounds += n;
		}

		public void AddRemoveMaxHealth(int n)
		{
			maxHealth += n;
			health = maxHealth;
		}

		public void AddRemoveCannonLimits()
		{
			GameObject.Find("cannonLeftLimit").transform.position -= new Vector3(1, 0, 0);
			GameObject.Find("cannonRightLimit").transform.position += new Vector3(1, 0, 0);
			GameManager.instance.cannon.GetComponent<CanonManager>().setCannonLimits();
		}

		public void AddRemoveGoldBonus(float f)
		{
			goldBonus += f;
		}

		public void AddRemoveExperienceBonus(float f)
		{
			experienceBonus += f;
		}
	}
}
