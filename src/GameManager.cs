using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Completed
{
	/// <summary>
	/// Sits beside BoardManager. Runs the menu, the levels and the turns: the player's shot, then
	/// the monsters' turn.
	/// </summary>
	public class GameManager : MonoBehaviour
	{
		public static GameManager instance = null;

		public BoardManager boardScript;
		public Player player;

		public int level = 1;
		//enemigos del nivel 1, y nuevos enemigos por turno
		public int enemiesPerLevelBase = 10;
		public int enemiesPerTurn = 2;
		//enemigos por aparecer, y enemigos por derrotar
		public int enemiesRemaining;
		public int enemiesLeft;
		public List<Enemy> enemies = new List<Enemy>();

		public bool gamePaused = true;
		public bool playersTurn;
		public bool shootTurn;
		public int skillSelected;
		//tiempo que queda del turno de los enemigos
		private float monstersTurnTime;

		public GameObject cannon;
		//posiciones de los limites del cañon en la escena
		private Vector3 cannonLeftLimitStart, cannonRightLimitStart;

		public Text enemiesRemainingText;
		public Text levelText;
		public Text healthText;
		public Text goldText;
		public Text scoreText;

		//musica
		public AudioSource combateCastillo;
		public AudioSource combateDesierto;
		public AudioSource combateHielo;
		public AudioSource combateJungla;
		public AudioSource musicaTienda;
		public AudioSource musicaFondoActual;

		//sonidos
		public AudioSource subirNivel;
		public AudioSource abrirTienda;
		public AudioSource shootSound;
		public AudioSource rebote;
		public AudioSource explosion;
		public AudioSource objetoDestruido;
		public AudioSource enemigoDestruido;
		public AudioSource enemigoDestruidoMuro;
		public AudioSource monsterMovement1;
		public AudioSource monsterMovement2;

		void Awake()
		{
			instance = this;
			boardScript = GetComponent<BoardManager>();
			cannonLeftLimitStart = GameObject.Find("cannonLeftLimit").transform.position;
			cannonRightLimitStart = GameObject.Find("cannonRightLimit").transform.position;
			// Their static lookups need the panels still active, so they come before initCanvas.
			PlayerUpgrades.initUpgrades();
			Shop.initSkills();
			CanvasController.initCanvas();
		}

		void Update()
		{
			if (player != null) {
				healthText.text = player.health.ToString();
				goldText.text = player.gold.ToString();
				scoreText.text = player.score.ToString();
			}

			if (gamePaused) {
				return;
			}

			// The shot is over once no ball is left; the three-shot skill leaves three.
			if (shootTurn && !GameObject.Find(cannon.GetComponent<CanonManager>().shot.name + "(Clone)")) {
				shootTurn = false;
				if (enemiesLeft == 0) {
					LevelCompleted();
				} else {
					MonstersTurn();
				}
			} else if (monstersTurnTime > 0) {
				monstersTurnTime -= Time.deltaTime;
				if (monstersTurnTime <= 0) {
					EndMonstersTurn();
				}
			}
		}

		//botones de la escena
		public void StartGame()
		{
			player = new Player();
			GameObject.Find("cannonLeftLimit").transform.position = cannonLeftLimitStart;
			GameObject.Find("cannonRightLimit").transform.position = cannonRightLimitStart;
			cannon.GetComponent<CanonManager>().setCannonLimits();
			level = 1;
			skillSelected = 0;
			StartLevel();
		}

		public void NextLevel()
		{
			level++;
			StartLevel();
		}

		public void ShowPanel(GameObject panel)
		{
			CanvasController.showPanel(panel);
		}

		public void ResumeGame()
		{
			CanvasController.showGame();
		}

		//0 es el disparo básico, 1..n las habilidades del jugador
		public void SelectSkill(int n)
		{
			if (n <= player.skills.Count) {
				skillSelected = n;
			}
		}

		void StartLevel()
		{
			monstersTurnTime = 0;
			levelText.text = "Nivel " + level;
			CanvasController.showPanel(CanvasController.levelInfo);
			boardScript.SetupScene(level);
		}

		public IEnumerator removeLevelInfoScreen(float seconds)
		{
			yield return new WaitForSeconds(seconds);
			CanvasController.showGame();
			playersTurn = true;
		}

		public void PlayBackgroundMusic(AudioSource source)
		{
			musicaFondoActual.Stop();
			musicaFondoActual = source;
			musicaFondoActual.Play();
		}

		public void AddEnemyToList(Enemy enemy)
		{
			enemies.Add(enemy);
		}

		public void AddRemoveEnemiesRemaining(int n)
		{
			enemiesRemaining += n;
			enemiesRemainingText.text = enemiesRemaining.ToString();
		}

		//turno de los enemigos: los congelados y envenenados no se mueven
		void MonstersTurn()
		{
			float moveTime = 0;
			foreach (Enemy enemy in enemies.ToArray()) {
				if (enemy.isFrozen) {
					enemy.frozenTurnsRemaining--;
					if (enemy.frozenTurnsRemaining == 0) {
						enemy.Unfreeze();
					}
				} else if (enemy.isPoisoned) {
					enemy.Damage(player.damage);
					enemy.poisonedTurnsRemaining--;
					if (enemy.poisonedTurnsRemaining == 0) {
						enemy.Unpoison();
					}
				} else {
					enemy.numberOfMovesRemaining = enemy.numberOfMoves;
					enemy.MoveEnemy();
					moveTime = Math.Max(moveTime, enemy.numberOfMoves * enemy.moveTime);
				}
			}
			monstersTurnTime = moveTime + 0.5f;
		}

		void EndMonstersTurn()
		{
			if (enemiesRemaining > 0) {
				boardScript.SpawnEnemies(Math.Min(enemiesPerTurn, enemiesRemaining));
			}
			foreach (Skill skill in player.skills) {
				if (skill.currentCooldown > 0) {
					skill.currentCooldown--;
				}
			}
			if (enemiesLeft == 0) {
				LevelCompleted();
			} else {
				playersTurn = true;
			}
		}

		void LevelCompleted()
		{
			boardScript.enemiesDefeatedText.text = boardScript.enemiesDefeated.ToString();
			boardScript.objectsDestroyedText.text = boardScript.objectsDestroyed.ToString();
			CanvasController.showPanel(CanvasController.levelCompleted);
		}

		public void GameOver()
		{
			CanvasController.showPanel(CanvasController.gameOver);
		}
	}
}
