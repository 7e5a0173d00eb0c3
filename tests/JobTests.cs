/*
 * Each of the player's jobs runs here against the one scene that Play's static constructor builds,
 * so every case first resets what it needs with NewGame or ShowPanel. Input goes through Run as
 * command strings: "click" names a button, "drag" and "double" give screen pixels, and "wait" lets
 * game time pass. Results are read back through Play's helpers as the names of the active panels,
 * the text of named Text objects and the fields of the game manager, board and player.
 */
using System.Linq;
using Completed;
using UnityEngine;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

/// <summary>One test for each job of the game, as a player runs it.</summary>
public class JobTests
{
	[Fact]
	public void StartShowsTheMenuOnlyAndPauses()
	{
		// Play's static constructor captures StartPanels and StartPaused straight after
		// Scene.Build, so this checks the opening state whatever ran before it.
		Assert.Equal(new[] { "GameMenuPanel" }, StartPanels);
		Assert.True(StartPaused);
	}

	[Fact]
	public void PlayStartsALevelThatOpensAfterTwoSeconds()
	{
		// The menu is shown first because an earlier case may have left the shared scene on any
		// panel.
		Game.ShowPanel(CanvasController.gameMenu);
		Run("click PlayButton");
		Assert.Equal(new[] { "LevelInfoPanel" }, Panels());
		Assert.Equal("Nivel 1", Text("LevelText"));
		Assert.True(Game.musicaFondoActual.isPlaying);
		Enemy[] monsters = Object.FindObjectsOfType<Enemy>();
		Assert.Equal(Board.initialEnemyNumber, monsters.Length);
		Assert.All(monsters, m => Assert.InRange(m.transform.position.y, 20, 22));
		// The counter shows the monsters still to come: the level's base count less the initial
		// ones already placed.
		Assert.Equal((Game.enemiesPerLevelBase - Board.initialEnemyNumber).ToString(), Text("EnemiesRemainingText"));
		Run("wait 2");
		Assert.Empty(Panels());
		Assert.False(Game.gamePaused);
		Assert.True(Game.playersTurn);
	}

	[Fact]
	public void TheCannonMovesInsideItsLimitsAndTurnsAtMostSixtyDegrees()
	{
		NewGame();
		// NewGame leaves the cannon at x 6.5, so a 100-pixel drag to the right must carry it to
		// between 8 and 8.5.
		Run("drag 325 225 425 225");
		Assert.InRange(Game.cannon.transform.position.x, 8, 8.5f);
		Run("wait 0.4");
		Run("drag 425 225 1000 225");
		Assert.InRange(Game.cannon.transform.position.x, 8, GameObject.Find("cannonRightLimit").transform.position.x - 0.5f);
		Run("wait 0.4");
		// Dragging left and down turns the cannon, and its Z angle must land between 40 and 60
		// degrees.
		Run("drag 425 400 0 300");
		Assert.InRange(Game.cannon.transform.rotation.eulerAngles.z, 40, 60);
	}

	[Fact]
	public void AShotReboundsAndBreaksAWall()
	{
		NewGame();
		GameObject wall = Place(Board.destroyableTilesCastle[0], 6, 10);
		Shot();
		// Assert.False works on the wall because a destroyed Object converts to false.
		Assert.False(wall);
		Assert.Equal(0, Board.boardPositions[6, 10]);
		Assert.Equal(5, ThePlayer.gold);
		Assert.Equal(15, ThePlayer.score);
		Assert.Equal(1, Board.objectsDestroyed);
	}

	[Fact]
	public void MonstersWalkAfterTheShotAndNewOnesCome()
	{
		NewGame();
		Enemy monster = Monster(6, 18), fast = Monster(3, 18, Board.castlefastEnemies[0]);
		// Three monsters are still to come, and the count drops to 1 after the shot, so two enter
		// this turn.
		Game.enemiesRemaining = 3;
		Shot();
		Assert.Equal(17, monster.transform.position.y, 3);
		Assert.Equal(1, Game.enemiesRemaining);
		Run("wait 1");
		// The fast monster needs one more second to reach row 16. The board then holds 4 monsters:
		// the two placed and the two that entered.
		Assert.Equal(16, fast.transform.position.y, 3);
		Assert.Equal(4, Game.enemies.Count);
	}

	[Fact]
	public void KillingTheLastMonsterCompletesTheLevelAndNextStartsAHarderOne()
	{
		NewGame();
		Enemy monster = Monster(6, 12);
		// With none left to come and one alive, killing that monster with damage 20 ends the
		// level.
		Game.enemiesRemaining = 0;
		Game.enemiesLeft = 1;
		ThePlayer.damage = 20;
		Shot();
		Assert.False(monster);
		Assert.Equal(new[] { "LevelCompletedPanel" }, Panels());
		Assert.Equal("1", Text("EnemiesDefeatedText"));
		Assert.Equal(50, ThePlayer.score);
		Assert.Equal(10, ThePlayer.experience);
		Run("click NextLevelButton");
		Assert.Equal(2, Game.level);
		// Level 2 adds two monsters to the base count, less the ones placed at once.
		Assert.Equal(Game.enemiesPerLevelBase + 2 - Board.initialEnemyNumber, Game.enemiesRemaining);
		Run("wait 0.02");
		Assert.Equal(21, Game.enemies[0].baseHealth);
		Assert.All(Object.FindObjectsOfType<DestroyableObject>().Where(w => !w.name.StartsWith("Bonus")), w => Assert.Contains(w.baseHealth, new[] { 21, 42 }));
	}

	[Fact]
	public void AMonsterAtTheWallEndsTheGameAndRetryStartsANewOne()
	{
		NewGame();
		Monster(6, 5, Board.castleSlowEnemies[0]);
		ThePlayer.health = 2;
		Game.enemiesRemaining = 0;
		Run("double 325 600");
		Until(() => Game.gamePaused);
		Assert.Equal(new[] { "GameOverPanel" }, Panels());
		Assert.Equal(0, ThePlayer.health);
		ThePlayer.AddRemoveCannonLimits();
		Run("click RetryButton");
		Assert.Equal(10, ThePlayer.health);
		Assert.Equal(new[] { "LevelInfoPanel" }, Panels());
		// The new game drops the widened limits of the Espacio upgrade.
		Run("wait 2.1");
		Run("drag 325 225 1000 225");
		// The cannon now stops between 9 and 9.5 on a far-right drag, so the limits are back to
		// their plain width.
		Assert.InRange(Game.cannon.transform.position.x, 9, 9.5f);
	}

	[Fact]
	public void LevelUpOffersThreeDifferentUpgradesAndAppliesTheChosenOne()
	{
		NewGame();
		ThePlayer.experience = 95;
		// 95 plus 10 makes 105. The asserted level 2 with 5 left means 100 points went into the
		// level.
		ThePlayer.AddRemoveExperience(10);
		Assert.Equal(new[] { "LevelUpPanel" }, Panels());
		Assert.Equal(2, ThePlayer.level);
		Assert.Equal(5, ThePlayer.experience);
		string[] offered = { Text("Upgrade1Text"), Text("Upgrade2Text"), Text("Upgrade3Text") };
		Assert.Equal(3, offered.Distinct().Count());
		ThePlayer.health = 5;
		// The left limit is read before choosing, so the Espacio case can check that it moved one
		// unit left.
		float left = GameObject.Find("cannonLeftLimit").transform.position.x;
		Run("click Upgrade1");
		Assert.Empty(Panels());
		Assert.False(Game.gamePaused);
		switch (offered[0])
		{
			case "Ataque": Assert.Equal(12, ThePlayer.damage); break;
			case "Rebotes": Assert.Equal(4, ThePlayer.rebounds); break;
			case "Vida": Assert.Equal(11, ThePlayer.health); break;
			case "Espacio": Assert.Equal(left - 1, GameObject.Find("cannonLeftLimit").transform.position.x); break;
			case "EXP Bonus": Assert.Equal(1.25f, ThePlayer.experienceBonus); break;
			case "Gold Bonus": Assert.Equal(1.25f, ThePlayer.goldBonus); break;
			default: Assert.Fail(offered[0]); break;
		}
	}

	[Fact]
	public void TheStoreSellsASkillOnlyForEnoughGold()
	{
		NewGame();
		Game.ShowPanel(CanvasController.goldStore);
		Assert.Same(Game.musicaTienda, Game.musicaFondoActual);
		string[] offered = { Text("Skill1Text"), Text("Skill2Text"), Text("Skill3Text") };
		Assert.Equal(3, offered.Distinct().Count());
		Run("click Skill1");
		Assert.Empty(ThePlayer.skills);
		ThePlayer.gold = 100;
		Run("click Skill1");
		Skill bought = Assert.Single(ThePlayer.skills);
		Assert.StartsWith(bought.text + " - " + bought.price, offered[0]);
		Assert.Equal(100 - bought.price, ThePlayer.gold);
		Assert.DoesNotContain(new[] { Text("Skill1Text"), Text("Skill2Text"), Text("Skill3Text") }, t => t.StartsWith(bought.text + " "));
	}

	[Fact]
	public void AFireTrailHurtsAMonsterOnItAndTheSkillCoolsDown()
	{
		NewGame();
		ThePlayer.skills.Add(new Skill(1, "Fuego", 2, 20));
		Run("click SkillButton1");
		Game.enemiesRemaining = 0;
		Shot();
		Assert.NotEmpty(Board.lavaObjects);
		Assert.Equal(1, ThePlayer.skills[0].currentCooldown);
		// This counts the lava pieces still alive, and the Object bool conversion skips destroyed
		// ones.
		int lava = Board.lavaObjects.Count(l => l);
		ThePlayer.damage = 1;
		Enemy monster = Monster(6, 10);
		Run("wait 0.02");
		Assert.InRange(monster.baseHealth, 15, 19);
		// Each point of health the monster lost used up one lava piece: at health 17, three fewer
		// remain.
		Assert.Equal(lava - (20 - monster.baseHealth), Board.lavaObjects.Count(l => l));
		Run("double 325 600");
		Assert.Null(GameObject.Find("Ball(Clone)"));
	}

	[Fact]
	public void PauseStopsTheTurnAndResumeGoesOn()
	{
		Game.ShowPanel(CanvasController.gameMenu);
		// From the menu, with no game running, Run reports that these buttons can't be clicked.
		Assert.StartsWith("no button", Run("click PauseButton"));
		Assert.StartsWith("no button", Run("click SkillButton1"));
		NewGame();
		Enemy monster = Monster(3, 18);
		Run("double 325 600");
		Run("click PauseButton");
		Assert.Equal(new[] { "GamePausedPanel" }, Panels());
		Run("wait 2");
		Assert.Equal(18, monster.transform.position.y);
		Run("click ResumeButton");
		Assert.Empty(Panels());
		Run("wait 2");
		Assert.Equal(17, monster.transform.position.y, 3);
	}

	[Fact]
	public void TheTutorialPagesForwardAndBack()
	{
		Game.ShowPanel(CanvasController.gameMenu);
		Run("click TutorialButton");
		Assert.Equal(new[] { "TutorialPanel" }, Panels());
		// Step 0 has no Previous button and step 2 has no Next, so two Next clicks reach the end.
		Assert.StartsWith("no button", Run("click PreviousButtonTutorial"));
		Run("click NextButtonTutorial");
		Run("click NextButtonTutorial");
		Assert.Equal(2, TutorialManager.currentStep);
		Assert.StartsWith("no button", Run("click NextButtonTutorial"));
		Run("click PreviousButtonTutorial");
		Assert.Equal(1, TutorialManager.currentStep);
		Run("click TutorialBackButton");
		Assert.Equal(new[] { "GameMenuPanel" }, Panels());
	}
}
