using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Completed
{
	/// <summary>
	/// The gold store: three slots, each offering a different skill that the player does not own.
	/// As in PlayerUpgrades, the static lookups run when the class is first touched, so the store
	/// panel must be active then.
	/// </summary>
	public class Shop : MonoBehaviour {
		private static Skill[] skills = new Skill[10];

		public static GameObject[] slots = {GameObject.Find("Skill1"), GameObject.Find("Skill2"), GameObject.Find("Skill3")};
		public static Text[] slotTexts = {GameObject.Find("Skill1Text").GetComponent<Text>(), GameObject.Find("Skill2Text").GetComponent<Text>(), GameObject.Find("Skill3Text").GetComponent<Text>()};

		public static void initSkills(){
			skills[0] = new Skill(1, "Fuego", 2, 20);
			skills[1] = new Skill(2, "Hielo", 2, 20);
			skills[2] = new Skill(3, "Venom", 2, 25);
			skills[3] = new Skill(4, "Empuje", 2, 25);
			skills[4] = new Skill(5, "Vacio", 3, 30);
			skills[5] = new Skill(6, "Mini explosiones", 3, 30);
			skills[6] = new Skill(7, "Gran explosion", 4, 40);
			skills[7] = new Skill(8, "Triple disparo", 3, 35);
			skills[8] = new Skill(9, "Muro", 3, 35);
			skills[9] = new Skill(10, "Bola gigante", 4, 40);
		}

		public static void setSkills(){
			List<Skill> available = new List<Skill>(skills);
			available.RemoveAll(skill => GameManager.instance.player.skills.Exists(owned => owned.index == skill.index));

			for (int i = 0; i < slots.Length; i++) {
				// A slot hides when no skill is left for it.
				slots[i].SetActive(available.Count > 0);
				if (available.Count == 0) {
					continue;
				}
				Skill skill = available[Random.Range(0, available.Count)];
				available.Remove(skill);
				slotTexts[i].text = skill.text + " - " + skill.price + " oro";
				Button button = slots[i].GetComponent<Button>();
				button.onClick.RemoveAllListeners();
				button.onClick.AddListener(() => buySkill(skill));
			}
		}

		public static void buySkill(Skill skill){
			Player player = GameManager.instance.player;
			if (player.gold >= skill.price) {
				player.AddRemoveGold(-skill.price);
				player.skills.Add(new Skill(skill.index, skill.text, skill.baseCooldown, skill.price));
				setSkills();
			}
		}
	}
}
