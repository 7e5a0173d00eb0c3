/*
 * Drives a cannon ball from firing until it is destroyed. shoot runs on an existing instance: it
 * ends the player's turn, ages the lava, ice and poison tiles on the board, and clones this object
 * as the flying ball with a skill-dependent sprite, size and speed. On the clone, Start sets the
 * rebound budget, Update drops effect tiles along the path, and the trigger and collision handlers
 * apply damage, skill effects and rebound counting. destroyShoot ends the ball and, for some
 * skills, fires an area effect. skillSelected is a 1-based index into
 * GameManager.instance.player.skills, and 0 means no skill.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

namespace Completed
{
	public class ShootManager : MonoBehaviour {
		public float speed;
		Rigidbody2D ballInstance;
		bool m_Fired = false;
		/// <summary>
		/// Float countdown of remaining hits; decreaseRebounds ends the ball when it reaches 0 or
		/// below.
		/// </summary>
		public float maxRebounds; //Número máximo de rebotes de la bola
		/// <summary>
		/// 1-based index into player.skills; 0 means a plain shot, which is why every skill check
		/// first tests skillSelected &gt; 0.
		/// </summary>
		public int skillSelected;
		/// <summary>
		/// Time since the last effect tile was dropped, shared by the lava, ice and poison timers
		/// in Update.
		/// </summary>
		float elapsed = 0f;
	 
		/// <summary>
		/// Runs on the cloned ball. skillSelected here is a public serialized field, so Instantiate
		/// carries the shooter's value into the clone. Skill 10 gets 999 rebounds so walls barely
		/// limit it, and skills 5 and 7 get 1, so their first counted hit triggers destroyShoot and
		/// its area effect.
		/// </summary>
		void Start()
		{
			maxRebounds = GameManager.instance.player.rebounds;
			if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 10){
				maxRebounds = 999;
			}else if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 5){
				maxRebounds = 1;
			}else if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 7){
				maxRebounds = 1;
			}
		}
	 
		/// <summary>
		/// Inside this method the parameter skillSelected hides the field, so the sprite, size and
		/// cooldown choices below use the argument, while the field is set from GameManager for the
		/// clone to copy.
		/// </summary>
		public void shoot(Transform shotSpawn, int skillSelected)
		{
			GameManager.instance.playersTurn = false;
			AudioSource.PlayClipAtPoint (GameManager.instance.shootSound.clip, shotSpawn.position);
			GameManager.instance.cannon.GetComponent<Transform>().Find("shotSpawn").GetComponent<ParticleSystem>().Play();
			elapsed = 0f;
			this.skillSelected = GameManager.instance.skillSelected;

			// Durations drop once per shot and cleanTiles clears a list only when its duration is
			// exactly 0. Worked example: tiles dropped during shot N set the duration to 2; shot
			// N+1 lowers it to 1 and keeps them; shot N+2 lowers it to 0 and destroys them.
			GameManager.instance.boardScript.lavaObjectsDuration--;
			cleanTiles(GameManager.instance.boardScript.lavaObjectsDuration, GameManager.instance.boardScript.lavaObjects);

			GameManager.instance.boardScript.iceObjectsDuration--;
			cleanTiles(GameManager.instance.boardScript.iceObjectsDuration, GameManager.instance.boardScript.iceObjects);

			GameManager.instance.boardScript.poisonObjectsDuration--;
			cleanTiles(GameManager.instance.boardScript.poisonObjectsDuration, GameManager.instance.boardScript.poisonObjects);

			GameManager.instance.shootTurn = true;
			// Cloning this ball's own Rigidbody2D duplicates the whole GameObject, including this
			// component, at the spawn point.
			ballInstance = Instantiate(GetComponent<Rigidbody2D>(), shotSpawn.position, shotSpawn.rotation);
			ballInstance.velocity = speed * shotSpawn.forward;
			// Resets the clone's rotation after using shotSpawn's rotation only for the spawn.
			ballInstance.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
			if(skillSelected > 0){
				switch(GameManager.instance.player.skills[skillSelected-1].index){
					case 1:
						ballInstance.GetComponent<SpriteRenderer>().sprite = Resources.Load<SpriteRenderer>("ball_fire").sprite;
					break;
					case 2:
						ballInstance.GetComponent<SpriteRenderer>().sprite = Resources.Load<SpriteRenderer>("ball_ice").sprite;
					break;
					case 3:
						ballInstance.GetComponent<SpriteRenderer>().sprite = Resources.Load<SpriteRenderer>("ball_poison").sprite;
					break;
					case 4:
						ballInstance.GetComponent<SpriteRenderer>().sprite = Resources.Load<SpriteRenderer>("ball_knockback").sprite;
					break;
					case 5:
						ballInstance.GetComponent<SpriteRenderer>().sprite = Resources.Load<SpriteRenderer>("ball_void").sprite;
					break;
					case 6:
						ballInstance.GetComponent<SpriteRenderer>().sprite = Resources.Load<SpriteRenderer>("ball_miniexplosion").sprite;
					break;
					case 7:
						ballInstance.GetComponent<SpriteRenderer>().sprite = Resources.Load<SpriteRenderer>("ball_bigexplosion").sprite;
					break;
					case 8:
						ballInstance.GetComponent<SpriteRenderer>().sprite = Resources.Load<SpriteRenderer>("ball_base").sprite;
					break;
					case 9:
						ballInstance.GetComponent<SpriteRenderer>().sprite = Resources.Load<SpriteRenderer>("ball_wall").sprite;
					break;
					case 10:
						ballInstance.GetComponent<SpriteRenderer>().sprite = Resources.Load<SpriteRenderer>("ball_big").sprite;
					break;
				}
			}else{
				ballInstance.GetComponent<SpriteRenderer>().sprite = Resources.Load<SpriteRenderer>("ball_base").sprite;
			}

			// Final velocity is set here: skill 10 is four times larger, half speed, and a
			// trigger, so it passes through colliders and reaches OnTriggerEnter2D instead of
			// OnCollisionEnter2D.
			if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 10){
				ballInstance.GetComponent<Transform>().localScale = ballInstance.GetComponent<Transform>().localScale * 4.0f;
				ballInstance.GetComponent<Collider2D>().isTrigger = true;
				ballInstance.velocity = (speed*shotSpawn.forward*0.5f);
			}else{
				ballInstance.velocity = speed * shotSpawn.forward;
			}

			// Starts the chosen skill's cooldown at its base value.
			if(skillSelected > 0){
				GameManager.instance.player.skills[skillSelected-1].currentCooldown = GameManager.instance.player.skills[skillSelected-1].baseCooldown;
			}

		}

		/// <summary>
		/// Drops an effect tile every interval while flying: lava every 0.04 s, poison every 0.1 s,
		/// ice every 0.2 s. Resetting elapsed to 0 rather than subtracting the interval discards
		/// any overshoot in each frame.
		/// </summary>
		void Update(){
			/* Controles de particulas por skill */
			if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 1){
				elapsed += Time.deltaTime;
				if(elapsed >= 0.04f) {
					elapsed = 0f;
					SetLava();
				}
			}

			if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 2){
				elapsed += Time.deltaTime;
				if(elapsed >= 0.2f) {
					elapsed = 0f;
					SetIce();
				}
			}

			if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 3){
				elapsed += Time.deltaTime;
				if(elapsed >= 0.1f) {
					elapsed = 0f;
					SetPoison();
				}
			}
		}

		/// <summary>
		/// Spins the ball each physics step about the negative z axis: 20 degrees with skill 9, 10
		/// otherwise.
		/// </summary>
		void FixedUpdate(){
			if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 9){
				transform.Rotate(Vector3.back * 20);
			}else{
				transform.Rotate(Vector3.back * 10);
			}
		}

		/// <summary>
		/// Handles trigger contacts, which includes every contact made by the skill 10 ball since
		/// it is a trigger. A Monster hit here does not spend a rebound, but a DestroyableObject
		/// hit does.
		/// </summary>
		void OnTriggerEnter2D(Collider2D other)
		{
    			switch(other.gameObject.tag){
				case "Monster":
				Enemy enemyComponent = (Enemy)other.gameObject.GetComponent(typeof(Enemy));
					enemyComponent.Damage(GameManager.instance.player.damage);

					// Venom is chosen by the skill's text rather than its index. It poisons every
					// Monster within radius 2 of the ball, and the struck enemy is included if it
					// is in range.
					if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].text == "Venom"){
						GameObject prefab = Resources.Load<GameObject>("MiniExplosion");
						GameObject instance = Instantiate(prefab, gameObject.transform.position, Quaternion.identity);
						instance.GetComponent<ParticleSystem>().Play();
						Collider2D[] items = ExplosionCheck(gameObject.transform.position, 2.0f);
						for(int i=0; i<items.Length; i++){
							switch(items[i].gameObject.tag){
								case "Monster":
									Enemy itemComponent = (Enemy)items[i].gameObject.GetComponent(typeof(Enemy));
									itemComponent.Poison();
								break;
							}
						}
					}

					// Knockback, skill 4, pushes a living enemy 3 units up, capped at y 22: an
					// enemy at y 20.5 would move to 22, not 23.5.
					if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 4 && !enemyComponent.isDead){
						float newYpos = enemyComponent.transform.position.y + 3.0f;
						if(newYpos > 22){
							newYpos = 22;
						}
						StartCoroutine(enemyComponent.SmoothMovementEffect(new Vector3(enemyComponent.transform.position.x, newYpos, enemyComponent.transform.position.z)));
					}

					// Skill 6 hits everything tagged Monster or DestroyableObject within radius 2
					// with full player damage, so the struck monster can be damaged twice.
					if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 6){
						GameObject prefab = Resources.Load<GameObject>("MiniExplosion");
						GameObject instance = Instantiate(prefab, gameObject.transform.position, Quaternion.identity);
						instance.GetComponent<ParticleSystem>().Play();
						Collider2D[] items = ExplosionCheck(gameObject.transform.position, 2.0f);
						for(int i=0; i<items.Length; i++){
							switch(items[i].gameObject.tag){
								case "Monster":
									Enemy itemComponent = (Enemy)items[i].gameObject.GetComponent(typeof(Enemy));
									itemComponent.Damage(GameManager.instance.player.damage);
								break;
								case "DestroyableObject":
									DestroyableObject destItemComponent = (DestroyableObject)items[i].gameObject.GetComponent(typeof(DestroyableObject));
									destItemComponent.Damage(GameManager.instance.player.damage);
								break;
							}
						}
					}

					ParticleSystem ps = GetComponent<ParticleSystem>();
					ps.Play ();
				break;
				// Reaching the top wall always ends the ball, whatever rebounds remain.
				case "TopWall":
					destroyShoot(gameObject);
				break;
				case "Wall":
					// Only the trigger-mode skill 10 ball ends on a Wall; other balls hit walls
					// through OnCollisionEnter2D.
					if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 10){
						destroyShoot(gameObject);
					}
				break;
				case "DestroyableObject":
					DestroyableObject objectComponent = (DestroyableObject)other.gameObject.GetComponent(typeof(DestroyableObject));
					objectComponent.Damage(GameManager.instance.player.damage);
					decreaseRebounds();

					// Skill 6 blast on objects uses radius 1, half the radius used for monsters.
					if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 6){
						GameObject prefab = Resources.Load<GameObject>("MiniExplosion");
						GameObject instance = Instantiate(prefab, gameObject.transform.position, Quaternion.identity);
						instance.GetComponent<ParticleSystem>().Play();
						Collider2D[] items = ExplosionCheck(gameObject.transform.position, 1.0f);
						for(int i=0; i<items.Length; i++){
							switch(items[i].gameObject.tag){
								case "Monster":
									Enemy itemComponent = (Enemy)items[i].gameObject.GetComponent(typeof(Enemy));
									itemComponent.Damage(GameManager.instance.player.damage);
								break;
								case "DestroyableObject":
									DestroyableObject destItemComponent = (DestroyableObject)items[i].gameObject.GetComponent(typeof(DestroyableObject));
									destItemComponent.Damage(GameManager.instance.player.damage);
								break;
							}
						}
					}
				break;
			}
		}
	 
		/// <summary>
		/// Handles solid contacts; every collision, whatever the tag, plays the hit particles and
		/// spends one rebound.
		/// </summary>
		void OnCollisionEnter2D(Collision2D collision)
		{
			switch(collision.collider.gameObject.tag){
				case "DestroyableObject":
					DestroyableObject objectComponent = (DestroyableObject)collision.collider.gameObject.GetComponent(typeof(DestroyableObject));
					objectComponent.Damage(GameManager.instance.player.damage);

					if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 6){
						GameObject prefab = Resources.Load<GameObject>("MiniExplosion");
						GameObject instance = Instantiate(prefab, gameObject.transform.position, Quaternion.identity);
						instance.GetComponent<ParticleSystem>().Play();
						Collider2D[] items = ExplosionCheck(gameObject.transform.position, 2.0f);
						for(int i=0; i<items.Length; i++){
							switch(items[i].gameObject.tag){
								case "Monster":
									Enemy itemComponent = (Enemy)items[i].gameObject.GetComponent(typeof(Enemy));
									itemComponent.Damage(GameManager.instance.player.damage);
								break;
								case "DestroyableObject":
									DestroyableObject destItemComponent = (DestroyableObject)items[i].gameObject.GetComponent(typeof(DestroyableObject));
									destItemComponent.Damage(GameManager.instance.player.damage);
								break;
							}
						}
					}
				break;
				case "Wall":
					// Skill 9 freezes horizontal motion on a wall hit and multiplies velocity by
					// 1.5, so the ball keeps moving only along y.
					if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 9){
						GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX;
						GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity * 1.5f;
					}
				break;
			}
			ParticleSystem ps = GetComponent<ParticleSystem>();
			ps.Play();
			decreaseRebounds();
		}
		/// <summary>
		/// Stops, hides and uncollides the ball at once, but destroys it after 1 second so its
		/// particle system can finish playing. Removing the collider stops further hits from
		/// calling back in.
		/// </summary>
		public void destroyShoot(GameObject shoot){
			
			GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
			GetComponent<Renderer>().enabled = false;
			ParticleSystem ps = GetComponent<ParticleSystem>();
			ps.Play();
			Destroy(GetComponent<Collider2D>());
			Destroy(shoot, 1.0f);

			// Skill 7 detonates on destruction: full player damage to every Monster or
			// DestroyableObject within radius 4.
			if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 7){
				AudioSource.PlayClipAtPoint (GameManager.instance.explosion.clip, transform.position);
				GameObject prefab = Resources.Load<GameObject>("BigExplosion");
				GameObject instance = Instantiate(prefab, gameObject.transform.position, Quaternion.identity);
				instance.GetComponent<ParticleSystem>().Play();
				Collider2D[] items = ExplosionCheck(gameObject.transform.position, 4.0f);

				for(int i=0; i<items.Length; i++){
					switch(items[i].gameObject.tag){
						case "Monster":
							Enemy itemComponent = (Enemy)items[i].gameObject.GetComponent(typeof(Enemy));
							itemComponent.Damage(GameManager.instance.player.damage);
						break;
						case "DestroyableObject":
							DestroyableObject destItemComponent = (DestroyableObject)items[i].gameObject.GetComponent(typeof(DestroyableObject));
							destItemComponent.Damage(GameManager.instance.player.damage);
							ps = GetComponent<ParticleSystem>();
							ps.Play();
						break;
					}
				}
			}

			// Skill 5 pulls each Monster within radius 4 toward the ball, at most 4 units per
			// axis, rounded to whole units. The later axis checks compare the enemy's unchanged
			// transform, so at most one x branch and one y branch apply. Worked example: ball at
			// (5, 10), monster at (7.6, 13): the x gap 2.6 rounds to 3, giving x 4.6, and the y
			// gap 3 gives y 10.
			if(skillSelected > 0 && GameManager.instance.player.skills[skillSelected-1].index == 5){
				GameObject prefab = Resources.Load<GameObject>("VoidExplosion");
				GameObject instance = Instantiate(prefab, gameObject.transform.position, Quaternion.identity);
				instance.GetComponent<ParticleSystem>().Play();
				Collider2D[] items = ExplosionCheck(gameObject.transform.position, 4.0f);
				Destroy (instance, 2.0f);
				for(int i=0; i<items.Length; i++){
					switch(items[i].gameObject.tag){
						case "Monster":
							Enemy itemComponent = (Enemy)items[i].gameObject.GetComponent(typeof(Enemy));
							float distance=0.0f;
							Vector3 newPosition = new Vector3(itemComponent.transform.position.x, itemComponent.transform.position.y, itemComponent.transform.position.z);
							if(itemComponent.transform.position.x > gameObject.transform.position.x){
								distance = itemComponent.transform.position.x - gameObject.transform.position.x;
								if(distance>4.0f){
									distance=4.0f;
								}
								distance = Mathf.Round(distance);
								newPosition.x -= distance;
							}
							if(itemComponent.transform.position.y > gameObject.transform.position.y){
								distance = itemComponent.transform.position.y - gameObject.transform.position.y;
								if(distance>4.0f){
									distance=4.0f;
								}
								distance = Mathf.Round(distance);
								newPosition.y -= distance;
							}
							if(itemComponent.transform.position.x < gameObject.transform.position.x){
								distance = gameObject.transform.position.x - itemComponent.transform.position.x;
								if(distance>4.0f){
									distance=4.0f;
								}
								distance = Mathf.Round(distance);
								newPosition.x += distance;
							}
							if(itemComponent.transform.position.y < gameObject.transform.position.y){
								distance = gameObject.transform.position.y - itemComponent.transform.position.y;
								if(distance>4.0f){
									distance=4.0f;
								}
								// Limits the upward pull so the target y stays at or below 21
								// before rounding: from y 17.6 with the ball at y 22, the gap 4.4
								// is capped to 4, then to 3.4 since 21.6 exceeds 21, and rounds to
								// 3, giving 20.6.
								if(itemComponent.transform.position.y + distance > 21.0f){
									distance = 21.0f - itemComponent.transform.position.y;
								}
								distance = Mathf.Round(distance);
								newPosition.y += distance;
							}
						    StartCoroutine(itemComponent.SmoothMovementEffect(newPosition));
						break;
					}
				}
			}
		}

		/// <summary>
		/// Plays the rebound sound on every call, including the one that ends the ball.
		/// </summary>
		public void decreaseRebounds(){
			AudioSource.PlayClipAtPoint (GameManager.instance.rebote.clip, transform.position);
			maxRebounds -= 1;
			if(maxRebounds <= 0){
				destroyShoot(gameObject);
			}
		}

		/// <summary>
		/// Lava, ice and poison tiles work the same way: spawn at the ball's x and y on z 0, record
		/// the tile in the board's list so cleanTiles can remove it, parent it under boardHolder,
		/// and reset that effect's lifetime to 2 shots.
		/// </summary>
		public void SetLava()
		{
			GameObject prefabLava = Resources.Load<GameObject>("LavaCircle");
			//Instantiate the prefab in the ground.
			GameObject objectiveLava = Instantiate(prefabLava, new Vector3(gameObject.GetComponent<Transform>().position.x, gameObject.GetComponent<Transform>().position.y, 0), Quaternion.identity);
			GameManager.instance.boardScript.lavaObjects.Add(objectiveLava);
			objectiveLava.transform.SetParent(GameManager.instance.boardScript.boardHolder);
			GameManager.instance.boardScript.lavaObjectsDuration = 2;
		}

		public void SetIce()
		{
			GameObject prefabIce = Resources.Load<GameObject>("IceCircle");
			//Instantiate the prefab in the ground.
			GameObject objectiveIce = Instantiate(prefabIce, new Vector3(gameObject.GetComponent<Transform>().position.x, gameObject.GetComponent<Transform>().position.y, 0), Quaternion.identity);
			GameManager.instance.boardScript.iceObjects.Add(objectiveIce);
			objectiveIce.transform.SetParent(GameManager.instance.boardScript.boardHolder);
			GameManager.instance.boardScript.iceObjectsDuration = 2;
		}

		public void SetPoison()
		{
			GameObject prefabPoison = Resources.Load<GameObject>("PoisonCircle");
			//Instantiate the prefab in the ground.
			GameObject objectivePoison = Instantiate(prefabPoison, new Vector3(gameObject.GetComponent<Transform>().position.x, gameObject.GetComponent<Transform>().position.y, 0), Quaternion.identity);
			GameManager.instance.boardScript.poisonObjects.Add(objectivePoison);
			objectivePoison.transform.SetParent(GameManager.instance.boardScript.boardHolder);
			GameManager.instance.boardScript.poisonObjectsDuration = 2;
		}

		/// <summary>
		/// Destroys every tracked tile and empties the list only when the duration is exactly 0; at
		/// any other value, positive or negative, the tiles stay.
		/// </summary>
		public void cleanTiles(int objectsDuration, List<GameObject> objects){
			if(objectsDuration == 0){
				for(int i=0; i<objects.Count; i++){
					Destroy(objects[i]);
				}
				objects.Clear();
			}
		}

		/// <summary>
		/// Returns every collider overlapping the circle, including the ball's own; callers act
		/// only on the tags they switch on.
		/// </summary>
		public Collider2D[] ExplosionCheck(Vector2 center, float radius){
			return Physics2D.OverlapCircleAll(center, radius);
		}

	}
}
