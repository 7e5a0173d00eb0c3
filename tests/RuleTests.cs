/*
 * The rules beneath the player's jobs are checked against the same shared scene, using Play's
 * helpers to reset the game, place walls and monsters and play out shots.
 */
using System.Collections.Generic;
using System.Linq;
using Completed;
using UnityEngine;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void WallsNeverOverlapAndTheirCellsAreTaken()
	{
		// Five new games keep their walls, and each wall's cells come from its sprite size. A 2 by
		// 1 wall at (4, 7) adds (4, 7) and (5, 7).
		for (int level = 0; level < 5; level++)
		{
			NewGame(false);
			var cells = new List<(int, int)>();
			foreach (DestroyableObject wall in Object.FindObjectsOfType<DestroyableObject>().Where(w => !w.name.StartsWith("Bonus")))
			{
				Vector3 p = wall.transform.position, size = wall.GetComponent<SpriteRenderer>().bounds.size;
				for (int x = 0; x < size.x; x++)
					for (int y = 0; y < size.y; y++)
						cells.Add(((int)p.x + x, (int)p.y + y));
			}
			// 35 distinct cells means no two walls share one. Bonus walls are left out.
			Assert.Equal(35, cells.Distinct().Count());
			Assert.All(cells, c => Assert.Equal(1, Board.boardPositions[c.Item1, c.Item2]));
		}
	}

	[Fact]
	public void AMonsterSideStepsABlockedCell()
	{
		NewGame();
		Place(Board.destroyableTilesCastle[0], 3, 9);
		Enemy monster = Monster(3, 10);
		Game.enemiesRemaining = 0;
		Shot();
		// With the cell below, (3, 9), walled, the monster steps sideways to (2, 10) instead of
		// down.
		Assert.Equal((2f, 10f), (monster.transform.position.x, monster.transform.position.y));
	}

	[Fact]
	public void FrozenAndPoisonedMonstersStayWhilePoisonHurts()
	{
		NewGame();
		Enemy frozen = Monster(3, 15), poisoned = Monster(9, 15, Board.castleSlowEnemies[0]);
		frozen.Freeze();
		poisoned.Poison();
		Game.enemiesRemaining = 0;
		for (int turn = 1; turn <= 2; turn++)
		{
			Shot();
			Assert.Equal(15, frozen.transform.position.y);
			Assert.Equal(15, poisoned.transform.position.y);
			// Poison takes 10 a turn from the slow monster's 40 health: 30 after the first shot,
			// 20 after the second.
			Assert.Equal(40 - 10 * turn, poisoned.baseHealth);
		}
		Assert.False(frozen.isFrozen);
		Assert.False(poisoned.isPoisoned);
	}

	[Fact]
	public void ASkillIsSelectedOnlyWhenOwnedAndReadyAgainAfterItsCooldown()
	{
		NewGame();
		ThePlayer.skills.Add(new Skill(4, "Empuje", 2, 25));
		Run("click SkillButton2");
		Assert.Equal(0, Game.skillSelected);
		Run("click SkillButton1");
		Game.enemiesRemaining = 0;
		Monster(0, 20);
		Shot();
		Assert.Equal(1, ThePlayer.skills[0].currentCooldown);
		Run("click SkillButton0");
		Shot();
		Assert.Equal(0, ThePlayer.skills[0].currentCooldown);
		Run("click SkillButton1");
		Run("double 325 600");
		Assert.Equal(4, ThePlayer.skills[0].index);
		// The cooldown goes to 2 on use, 1 after that turn and 0 after the next, then back to 2 at
		// the next double tap.
		Assert.Equal(2, ThePlayer.skills[0].currentCooldown);
	}

	[Fact]
	public void SkillsChangeTheShot()
	{
		NewGame();
		Game.enemiesRemaining = 0;
		Monster(0, 20);
		ThePlayer.skills.Add(new Skill(8, "Triple disparo", 0, 35));
		ThePlayer.skills.Add(new Skill(10, "Bola gigante", 0, 40));
		Game.SelectSkill(1);
		Run("double 325 600");
		Assert.Equal(3, Object.FindObjectsOfType<ShootManager>().Length);
		Until(() => Game.playersTurn);
		Game.SelectSkill(2);
		Run("double 325 600");
		ShootManager giant = Assert.Single(Object.FindObjectsOfType<ShootManager>());
		Assert.Equal(2, giant.transform.localScale.x);
		Assert.True(giant.GetComponent<Collider2D>().isTrigger);
		Until(() => Game.playersTurn);
		ThePlayer.skills.Add(new Skill(5, "Vacio", 0, 30));
		Place(Board.destroyableTilesCastle[0], 6, 10).GetComponent<DestroyableObject>().baseHealth = 100;
		Enemy pulled = Monster(5, 9);
		Game.SelectSkill(3);
		Shot();
		// The wall with health 100 survives, and the monster pulled by Vacio keeps 20, a normal
		// monster's starting health.
		Assert.Equal(20, pulled.baseHealth);
	}

	[Fact]
	public void GoldGainsTakeTheBonusAndHealthStopsAtItsMaximum()
	{
		NewGame();
		ThePlayer.AddRemoveGoldBonus(0.25f);
		ThePlayer.AddRemoveGold(10);
		// 10 gold with a 1.25 bonus is 12.5, asserted as 12. The loss of 10 takes no bonus and
		// leaves 2.
		Assert.Equal(12, ThePlayer.gold);
		ThePlayer.AddRemoveGold(-10);
		Assert.Equal(2, ThePlayer.gold);
		ThePlayer.AddRemoveHealth(5);
		Assert.Equal(ThePlayer.maxHealth, ThePlayer.health);
	}

	[Fact]
	public void ABrokenLifeBonusHealsAndShowsTheLifePopup()
	{
		NewGame();
		ThePlayer.health = 5;
		Place(Board.bonusObjects[1], 6, 10);
		Run("double 325 600");
		Until(() => ThePlayer.health == 7, 3);
		FloatingText popup = Object.FindObjectsOfType<FloatingText>().Last();
		// The lookup goes through Resources.Load<T>, which falls back to the registered
		// GameObject's SpriteRenderer.
		Assert.Same(Resources.Load<SpriteRenderer>("LifeImage").sprite, popup.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite);
		Assert.Equal("2", popup.transform.Find("PopupText").GetComponent<UnityEngine.UI.Text>().text);
	}
}
