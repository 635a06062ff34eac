/*
 * Applies the chosen character to gameplay by setting the player's sprite and the particle
 * material. The constructor takes the material and sprite arrays from GameManager and saves
 * "Monkey" as the choice when none is stored. CharacterChange then matches names against the saved
 * choice.
 */
using UnityEngine;

namespace JumpUp
{
	public class CharactersCtrl
	{
		#region Init

		private Material[] materials4Particles;
		private Sprite[] charactersGamePlay;
		private ParticleSystemRenderer particales;
		private SpriteRenderer playerSpriteRen;

		#endregion

		#region Unity lifecycle

		public CharactersCtrl (ParticleSystem particales, SpriteRenderer playerSpriteRen)
		{
			materials4Particles = PersistentSingleton<GameManager>.Instance.Materials4Particles;
			charactersGamePlay = PersistentSingleton<GameManager>.Instance.CharactersGamePlay;
			this.particales = particales.GetComponent<ParticleSystemRenderer> ();
			this.playerSpriteRen = playerSpriteRen;

			// Unity's GetString returns an empty string for a missing key, so a first run gets the
			// default.
			if (PlayerPrefs.GetString (PersistentSingleton<GameManager>.Instance.CHARACTER_SELECT_PREFS) == string.Empty) {
				PlayerPrefs.SetString (PersistentSingleton<GameManager>.Instance.CHARACTER_SELECT_PREFS, "Monkey");
			}
		}

		#endregion

		//in menu on character changed this method configures character
		public void CharacterChange ()
		{

			// The same index reads charactersGamePlay, so that array needs at least as many
			// entries as materials4Particles.
			for (int i = 0; i < materials4Particles.Length; i++) {

				// Matching is by substring, in opposite directions for material and sprite. When
				// several entries match, the last one wins.
				if (PlayerPrefs.GetString (PersistentSingleton<GameManager>.Instance.CHARACTER_SELECT_PREFS).Contains (materials4Particles [i].name)) {
					particales.material = materials4Particles [i];
				}
				
				if (charactersGamePlay [i].name.Contains (PlayerPrefs.GetString (PersistentSingleton<GameManager>.Instance.CHARACTER_SELECT_PREFS))) {
					playerSpriteRen.sprite = charactersGamePlay [i];
				}
			}
		}
	}
}
