using UnityEngine;
using System;
using System.Collections;

namespace Completed
{
	
	
	/// <summary>
	/// Registers itself with GameManager in Start. It must be removed through destroyEnemy so the
	/// manager's list and counters stay in step.
	/// </summary>
	public class Enemy : MonoBehaviour
	{
        public int enemyAttack;
       
        public int enemyExperience;

        public int baseHealth;
        private int originalBaseHealth;

        public int numberOfMoves;

        public int numberOfMovesRemaining;

        private Animator animator;
        private Material material;    

        private Vector2 target;
        private bool skipMove;                  //Boolean to determine whether or not enemy should skip a turn.

        //Layer on which collision will be checked.
       public LayerMask blockingLayer;

        private BoxCollider2D boxCollider;      //The BoxCollider2D component attached to this object.
        private Rigidbody2D rb2D;               //The Rigidbody2D component attached to this object.

        public float moveTime = 1f;           //Time it will take object to move, in seconds.
        private float inverseMoveTime;              //Used to make movement more efficient.
        private int lastMovement = 2;
		
        public int level;

        public bool isFrozen;
        public bool isPoisoned;
        public int frozenTurnsRemaining;
        public int poisonedTurnsRemaining;

        public bool isDead;


		public void Damage(int damage)
			{

			if (!isDead) 
			{
				// There is no lower clamp, so health can go negative. The isDead flag above keeps
				// a second hit from rewarding the kill twice.
				baseHealth -= damage;

				if (baseHealth <= 0) {
				AudioSource.PlayClipAtPoint(GameManager.instance.enemigoDestruido.clip, transform.position);
				isDead = true;
				destroyEnemy (this);
				// The raw experience is passed on, while the popup shows it multiplied by
				// experienceBonus and rounded. With 10 and a bonus of 1.25, the popup shows 13
				// (12.5 rounds to even, giving 12). The player's own rounding may differ.
				GameManager.instance.player.AddRemoveExperience (enemyExperience);
				// This is reached after destroyEnemy has queued Destroy. The object remains usable
				// until the end of the frame, so transform and renderer can still be read.
				FloatingTextController.CreateFloatingTextExperience (((int)Math.Round(enemyExperience * GameManager.instance.player.experienceBonus)).ToString(),
					new Vector3 (gameObject.transform.position.x + ((gameObject.GetComponent<SpriteRenderer> ().bounds.size.x) / 2), gameObject.transform.position.y + (gameObject.GetComponent<SpriteRenderer> ().bounds.size.y), gameObject.transform.position.z));
				} else {
					FloatingTextController.CreateFloatingTextDamage ((-damage).ToString (),
						new Vector3 (gameObject.transform.position.x + ((gameObject.GetComponent<SpriteRenderer> ().bounds.size.x) / 2), gameObject.transform.position.y + (gameObject.GetComponent<SpriteRenderer> ().bounds.size.y), gameObject.transform.position.z));
				}

				//update the Enemy life
				RectTransform life = transform.Find ("Health").Find ("Life").GetComponent<RectTransform> ();
				// Uses decimal so the ratio is not cut to 0 by integer division. Health 30 of 40
				// gives a bar scale of 0.75, and a negative health gives a negative scale.
				decimal enemyLife = Decimal.Divide (baseHealth, originalBaseHealth);
				life.localScale = new Vector3 ((float)enemyLife, 1, 1);
			}			
		}


        // Use this for initialization

        void Start ()
		{
			GameManager.instance.AddEnemyToList (this);
			animator = GetComponent<Animator> ();
			material = GetComponent<SpriteRenderer> ().material;
			// The x is local while the comparisons in MoveEnemy use world x. The two match only
			// while the parent has no offset.
			target = new Vector2 (transform.localPosition.x,4);

			//Get a component reference to the Enemy's BoxCollider2D
			boxCollider = GetComponent<BoxCollider2D> ();
			
			//Get a component reference to the object's Rigidbody2D
			rb2D = GetComponent<Rigidbody2D> ();
			
			//By storing the reciprocal of the move time we can use it by multiplying instead of dividing, this is more efficient.
			inverseMoveTime = 1f / moveTime;
            // The bonus uses integer division first. A base of 100 gains 5 per level above 1, but
            // any base under 20 gains nothing.
            baseHealth = baseHealth + (GameManager.instance.level -1) * (baseHealth / 20); //+5% per level
            // Captured after the level bonus, so the health bar reads full at spawn.
            originalBaseHealth = baseHealth;
		}

		private void AttemptMove (int xDir, int yDir)
		{
			bool couldMove = false;
			int i = 0;
			int temp = 0;

			// Tries up to four options in order: straight on, one side, the other side, then two
			// steps. It stops at the first free cell.
			while (!couldMove && i < 4) {


				//we dont want to stay repeating the same screen, so if the last movement was a side move we will force the down move
				if (lastMovement == 3) {
					i = 1;
				}


				switch (i) {
				case 0:
					//first try to move in the same direction is the last movement
					couldMove = Move (xDir, yDir);
					if (couldMove) {
						lastMovement = i;
					}
					break;
				case 1:
					//we cant go in the same direction we were, look for a new direction (left or right)
					if (lastMovement == 0 || lastMovement == 3) {
						// Range with ints excludes the upper bound, so this picks 1 or 2.
						temp = UnityEngine.Random.Range (1, 3); // which side?
					} else {
						temp = lastMovement;
					}

					if (temp == 1) {
						couldMove = Move (xDir + 1, yDir + 1);
					} else {
						couldMove = Move (xDir - 1, yDir + 1);
					}	
					// lastMovement records the side tried even when the move failed. Case 2 then
					// reads temp to try the opposite side.
					lastMovement = temp;
					break;
				case 2:
					//try the other direction
					if (temp == 1) {
						lastMovement = 2;
						couldMove = Move (xDir - 1, yDir + 1);
					} else {
						lastMovement = 1;
						couldMove = Move (xDir + 1, yDir + 1);
					}	
					break;
				case 3:
					//last resource, move down
					couldMove = Move (xDir, yDir + 2);
					lastMovement = i;
					break;
				}
				i++;
			}
		}
		
		
		public void MoveEnemy ()
		{
			
			//check the enemys position
			int xDir = 0;
			int yDir = 0;

			target = new Vector2 (transform.localPosition.x,4);

			// x is set to the current x above, so this branch always sets yDir. When target y is
			// 4, positions below it give 1 and positions at or above give -1.
			if (Mathf.Abs (target.x - transform.position.x) < float.Epsilon)
				yDir = target.y > transform.position.y ? 1 : -1;
			else
				xDir = target.x > transform.position.x ? 1 : -1;
			
			AttemptMove (xDir, yDir);
			
		}


		public bool Move (int xDir, int yDir)
		{
			Vector2 start = transform.position;
			Vector2 end = start + new Vector2 (xDir, yDir);
			
			// There is no lower bound on y. A negative end.y would index the board out of range
			// and throw.
			if (end.x >= 0 && end.x <= 12 && end.y <= 24 && GameManager.instance.boardScript.boardPositions[(int)end.x, (int)end.y] == 0) {
				// Returns true as soon as the motion starts, not when it finishes.
				StartCoroutine (SmoothMovement (end));
				return true;
			}
			return false;
		}



		
		public IEnumerator SmoothMovement (Vector3 end)
		{
			
			float sqrRemainingDistance = (transform.position - end).sqrMagnitude;
			
			AudioSource.PlayClipAtPoint (GameManager.instance.monsterMovement1.clip, this.transform.position);
			AudioSource.PlayClipAtPoint (GameManager.instance.monsterMovement2.clip, this.transform.position);

			
			while (sqrRemainingDistance > float.Epsilon) {
				Vector3 newPostion = Vector3.MoveTowards (rb2D.position, end, inverseMoveTime * Time.deltaTime);
				rb2D.MovePosition (newPostion);
				sqrRemainingDistance = (transform.position - end).sqrMagnitude;


				
				yield return null;
			}

			target = new Vector2 (transform.localPosition.x,4);
			// Each finished step starts the next MoveEnemy, whose own coroutine goes on with the
			// chain, so the steps run one after another until the counter reaches 0.
			numberOfMovesRemaining--;
			
			// If the number of moves remaining by this enemy is greater than 0, move towards the player.
			if (numberOfMovesRemaining > 0) {	
				MoveEnemy (); 						
				yield return new WaitForSeconds (1f); 
			}
		}


		/// <summary>
		/// This is the same glide without sounds or move counting, so it does not use up
		/// numberOfMovesRemaining.
		/// </summary>
		public IEnumerator SmoothMovementEffect (Vector3 end)
		{
			
			float sqrRemainingDistance = (transform.position - end).sqrMagnitude;
			
			
			while (sqrRemainingDistance > float.Epsilon) {
				Vector3 newPostion = Vector3.MoveTowards (rb2D.position, end, inverseMoveTime * Time.deltaTime);
				rb2D.MovePosition (newPostion);
				sqrRemainingDistance = (transform.position - end).sqrMagnitude;
				
				
				
				yield return null;
			}
		}
		
		
		
		void OnTriggerEnter2D (Collider2D other)
		{
			switch (other.gameObject.tag) {
			case "PlayerWall":
				FloatingTextController.CreateFloatingTextLife ((-enemyAttack).ToString (), new Vector3 (gameObject.transform.position.x + ((gameObject.GetComponent<SpriteRenderer> ().bounds.size.x) / 2), gameObject.transform.position.y + (gameObject.GetComponent<SpriteRenderer> ().bounds.size.y), gameObject.transform.position.z));

				// Scores the enemy like a kill and lowers enemiesLeft even when it reached the
				// wall.
				destroyEnemy (this);

				AudioSource.PlayClipAtPoint (GameManager.instance.enemigoDestruidoMuro.clip, transform.position);
				GameManager.instance.player.AddRemoveHealth (-(enemyAttack));
				break;
			case "Lava":
				// A Lava hit deals the player's current damage, and the Lava object is used up on
				// contact.
				Damage (GameManager.instance.player.damage);
				Destroy (other.gameObject);
				break;
			case "Ice":
				Freeze ();
				Destroy (other.gameObject);
				break;
			case "Poison":
				Poison ();
				Destroy (other.gameObject);
				break;
			}

		}

		public void destroyEnemy(Enemy enemy) {
			// Every removal adds 50 score, whether the enemy was killed or reached the wall. The
			// enemy argument is ignored; this is always used.
			GameManager.instance.player.score += 50;
			GameManager.instance.boardScript.enemiesDefeated++;
			GameManager.instance.enemies.Remove (this);
			GetComponent<BoxCollider2D> ().enabled = false;
			GameManager.instance.enemiesLeft --;
			
			var explosion = GetComponent<ParticleSystem>();
			explosion.transform.position = GetComponent<Renderer>().transform.position;
			explosion.transform.position = new Vector3(explosion.transform.position.x + 0.5f, explosion.transform.position.y + 0.5f, explosion.transform.position.z); 
			// Destroy is deferred to the end of the frame, so the transform is still read below to
			// place the blood effect.
			Destroy(gameObject);

			GameObject particleBlood = Resources.Load<GameObject>("BloodExplosion");
			GameObject newParticleBlood = Instantiate(particleBlood, new Vector3(explosion.transform.position.x + 0.5f, explosion.transform.position.y + 0.5f, explosion.transform.position.z), Quaternion.identity);
			newParticleBlood.GetComponent<ParticleSystem>().Play();
			Destroy(newParticleBlood, 1f);
		}

		public void Freeze(){
			// The Unity null check skips calls on an enemy that has already been destroyed.
			if (this) {
				isFrozen = true;
				// The turn count is set here, but counting down and calling Unfreeze happen
				// elsewhere.
				frozenTurnsRemaining = 2;
				animator.enabled = false;
				GetComponent<SpriteRenderer> ().material = Resources.Load<Material>("ParticleIce");
			}
		}

		public void Poison(){
			if (this) {
				isPoisoned = true;
				animator.enabled = false;
				poisonedTurnsRemaining = 2;
				GetComponent<SpriteRenderer> ().material = Resources.Load<Material>("ParticlePoison");
			}
		}

		public void Unfreeze(){
			isFrozen = false;
			animator.enabled = !isPoisoned;
			// Restores the material cached in Start, or the poison tint while poison lasts.
			GetComponent<SpriteRenderer> ().material = isPoisoned ? Resources.Load<Material>("ParticlePoison") : material;
		}

		public void Unpoison(){
			isPoisoned = false;
			animator.enabled = true;
			GetComponent<SpriteRenderer> ().material = material;
		}
    }
}
