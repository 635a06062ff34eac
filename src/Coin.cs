/*
 * Handles a coin pickup. A trigger from the player plays the shared coin particles, adds one to
 * the saved coin count, refreshes the display and hides the coin by disabling its collider and
 * making it transparent. The coin comes back either after the player climbs far enough above it or
 * when MenuManager raises OnRestart.
 */
using UnityEngine;
using System;

namespace JumpUp
{
	public class Coin : MonoBehaviour
	{

		#region Initialization

		private ParticleSystem particleCoins;
		private GameObject bufCoin;
		private GameManager gameManager;
		private CircleCollider2D circleCollider;
		private SpriteRenderer spriteRenderer;

		#endregion

		#region Unity lifecycle

		private void Awake ()
		{
			circleCollider = GetComponent <CircleCollider2D> ();
			spriteRenderer = GetComponent <SpriteRenderer> ();
			gameManager = PersistentSingleton<GameManager>.Instance;
			particleCoins = gameManager.particleCoins;
		}

		private void OnEnable ()
		{
			// Subscribing on enable and unsubscribing on disable keeps inactive coins off the
			// restart event.
			MenuManager.OnRestart += CoinRecover;
		}

		private void OnDisable ()
		{
			MenuManager.OnRestart -= CoinRecover;
		}
		
		// Update is called once per frame
		private void Update ()
		{
			if (!circleCollider.isActiveAndEnabled) {
				// Example: DeltaInit 2 means the player must be more than 10 units above the coin.
				if ((gameManager.Player.transform.position.y - transform.position.y) > (5 * gameManager.DeltaInit)) {
					circleCollider.enabled = true;
					spriteRenderer.color = new Color32 (255, 255, 255, 255);
				}
			}
		}

		void OnTriggerEnter2D (Collider2D other)
		{
			if (other.name.Contains ("Player")) {
				particleCoins.transform.position = transform.position;
				particleCoins.Play ();
				PlayerPrefs.SetInt (
                        gameManager.COINS_AMOUNT_PREFS,
                        PlayerPrefs.GetInt (gameManager.COINS_AMOUNT_PREFS) + 1
				);
				PersistentSingleton<MenuManager>.Instance.CoinsShow ();
				// Hides the coin without deactivating the GameObject, so Update keeps running and
				// the restart subscription stays.
				circleCollider.enabled = false;
				spriteRenderer.color = new Color32 (255, 255, 255, 0);
				PersistentSingleton<AudioManager>.Instance.PlayGoinCollide ();
			}
		}

		#endregion

		#region Private Behaviour

		public void CoinRecover ()
		{
			circleCollider.enabled = true;
			spriteRenderer.color = new Color32 (255, 255, 255, 255);
		}

		#endregion
	}
}
