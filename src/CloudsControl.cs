/*
 * Keeps a vertical stack of clouds and a collision line ahead of play. Awake records the
 * container's children, a cloud's height, the line's offset from the camera, the container's
 * offset from the player and each cloud's starting local position. Start, which is public and can
 * run again, puts all of these back relative to the current camera and player. OrderCloudChange
 * moves the lowest cloud above the highest, and LineCloudMove steps the line up by its camera
 * offset.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JumpUp
{
	public class CloudsControl : MonoBehaviour
	{
		#region Init

		public Transform cloudsContainer;
		public Transform lineCloudCollide;
		public Transform cloudExample;

		private List<Transform> cloudsList = new List<Transform> ();
		private List<Vector3> cloudsInitPos = new List<Vector3> ();

		private float cloudHight;

		private float yLineCollideShift;
		private float deltaClouds;
        #endregion

        #region Unity lifecycle


        private void Awake ()
		{
			foreach (Transform cloud in cloudsContainer) {
				cloudsList.Add (cloud);
			}
			cloudHight = cloudExample.GetComponent <BoxCollider2D> ().size.y;
			// Awake needs GameManager's MainCamera and Player to be set already.
			yLineCollideShift = lineCloudCollide.position.y - PersistentSingleton<GameManager>.Instance.MainCamera.position.y;
			deltaClouds = cloudsContainer.position.y - PersistentSingleton<GameManager>.Instance.Player.position.y;
			foreach (Transform cloud in cloudsList) {
				cloudsInitPos.Add (cloud.localPosition);
			}
		}

		public void Start ()
		{
            //line cloud collide on top of the Camera 
			lineCloudCollide.position = new Vector3 (
				0, 
				PersistentSingleton<GameManager>.Instance.MainCamera.position.y + yLineCollideShift, 
				lineCloudCollide.position.z
			);
            //container on top of the Player
			float newPosY = PersistentSingleton<GameManager>.Instance.Player.position.y + deltaClouds;
			cloudsContainer.position = new Vector3 (cloudsContainer.position.x, newPosY, cloudsContainer.position.z);
            //clouds on ush primordial positions
			for (int i = 0; i < cloudsList.Count; i++) {
				// Local positions, so each cloud returns to its place inside the moved container.
				cloudsList [i].localPosition =  cloudsInitPos [i] ;
			}
		}

		#endregion

		public void OrderCloudChange ()
		{
			//method is getting down for game comfortability but still mantaining floating affect
			float minY = 100000;
			float maxY = -100000;
			Transform cloudMinY = null;
			Transform cloudMaxY = null;
			for (int i = 0; i < cloudsList.Count; i++) {
				if (cloudsList [i].position.y < minY) {
					minY = cloudsList [i].position.y;
					cloudMinY = cloudsList [i];
				}
				if (cloudsList [i].position.y > maxY) {
					maxY = cloudsList [i].position.y;
					cloudMaxY = cloudsList [i];
				}	
			}
			// Example: clouds at y 0, 1.5 and 3 with height 1.5 move the cloud at 0 to 4.5, so no
			// gap appears above.
			float newPosY = cloudMaxY.position.y + cloudHight;
			cloudMinY.position = new Vector3 (cloudMinY.position.x, newPosY, cloudMinY.position.z);

		}

		public void LineCloudMove ()
		{
			// Example: shift 3 and the line at 5 gives 8. The x position is reset to 0.
			float newCloudCollideY = lineCloudCollide.position.y + yLineCollideShift;
			lineCloudCollide.position = new Vector3 (0, newCloudCollideY, lineCloudCollide.position.z);

		}
	}
}
