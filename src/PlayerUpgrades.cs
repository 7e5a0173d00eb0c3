/*
 * Offers the player a choice of three different upgrades out of six and applies the one they
 * click. initUpgrades fills three parallel six-entry tables (title and description, click action,
 * sprite), which are indexed by the same number. setUpgrades then draws three distinct indices and
 * copies the matching text, sprite and click action into three fixed UI slots. Each click action
 * changes one player stat through GameManager.instance.player and then calls ResumeGame. All state
 * is static, so initUpgrades must run before setUpgrades.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Completed
{
	public class PlayerUpgrades : MonoBehaviour {
		/// <summary>
		/// Row per upgrade: column 0 is the short title and column 1 the longer description. Row i
		/// here, actions[i] and images[i] all describe the same upgrade.
		/// </summary>
		private static string[,] upgrades = new string[6,2];
		private static UnityEngine.Events.UnityAction[] actions = new UnityEngine.Events.UnityAction[6];
		private static Sprite[] images = new Sprite[6];

		/// <summary>
		/// These static initializers call GameObject.Find when the class is first used, so every
		/// named object must already be active in the loaded scene at that moment. If Find returns
		/// null, the GetComponent calls below throw.
		/// </summary>
		public static GameObject upgrade1 = GameObject.Find("Upgrade1");
		public static GameObject upgrade2 = GameObject.Find("Upgrade2");
		public static GameObject upgrade3 = GameObject.Find("Upgrade3");

		public static Text upgrade1Text = GameObject.Find("Upgrade1Text").GetComponent<Text>();
		public static Text upgrade2Text = GameObject.Find("Upgrade2Text").GetComponent<Text>();
		public static Text upgrade3Text = GameObject.Find("Upgrade3Text").GetComponent<Text>();

		public static SpriteRenderer upgrade1Image = GameObject.Find("Upgrade1Image").GetComponent<SpriteRenderer>();
		public static SpriteRenderer upgrade2Image = GameObject.Find("Upgrade2Image").GetComponent<SpriteRenderer>();
		public static SpriteRenderer upgrade3Image = GameObject.Find("Upgrade3Image").GetComponent<SpriteRenderer>();

		public static Text upgrade1ExtendedText = GameObject.Find("Upgrade1ExtendedText").GetComponent<Text>();
		public static Text upgrade2ExtendedText = GameObject.Find("Upgrade2ExtendedText").GetComponent<Text>();
		public static Text upgrade3ExtendedText = GameObject.Find("Upgrade3ExtendedText").GetComponent<Text>();

		/// <summary>
		/// Static fields initialize in textual order, so these lines rely on upgrade1 to upgrade3
		/// being assigned above them.
		/// </summary>
		public static Button upgrade1Button = upgrade1.GetComponent<Button>();
		public static Button upgrade2Button = upgrade2.GetComponent<Button>();
		public static Button upgrade3Button = upgrade3.GetComponent<Button>();

		/// <summary>
		/// Must be called before setUpgrades; until then all three tables hold nulls. Each image is
		/// taken from the SpriteRenderer of a prefab loaded from a Resources folder.
		/// </summary>
		public static void initUpgrades(){
			upgrades[0,0] = "Ataque";
			upgrades[0,1] = "Incrementa el poder el disparo";
			upgrades[1,0] = "Rebotes";
			upgrades[1,1] = "Aumenta el numero maximo de rebotes del disparo";
			upgrades[2,0] = "Vida";
			upgrades[2,1] = "Incrementa tu vida maxima y la rellena";
			upgrades[3,0] = "Espacio";
			upgrades[3,1] = "Aumenta los limites de movimiento del cañon";
			upgrades[4,0] = "EXP Bonus";
			upgrades[4,1] = "Aumenta la experiencia recibida al eliminar enemigos";
			upgrades[5,0] = "Gold Bonus";
			upgrades[5,1] = "Incrementa el oro recibida al destruir objetos";

			actions[0] = callAttackAction;
			actions[1] = callReboundsAction;
			actions[2] = callLivesAction;
			actions[3] = callSpaceAction;
			actions[4] = callExperienceAction;
			actions[5] = callGoldAction;

			images[0] = Resources.Load<SpriteRenderer>("AttackImage").sprite;
			images[1] = Resources.Load<SpriteRenderer>("ReboundsImage").sprite;
			images[2] = Resources.Load<SpriteRenderer>("LifeImage").sprite;
			images[3] = Resources.Load<SpriteRenderer>("SpaceImage").sprite;
			images[4] = Resources.Load<SpriteRenderer>("ExperienceImage").sprite;
			images[5] = Resources.Load<SpriteRenderer>("GoldImage").sprite;
		}

		/// <summary>
		/// Draws three distinct upgrade indices and fills the three slots in order.
		/// </summary>
		public static void setUpgrades(){
			int num1=-1, num2=-1, num3=-1;
			
			// The int overload of Random.Range excludes the upper bound, so this yields 0 to 5, a
			// valid row of every table.
			num1 = Random.Range(0, 6);
			upgrade1Text.text = upgrades[num1,0];
			upgrade1ExtendedText.text = upgrades[num1,1];
			upgrade1Image.sprite = images[num1];
			// Clearing first keeps only the newly drawn action; otherwise a button reused across
			// offers would run earlier actions too.
			upgrade1Button.onClick.RemoveAllListeners();
			upgrade1Button.onClick.AddListener(actions[num1]);

			num2 = Random.Range(0, 6);
			// Redraws until the index differs from slot 1. For example, if num1 is 2 and the draw
			// is 2, it draws again until it gets 0, 1, 3, 4 or 5.
			while(num2 == num1){
				num2 = Random.Range(0,6);
			}
			upgrade2Text.text = upgrades[num2,0];
			upgrade2ExtendedText.text = upgrades[num2,1];
			upgrade2Image.sprite = images[num2];
			upgrade2Button.onClick.RemoveAllListeners();
			upgrade2Button.onClick.AddListener(actions[num2]);
			
			num3 = Random.Range(0, 6);
			// Same rejection loop, excluding both earlier picks, so three of the six upgrades are
			// shown once each.
			while(num3 == num1 || num3 == num2){
				num3 = Random.Range(0,6);
			}
			upgrade3Text.text = upgrades[num3,0];
			upgrade3ExtendedText.text = upgrades[num3,1];
			upgrade3Image.sprite = images[num3];
			upgrade3Button.onClick.RemoveAllListeners();
			upgrade3Button.onClick.AddListener(actions[num3]);
		}

		/// <summary>
		/// Each callback applies one fixed increment and then resumes play, so one click both
		/// grants the upgrade and ends the choice. Here attack rises by 2, rebounds and max health
		/// by 1, and gold and experience bonuses by 0.25.
		/// </summary>
		public static void callAttackAction(){
			GameManager.instance.player.AddRemoveAttack(2);
			GameManager.instance.ResumeGame();
		}

		public static void callReboundsAction(){
			GameManager.instance.player.AddRemoveRebounds(1);
			GameManager.instance.ResumeGame();
		}

		public static void callLivesAction(){
			GameManager.instance.player.AddRemoveMaxHealth(1);
			GameManager.instance.ResumeGame();
		}

		public static void callSpaceAction(){
			GameManager.instance.player.AddRemoveCannonLimits();
			GameManager.instance.ResumeGame();
		}

		public static void callGoldAction(){
			GameManager.instance.player.AddRemoveGoldBonus(0.25f);
			GameManager.instance.ResumeGame();
		}

		public static void callExperienceAction(){
			GameManager.instance.player.AddRemoveExperienceBonus(0.25f);
			GameManager.instance.ResumeGame();
		}
	}
}
