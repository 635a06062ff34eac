/*
 * Moves the camera up during play and keeps the background at the camera's height. Awake registers
 * the camera with GameManager, and Start takes the player and the follow distance from it. Each
 * LateUpdate either creeps the camera upward while the player is near it or, once the player
 * passes upLimit, eases it onto target.
 */
using UnityEngine;

namespace JumpUp
{
	public class CameraMove : MonoBehaviour
	{
		#region Init

		public Transform backGround;
		public Transform upLimit;
		public Transform target;

		private float journeyLength;
		private Transform player;
		private PlayerManager playerManager;
		private float timeCamMove;
		public float smoothTimeCameraTop = 0.3f;
		public float smoothTimeCameraInGame = 0.5f;
		private Vector3 velocity = Vector3.zero;
		public float nextScore = 2f;
		public float deltaInit = 2f;

		#endregion

		#region Unity lifecycle

		private void Awake ()
		{
			//get from the game manager
			PersistentSingleton<GameManager>.Instance.MainCamera = this.transform;
		}

		// Use this for initialization
		private void Start ()
		{
			if (player == null) {
				player = PersistentSingleton<GameManager>.Instance.Player;
			}
			if (playerManager == null) {
				playerManager = player.GetComponent<PlayerManager> ();
			}
			// Overwrites the value set in the inspector.
			deltaInit = PersistentSingleton<GameManager>.Instance.DeltaInit;
		}

		private void LateUpdate ()
		{
			if (player != null) {
				// Example: camera y 10, deltaInit 2, player y 8.5 gives 1.5 < 2, so the camera
				// moves; TapCount must also exceed 1.
				if (this.transform.position.y - player.position.y < deltaInit && playerManager.TapCount > 1) {
					if (player.position.y < upLimit.position.y) {
						// The goal is recomputed each frame as one unit above the current
						// position, so the camera keeps rising as long as the condition holds.
						nextScore = this.transform.position.y + 1;

						gameObject.transform.position = new Vector3 (
							this.transform.position.x,
							Mathf.SmoothDamp (this.transform.position.y, nextScore, ref this.velocity.y, smoothTimeCameraInGame),
							this.transform.position.z);
					}
				}
				if (player.position.y >= upLimit.position.y) {
					// Both branches share velocity.y, so the switch to the top target continues
					// smoothly from the current speed.
					this.transform.position = new Vector3 (
							this.transform.position.x,
							Mathf.SmoothDamp (this.transform.position.y, target.position.y, ref this.velocity.y, smoothTimeCameraTop),
							this.transform.position.z
					                                      );
				}
				backGround.position = new Vector3 (backGround.position.x, this.transform.position.y, backGround.position.z);

			}
		}

		#endregion
	}
}
