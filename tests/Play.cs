using System;
using System.Linq;
using Completed;
using UnityEngine;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The example's scene, built once for all the tests, driven through the example's commands.</summary>
public static class Play
{
	public static readonly string[] StartPanels;
	public static readonly bool StartPaused;

	public static GameManager Game => GameManager.instance;
	public static BoardManager Board => Game.boardScript;
	public static Player ThePlayer => Game.player;

	static Play()
	{
		Scene.Build();
		StartPanels = Panels();
		StartPaused = Game.gamePaused;
	}

	public static string[] Panels() => CanvasController.panels.Where(p => p.activeSelf).Select(p => p.name).ToArray();

	public static string Run(string command) => Program.Run(command);

	public static string Text(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;

	/// <summary>
	/// Ends the last test's shot, StartGame, then play starts; with empty, the board loses its walls
	/// and monsters and the cannon points up.
	/// </summary>
	public static void NewGame(bool empty = true)
	{
		foreach (ShootManager ball in Object.FindObjectsOfType<ShootManager>())
			Object.Destroy(ball.gameObject);
		Game.shootTurn = false;
		Run("wait 0.02");
		Game.StartGame();
		Run("wait 2.1");
		if (!empty) return;
		foreach (Component o in Object.FindObjectsOfType<DestroyableObject>().Cast<Component>().Concat(Object.FindObjectsOfType<Enemy>()))
			Object.Destroy(o.gameObject);
		Board.boardPositions = new int[13, 23];
		Game.enemies.Clear();
		Game.cannon.transform.position = new Vector3(6.5f, 5, 0);
		Game.cannon.transform.rotation = Quaternion.identity;
		Run("wait 0.4");
	}

	public static GameObject Place(GameObject prefab, int x, int y)
	{
		GameObject placed = Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
		placed.transform.SetParent(Board.boardHolder);
		Board.boardPositions[x, y] = 1;
		Run("wait 0.02");
		return placed;
	}

	public static Enemy Monster(int x, int y, GameObject prefab = null)
	{
		Board.SpawnEnemy(prefab ?? Board.castlenormalEnemies[0], new Vector2(x, y));
		Run("wait 0.02");
		return Game.enemies.Last();
	}

	/// <summary>Steps frames until the condition holds, for at most the given game time.</summary>
	public static void Until(Func<bool> condition, float seconds = 20)
	{
		for (float t = 0; t < seconds && !condition(); t += Time.deltaTime)
			Run("wait 0.02");
		Xunit.Assert.True(condition());
	}

	/// <summary>A double tap above the cannon, then the shot and the monsters' turn run out.</summary>
	public static void Shot()
	{
		Run("double 325 600");
		Until(() => Game.playersTurn || Game.gamePaused);
	}
}
