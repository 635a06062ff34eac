/*
 * Drives one character button in the selection menu. Awake takes the character's name from the
 * first child, and that name is used as the saved selection, as the key into GameManager's coin
 * limits and as a PlayerPrefsX flag key. Start greys or enables the button from the coin balance
 * and highlights it if it is the saved choice. Select saves the choice and un-highlights every
 * other character in MenuManager's list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JumpUp
{
	public class Character : MonoBehaviour
	{

		public Sprite characterInColor;
		public Sprite characterBlackWhite;
        
		private Button btnScript;
		private Image imageCharacter;
		private Image imageBtn;
		private GameManager gameManager;
		private Color normalColor;
		private string characterName;
        

        #region Unity lifecycle

        private void Awake ()
		{
			imageCharacter = transform.GetChild (0).GetComponent<Image> ();
			imageBtn = GetComponent<Image> ();
			characterName = transform.GetChild (0).name;
			btnScript = GetComponent<Button> ();
			// Kept so UnSelect and CheckForBtnImgColor can restore the button's original tint.
			normalColor = imageBtn.color;
			gameManager = PersistentSingleton<GameManager>.Instance;
		}

        private void Start()
        {
            CheckForBtnActive();
            CheckForBtnImgColor();
        }

		public void Select ()
		{
			PlayerPrefs.SetString (gameManager.CHARACTER_SELECT_PREFS, characterName);
			PersistentSingleton<MenuManager>.Instance.txtCompCharacterName.text = characterName;

			imageBtn.color = PersistentSingleton<MenuManager>.Instance.selectedColor;

			// Every other button goes back to normal, so only one button stays highlighted.
			foreach (Character ch in PersistentSingleton<MenuManager>.Instance.characterSripts) {
				if (ch != this) {
					ch.UnSelect ();
				}
			}
		}

		private void UnSelect ()
		{
			imageBtn.color = normalColor;
		}

		public void CheckForBtnImgColor ()
		{
			if (PlayerPrefs.GetString (gameManager.CHARACTER_SELECT_PREFS) == characterName) {
				imageBtn.color = PersistentSingleton<MenuManager>.Instance.selectedColor;
			} else {
				imageBtn.color = normalColor;
			}
		}

        // if opportunity to buy exists - button becomes enable
		public void CheckForBtnActive ()
		{
			// Characters with no coin limit entry are left as set up in the scene.
			if (gameManager.coinLimitForCharacters.ContainsKey (characterName)) {
				// Example: limit 50 and a balance of 30 shows the black-and-white sprite and
				// disables the button. The check uses only the current balance.
				if (PlayerPrefs.GetInt (gameManager.COINS_AMOUNT_PREFS) < gameManager.coinLimitForCharacters [characterName]) {
					imageCharacter.sprite = characterBlackWhite;
					btnScript.enabled = false;
				} else {
					// Records the character under its own name as a key once the balance reaches
					// the limit.
					PlayerPrefsX.SetBool (characterName, true);
					imageCharacter.sprite = characterInColor;
					btnScript.enabled = true;
				}
			}
		}

		#endregion
	}
}
