/*
 * Lets the player slide and aim a cannon by touch and fire with a double tap. Update runs
 * TouchMove only while GameManager exists and isn't paused. The first drag of a touch decides,
 * through movement_type, whether the cannon slides sideways or rotates, and that mode holds until
 * every finger lifts. Fire checks the turn, the pause and the skill cooldown before asking the
 * shot prefab's ShootManager to launch projectiles.
 */
using UnityEngine;

namespace Completed
{
	public class CanonManager : MonoBehaviour
	{
		private Rigidbody2D rb;

		/// <summary>
		/// Drag mode: "nothing", "move" or "rotate"; it goes back to "nothing" whenever no touch is
		/// down.
		/// </summary>
		private string movement_type = "nothing";

		private float cannonOffSetMovement;
		private Quaternion cannonOffSetRotation;

		//punto de aparicion del sprite del proyectil
		public Transform shotSpawn;
		public Transform shotSpawnLeft;
		public Transform shotSpawnRight;

		//sprite proyectil
		public Rigidbody2D shot;

		//limites del canon
		private Vector3 cannonLeftLimit;
		private Vector3 cannonRightLimit;
		private Vector2 cannonLeftLimitSize;
		private Vector2 cannonRightLimitSize;

		//size del sprite del cañon
		private Vector2 cannonSize;

		private int touchCount;

		public int skillSelected;

		/// <summary>
		/// Time of the last single tap, compared with the next tap to detect the 0.3 s double-tap
		/// window.
		/// </summary>
		public float lastTouch = 0;

		private void Awake()
		{
		}

		// Use this for initialization
		void Start ()
		{
			// The limit objects and the "Cannon" object are looked up by name once here, so they
			// must be in the scene when Start runs.
			setCannonLimits ();
			cannonSize = GameObject.Find ("Cannon").GetComponent<SpriteRenderer> ().bounds.size;
		}

		// Update is called once per frame
		void Update ()
		{
			if (GameManager.instance && (!GameManager.instance.gamePaused)) {
				TouchMove ();
			}
		}

		void TouchMove(){
			if (Input.touchCount > 0) {



				Touch t = Input.GetTouch (0);
				Vector3 screenPos = t.position;
				Vector3 targetpos = Camera.main.ScreenToWorldPoint (screenPos);

				// Touches below the cannon's bottom edge are ignored entirely.
				if (transform.position.y - cannonSize.y <= targetpos.y) {


					if (Input.touchCount == 1) {
						if (Input.GetTouch (0).phase == TouchPhase.Began) {
							// A second Began within 0.3 s fires, and lastTouch is reset to 0 so a
							// third tap starts a new pair.
							if (Time.fixedTime - lastTouch < 0.3f) {
								//touch is a double tap
								Fire();
								lastTouch = 0;
							} else {
								//touch is a single tap
								lastTouch = Time.fixedTime;
							}
						}
					}
				
					if (Input.GetTouch (0).phase == TouchPhase.Moved) {
						
						Vector2 touchDeltaPosition = Input.GetTouch (0).deltaPosition;
						touchDeltaPosition = Camera.main.ScreenToWorldPoint (touchDeltaPosition);

						// The mode is chosen on the first Moved frame. A touch between the
						// cannon's bottom edge and its y sets move and stores the finger-to-cannon
						// x offset so the cannon doesn't jump under the finger. A touch above y +
						// height - 0.5 sets rotate, and touches in between leave the mode unset
						// until a later frame.
						if (movement_type == "nothing") {
							if (transform.position.y >= targetpos.y) {
								if (transform.position.y - cannonSize.y <= targetpos.y) {
									movement_type = "move";
									cannonOffSetMovement = targetpos.x - transform.position.x;
								}
							} else {
								if (targetpos.y > transform.position.y + cannonSize.y - 0.5F) {
									//cannon is in the middle
									movement_type = "rotate";
									Debug.Log ("offset: " + cannonOffSetRotation.eulerAngles);
								} 
							}
						} else {
							
							switch (movement_type) {
							case "move":
								targetpos.y = transform.position.y;
								targetpos.z = 1;
								targetpos.x = targetpos.x - cannonOffSetMovement;
								// Applies the move only if the cannon's centre stays half its
								// width past the left limit's right edge and half its width short
								// of the right limit.
								if (targetpos.x > cannonLeftLimit.x + cannonLeftLimitSize.x + cannonSize.x / 2 && targetpos.x < cannonRightLimit.x - cannonSize.x / 2) {
									transform.position = targetpos;
								}
								break;
							case "rotate":
								// The angle from cannon to finger minus 90 makes straight up 0,
								// and it is kept only within 60 degrees on either side. Example: a
								// finger straight to the right gives -90, read back as 270, which
								// is rejected.
								Quaternion rotation = Quaternion.Euler (0, 0, Mathf.Atan2 (targetpos.y - transform.position.y, targetpos.x - transform.position.x) * Mathf.Rad2Deg - 90);
								if (rotation.eulerAngles.z < 60 || rotation.eulerAngles.z > 300) {
									transform.rotation = rotation;
								}
								break;
							}
						}
					}
				}
			} else {
				movement_type = "nothing";
			}
		}

		void MouseMove(){

			if ((Input.touchCount > 0) || Input.GetMouseButtonDown (0) || Input.GetMouseButton (0)) {
				if (Input.touchCount == 0) {
					Vector3 screenPos = Input.mousePosition;
					Vector3 targetpos = Camera.main.ScreenToWorldPoint (screenPos);

					if (movement_type == "nothing") {
						if (transform.position.y >= targetpos.y && transform.position.y - cannonSize.y + 0.5F <= targetpos.y) {
							movement_type = "move";
							cannonOffSetMovement = targetpos.x - transform.position.x;
						} else if (targetpos.y > transform.position.y + cannonSize.y - 0.5F) {
							//cannon is in the middle
							movement_type = "rotate";
							cannonOffSetRotation = Quaternion.Euler (0, 0, (Mathf.Atan2 (targetpos.y - transform.position.y, targetpos.x - transform.position.x) * Mathf.Rad2Deg) - 90) * Quaternion.Inverse (transform.rotation);  
						}
					} else {  
						switch (movement_type) {
						case "move":
							targetpos.y = transform.position.y;
							targetpos.z = 1;
							targetpos.x = targetpos.x - cannonOffSetMovement;
							if (targetpos.x > cannonLeftLimit.x + cannonLeftLimitSize.x + cannonSize.x / 2 && targetpos.x < cannonRightLimit.x - cannonSize.x / 2) {
								transform.position = targetpos;
							}
							break;
						case "rotate":
							Quaternion rotation = Quaternion.Euler (0, 0, Mathf.Atan2 (targetpos.y - transform.position.y, targetpos.x - transform.position.x) * Mathf.Rad2Deg - 90);
							if (rotation.eulerAngles.z < 60 || rotation.eulerAngles.z > 300) {
								transform.rotation = rotation;
							}
							break;
						}
					}
				}
			}
			else if(Input.GetMouseButtonUp(0)) {
				movement_type = "nothing";
			}

			if (Input.GetMouseButtonDown (1)) {
				Fire ();
			}
		}

		//obtener las maximas posiciones del cañon en el juego
		public void setCannonLimits(){
			cannonLeftLimit = GameObject.Find("cannonLeftLimit").GetComponent<Transform>().position;
			cannonRightLimit = GameObject.Find("cannonRightLimit").GetComponent<Transform>().position;

			cannonLeftLimitSize = GameObject.Find("cannonLeftLimit").GetComponent<SpriteRenderer>().bounds.size;
			cannonRightLimitSize = GameObject.Find("cannonRightLimit").GetComponent<SpriteRenderer>().bounds.size;
		}

		//disparar
		public void Fire(){
			// skillSelected 0 is the plain shot; otherwise the skill at position skillSelected - 1
			// must be off cooldown. The skill whose index is 8 fires three shots, from the centre,
			// left and right spawn points.
			if (GameManager.instance && GameManager.instance.playersTurn && (!GameManager.instance.gamePaused)) {
				skillSelected = GameManager.instance.skillSelected;
				if (skillSelected == 0 || GameManager.instance.player.skills [skillSelected - 1].currentCooldown == 0) {
					if (skillSelected > 0 && GameManager.instance.player.skills [skillSelected - 1].index == 8) {
						shot.GetComponent<ShootManager> ().shoot (shotSpawn, skillSelected);
						shot.GetComponent<ShootManager> ().shoot (shotSpawnLeft, skillSelected);
						shot.GetComponent<ShootManager> ().shoot (shotSpawnRight, skillSelected);
					} else {
						shot.GetComponent<ShootManager> ().shoot (shotSpawn, skillSelected);
					}
				}
			}
		}
	}
}
