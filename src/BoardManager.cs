/*
 * Builds and stocks each level's playfield. SetupScene clears the previous board and the per-level
 * counters, picks one of four themes at random, and has setupObjectPerLevelType point the active
 * prefab arrays (floor, walls, enemies) at that theme's sets before anything is instantiated.
 * Ground tiles, destroyable walls and the first enemies are then created under a fresh "Board"
 * transform. The boardPositions grid, indexed [x,y] with 1 meaning occupied, is shared by every
 * placement method and must exist before enemies or bonus objects are spawned.
 * removeObjectFromBoard frees cells again when a destroyable object dies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine.UI;

namespace Completed
{
	public class BoardManager : MonoBehaviour
	{
		/// <summary>
		/// Min/max pair, serializable so Unity can show and edit it in the Inspector.
		/// </summary>
		[Serializable]
		public class Count
		{
			public int min;
			public int max;
		
			public Count(int min, int max)
			{
				this.min = min;
				this.max = max;
			}
		}

		//cantidad de objetos destruibles a generar
		public int destroyableObjectsNumber = 5;
		//cantidad de objetos destruibles con tamaño de 3 en horizontal
		public int horizontalObjectsNumber = 5;
		//cantidad de objetos destruibles con tamaño de 3 en vertical
		public int verticalObjectsNumber = 5;

		//columnas
		public int columns = 13;
		//filas
		public int rows = 23;
		//número de fila del Cañon
		public int cannonRow = 4;
		//número de enemigos inicial en pantalla
		public int initialEnemyNumber = 15;

		//prefabs
		public GameObject[] exit;

		/// <summary>
		/// floorTiles, destroyableTiles, the horizontal and vertical destroyable arrays and the
		/// fast, normal, slow and special enemy arrays are working slots: setupObjectPerLevelType
		/// overwrites them with one theme's arrays on each SetupScene, so values set on them
		/// directly are replaced.
		/// </summary>
		public GameObject[] floorTiles;

		public GameObject[] destroyableTiles;

		public GameObject[] horizontalDestroyableTiles;

		public GameObject[] verticalDestroyableTiles;

		public GameObject castleLeftWall; 
		public GameObject castlePlainWall;
		public GameObject castleRightWall;

		public GameObject leftWall;
		public GameObject rightWall;
		public GameObject frontWall;

		public GameObject[] bonusObjects;

		/// <summary>
		/// Read only by InitialEnemySpawn and not swapped per theme.
		/// </summary>
		public GameObject[] enemies;

		public GameObject[] fastEnemies;

		public GameObject[] normalEnemies;

		public GameObject[] slowEnemies;

		public GameObject[] specialEnemies;

		public GameObject[] castleSlowEnemies;

		public GameObject[] castlefastEnemies;

		public GameObject[] castlenormalEnemies;

		public GameObject[] castlespecialEnemies;

		public GameObject[] desertSlowEnemies;

		public GameObject[] desertfastEnemies;

		public GameObject[] desertnormalEnemies;

		public GameObject[] desertspecialEnemies;

		public GameObject[] iceSlowEnemies;

		public GameObject[] icefastEnemies;

		public GameObject[] icenormalEnemies;

		public GameObject[] icespecialEnemies;

		public GameObject[] jungleSlowEnemies;

		public GameObject[] junglefastEnemies;

		public GameObject[] junglenormalEnemies;

		public GameObject[] junglespecialEnemies;

		// Paredes verticales
		public GameObject[] verticalWallJungle;
		public GameObject[] verticalWallDesert;
		public GameObject[] verticalWallCastle;
		public GameObject[] verticalWallIce;

		// Paredes horizontales
		public GameObject[] horizontalWallJungle;
		public GameObject[] horizontalWallDesert;
		public GameObject[] horizontalWallCastle;
		public GameObject[] horizontalWallIce;

		// Paredes destruibles
		public GameObject[] destroyableTilesCastle;
		public GameObject[] destroyableTilesDesert;
		public GameObject[] destroyableTilesJungle;
		public GameObject[] destroyableTilesIce;
		public GameObject[] destroyableTilesGlobal;

		//FloorTiles
		public GameObject[] floorTilesCastle;
		public GameObject[] floorTilesDesert;
		public GameObject[] floorTilesIce;
		public GameObject[] floorTilesJungle;

		//objetos generados cada nivel
		private List<Vector2> gridPositions = new List<Vector2>();   

		/// <summary>
		/// Cleared, with their durations set back to zero, on each SetupScene.
		/// </summary>
		public List<GameObject> lavaObjects = new List<GameObject>();
		public List<GameObject> iceObjects = new List<GameObject>();
		public List<GameObject> poisonObjects = new List<GameObject>();

		//objeto generado cada nivel
		public Transform boardHolder;

		//contabilizador para el rastreo de las posiciones que están ocupadas
		public int[,] boardPositions;

		//to manage the objects added to the board
		public int lavaObjectsDuration;
		public int iceObjectsDuration;
		public int poisonObjectsDuration;

		/// <summary>
		/// Per-level tallies reset to zero in SetupScene; objectsDestroyed is incremented by
		/// DestroyableObject.Damage.
		/// </summary>
		public int enemiesDefeated; 
		public int objectsDestroyed;

		public Text enemiesDefeatedText;
		public Text objectsDestroyedText;

		/// <summary>
		/// The four theme names; setupObjectPerLevelType has a case for each, so a random pick
		/// always matches one.
		/// </summary>
		private static string[] levelType = {"Castle","Desert","Ice","Jungle"};

		public string currentLevelType;

		//Inicializacion del tablero
		void InitialiseList()
		{
			gridPositions.Clear();

			for (int x = 0; x < columns-1; x++)
			{
				int y = 5; //declaración de la posición de inicio del juego desplazando el 3 a partir de y=1 representa "y" vertical
				while(y < rows-1){

					gridPositions.Add(new Vector2(x, y));
					y++;
				}
			}
		}

		// Configuración del suelo
		void GroundSetup ()
		{
			// Covers every column and the rows from 4 up to rows-1 with one floor tile per cell.
			for(int x = 0; x < columns; x++){
				for (int y = 4; y < rows; y++)
				{
					// Weights tile 0: with L tiles, a value in 0..3L-1 maps 0..2L to tile 0 and
					// 2L+1..3L-1 to tiles 1..L-1. Example with L=4: values 0..8 give tile 0 (9 of
					// 12), while 9, 10 and 11 give tiles 1, 2 and 3.
					int random = Random.Range(0, floorTiles.Length*3);

					if(random <= floorTiles.Length*2){
						random = 0;
					}else{
						random -= floorTiles.Length*2;
					}

					GameObject instance = Instantiate(floorTiles[random], new Vector3(x, y, 0f), Quaternion.identity);
					instance.transform.SetParent(boardHolder);
				}
			}
		}

		//Set up de los obejtos destruibles del mapa
		void DestroyableObjectsSetup()
		{
			GameObject toInstantiate = null;
			GameObject instance = null;

			int tileCount = destroyableObjectsNumber;
			int verticalObjCount = verticalObjectsNumber;
			int horizontalObjCount = horizontalObjectsNumber;

			// Fresh 13 by 23 grid indexed [x,y]; it is allocated here, so SpawnEnemies,
			// InitialEnemySpawn and SpawnBonusObject depend on this method having run first.
			boardPositions = new int [13,23];

			//generando los tiles destruibles
			while (verticalObjCount != 0 && verticalDestroyableTiles.Length > 0)
			{
				// Vertical walls take three cells upward from (posX, posY), with x in 1..12 and y
				// in 8..15, so the top cell is at most row 17. A spot is accepted only if all
				// three cells are free; otherwise a new random spot is drawn, and the loop goes on
				// until the requested count is placed.
				int posX = Random.Range(1,13);
				int posY = Random.Range(8,16);

				if(boardPositions[posX,posY] == 0 && boardPositions[posX,posY + 1] == 0 && boardPositions[posX,posY + 2] == 0){

					boardPositions[posX,posY] = 1;
					boardPositions[posX,posY+1] = 1;
					boardPositions[posX,posY+2] = 1;

					verticalObjCount--;

					toInstantiate = verticalDestroyableTiles[Random.Range(0,verticalDestroyableTiles.Length)];
					// The order is written on the prefab before Instantiate so the clone carries
					// it. Example: posY 8 gives 13 and posY 20 gives 1, so objects lower on the
					// board draw over higher ones.
					toInstantiate.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 21-posY;

					instance = Instantiate(toInstantiate,new Vector2(posX, posY), Quaternion.identity);
					instance.transform.SetParent(boardHolder);
				}
			}

			while (horizontalObjCount != 0 && horizontalDestroyableTiles.Length > 0)
			{
				// Horizontal walls take three cells rightward; x in 1..9 keeps the right end at
				// most column 11, and y runs over 8..20.
				int posX = Random.Range(1,10);
				int posY = Random.Range(8,21);

				if(boardPositions[posX,posY] == 0 && boardPositions[posX+1,posY] == 0 && boardPositions[posX+2,posY] == 0){

					boardPositions[posX,posY] = 1;
					boardPositions[posX+1,posY] = 1;
					boardPositions[posX+2,posY] = 1;

					horizontalObjCount--;

					toInstantiate = horizontalDestroyableTiles[Random.Range(0,horizontalDestroyableTiles.Length)];
					toInstantiate.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 21-posY;

					instance = Instantiate(toInstantiate,new Vector2(posX, posY), Quaternion.identity);
					instance.transform.SetParent(boardHolder);
				}
			}

			while (tileCount != 0 && destroyableTiles.Length > 0)
			{
				// Single tiles take any remaining free cell in x 1..12, y 8..20; they are placed
				// last so they fit around the three-cell walls.
				int posX = Random.Range(1,13);
				int posY = Random.Range(8,21);

				if(boardPositions[posX,posY] == 0){

					boardPositions[posX,posY] = 1;

					tileCount--;

					toInstantiate = destroyableTiles[Random.Range(0,destroyableTiles.Length)];
					toInstantiate.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 21-posY;

					instance = Instantiate(toInstantiate,new Vector2(posX, posY), Quaternion.identity);
					instance.transform.SetParent(boardHolder);
				}
			}
		}

		//configurar la escena en cada nivel
		public void SetupScene(int level)
		{
			// Destroying the old root also destroys every tile, wall and enemy parented to it.
			if (GameObject.Find ("Board")) {
				//Kill the transform of the previous board
				Destroy (GameObject.Find ("Board"));
			}

			// Per-level state is reset before the new board is built so counts from the previous
			// level don't carry over.
			GameManager.instance.enemies.Clear ();
			lavaObjects.Clear ();
			iceObjects.Clear ();
			poisonObjects.Clear ();
			lavaObjectsDuration = 0;
			iceObjectsDuration = 0;
			poisonObjectsDuration = 0;
			enemiesDefeated = 0;
			objectsDestroyed = 0;

			currentLevelType = levelType[Random.Range(0,levelType.Length)];	//elige al azar un nivel para cada partida mostrando diferentes texturas (es una especie de decoración)
			// Must run before GroundSetup, DestroyableObjectsSetup and SpawnEnemies, which read
			// the arrays it swaps in.
			setupObjectPerLevelType ();

			// The enemy quota grows by two per level: a base of 10 at level 3 gives 10 + 2*2 = 14,
			// and enemiesLeft starts at the same value.
			GameManager.instance.enemiesRemaining = GameManager.instance.enemiesPerLevelBase + (GameManager.instance.level - 1) * 2;
			GameManager.instance.enemiesLeft = GameManager.instance.enemiesRemaining;

			GameManager.instance.enemiesRemainingText.text = GameManager.instance.enemiesRemaining.ToString();

			// Created before the setup calls because each instance is parented to it.
			boardHolder = new GameObject ("Board").transform;

			GroundSetup ();

			// Must precede SpawnEnemies, because it allocates the boardPositions grid that
			// SpawnEnemies reads.
			DestroyableObjectsSetup ();

			SpawnEnemies (initialEnemyNumber);

			StartCoroutine(GameManager.instance.removeLevelInfoScreen(2f));

			// Setup ends with the game paused.
			GameManager.instance.gamePaused = true;
		}

		void Start ()
		{

		}

		void Update ()
		{

		}

		//generar enemigos
		public void SpawnEnemies(int number)
		{
			// For each enemy, draws a cell in x 1..12, y 20..22 and retries while it is occupied;
			// the cell is only read here and is not set to 1.
			GameObject toInstantiate = null;
			int cantidad = number;
			// Types cycle normal, fast, slow, special, then fast, slow, special again, so normal
			// comes only first. Example: 5 enemies give normal, fast, slow, special, fast.
			string nextEnemy = "normal";
			while (cantidad != 0)
			{
				int posX = Random.Range(1,13);
				int posY = Random.Range(20,23);

				if(boardPositions[posX,posY] == 0){
					cantidad--;

					switch (nextEnemy) {
					case "normal":
						toInstantiate = normalEnemies[Random.Range(0,normalEnemies.Length)];
						nextEnemy = "fast";
						break;
					case "fast":
						toInstantiate = fastEnemies[Random.Range(0,fastEnemies.Length)];
						nextEnemy = "slow";
						break;
					case "slow":
						toInstantiate = slowEnemies[Random.Range(0,slowEnemies.Length)];
						nextEnemy = "special";
						break;
					case "special":
						toInstantiate = specialEnemies[Random.Range(0,specialEnemies.Length)];
						nextEnemy = "fast";
						break;
					}

					toInstantiate.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 21-posY;

					//pasa el enemigo por parámetro
					SpawnEnemy(toInstantiate,new Vector2(posX, posY));
				}
			}

			// Lowers GameManager's remaining count by the full requested number once, after all
			// enemies are placed.
			GameManager.instance.AddRemoveEnemiesRemaining (-number);

			// The integer Range excludes its upper bound, so the draw is 0..5, giving a one-in-six
			// chance of a bonus object.
			if (Random.Range (0, 6) == 0) {
				SpawnBonusObject ();
			}
		}

		//generar enemigos iniciales
		public void InitialEnemySpawn(int number)
		{
			// Unlike SpawnEnemies, draws from the unthemed enemies array over rows 15..22 and
			// marks each chosen cell as occupied.
			GameObject toInstantiate = null;
			int cantidad = number;
			while (cantidad != 0)
			{
				int posX = Random.Range(1,13);
				int posY = Random.Range(15,23);

				if(boardPositions[posX,posY] == 0){
					boardPositions[posX,posY] = 1;
					cantidad--;
					toInstantiate = enemies[Random.Range(0,enemies.Length)];

					toInstantiate.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 21-posY;
					//pasa el enemigo por parámetro
					SpawnEnemy(toInstantiate,new Vector2(posX, posY));
				}
			}

			GameManager.instance.AddRemoveEnemiesRemaining (-number);
		}

		public void SpawnEnemy(GameObject enemy, Vector2 position)
		{
			// Parenting to boardHolder lets the next SetupScene destroy the enemy along with the
			// board.
			GameObject instance = Instantiate(enemy, position, Quaternion.identity);
			instance.transform.SetParent(boardHolder);
		}

		//generar objeto de bonificación
		public void SpawnBonusObject()
		{
			// Does nothing when there are no bonus prefabs. Positions span x 0..12, y 6..20 at z
			// 1, and the loop redraws until it finds an unoccupied cell.
			if (bonusObjects.Length > 0) {
				GameObject instance = null;

				int random = Random.Range (0, bonusObjects.Length);

				GameObject toInstantiate = bonusObjects [random];

				while (instance == null) {
					Vector3 toInstantiatePos = new Vector3 (Random.Range (0, 13), Random.Range (6, 21), 1f);

					if (boardPositions [(int)toInstantiatePos.x, (int)toInstantiatePos.y] == 0) {
						instance = Instantiate (toInstantiate, toInstantiatePos, Quaternion.identity);
						instance.transform.SetParent (boardHolder);
					}
				}
			}
		}

		//generar objeto de bonificación
		public void SpawnBonusEnemy()
		{
			// Uses the same bonusObjects array and the same placement as SpawnBonusObject.
			GameObject instance = null;

			// There is no empty check here, unlike SpawnBonusObject.
			int random = Random.Range (0, bonusObjects.Length);

			GameObject toInstantiate = bonusObjects [random];

			while (instance == null) {
				Vector3 toInstantiatePos = new Vector3 (Random.Range (0, 13), Random.Range (6, 21), 1f);

				if (boardPositions [(int)toInstantiatePos.x, (int)toInstantiatePos.y] == 0) {
					instance = Instantiate (toInstantiate, toInstantiatePos, Quaternion.identity);
					instance.transform.SetParent (boardHolder);
				}
			}
		}

		//configurar objetos por nivel
		public void setupObjectPerLevelType(){
			// At most one case matches; a name outside the four leaves the previous arrays in
			// place, but musicaFondoActual.Play is still called.
			switch (currentLevelType) {
			case "Castle":
				GameManager.instance.PlayBackgroundMusic (GameManager.instance.combateCastillo);
				fastEnemies = castlefastEnemies;
				normalEnemies = castlenormalEnemies;
				slowEnemies = castleSlowEnemies;
				specialEnemies = castlespecialEnemies;
				floorTiles = floorTilesCastle;
				destroyableTiles = destroyableTilesCastle;
				horizontalDestroyableTiles = horizontalWallCastle;
				verticalDestroyableTiles = verticalWallCastle;
				break;
			case "Desert":
				GameManager.instance.PlayBackgroundMusic (GameManager.instance.combateDesierto);
				fastEnemies = desertfastEnemies;
				normalEnemies = desertnormalEnemies;
				slowEnemies = desertSlowEnemies;
				specialEnemies = desertspecialEnemies;
				floorTiles = floorTilesDesert;
				destroyableTiles = destroyableTilesDesert;
				horizontalDestroyableTiles = horizontalWallDesert;
				verticalDestroyableTiles = verticalWallDesert;
				break;
			case "Ice":
				GameManager.instance.PlayBackgroundMusic (GameManager.instance.combateHielo);
				fastEnemies = icefastEnemies;
				normalEnemies = icenormalEnemies;
				slowEnemies = iceSlowEnemies;
				specialEnemies = icespecialEnemies;
				floorTiles = floorTilesIce;
				destroyableTiles = destroyableTilesIce;
				horizontalDestroyableTiles = horizontalWallIce;
				verticalDestroyableTiles = verticalWallIce;
				break;
			case "Jungle":
				GameManager.instance.PlayBackgroundMusic (GameManager.instance.combateJungla);
				fastEnemies = junglefastEnemies;
				normalEnemies = junglenormalEnemies;
				slowEnemies = jungleSlowEnemies;
				specialEnemies = junglespecialEnemies;
				floorTiles = floorTilesJungle;
				destroyableTiles = destroyableTilesJungle;
				horizontalDestroyableTiles = horizontalWallJungle;
				verticalDestroyableTiles = verticalWallJungle;
				break;
			}
			GameManager.instance.musicaFondoActual.Play ();
				
		}

		//desecha un objeto destruido
		public void removeObjectFromBoard(GameObject destroyed){
			// Frees the cells DestroyableObjectsSetup marked, choosing by the object's name: a
			// name containing VerticalWall clears the cell and the two above it, HorizontalWall
			// clears the cell and the two to its right, and anything else clears only its own
			// cell. The position is cast to int, so it must still be the placement cell.
			Vector2 destroyedPos = destroyed.transform.position;
			if (destroyed.name.Contains ("VerticalWall")) {
				boardPositions [(int)destroyedPos.x, (int)destroyedPos.y] = 0;
				boardPositions [(int)destroyedPos.x, (int)destroyedPos.y + 1] = 0;
				boardPositions [(int)destroyedPos.x, (int)destroyedPos.y + 2] = 0;
			}else if (destroyed.name.Contains("HorizontalWall")){
				boardPositions [(int)destroyedPos.x, (int)destroyedPos.y] = 0;
				boardPositions [(int)destroyedPos.x+1, (int)destroyedPos.y] = 0;
				boardPositions [(int)destroyedPos.x+2, (int)destroyedPos.y] = 0;
			}else{
				boardPositions [(int)destroyedPos.x, (int)destroyedPos.y] = 0;
			}
		}
	}
}
