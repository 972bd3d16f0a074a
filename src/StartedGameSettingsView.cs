/*
 * View for the pre-game picture screen. It requests the picture texture through LocalTextureLoader
 * and binds or unbinds the five button actions the controller passes in. Its Start and OnDestroy
 * set and clear the controller's static Instance flag.
 */
using UnityEngine;
using TextureLoader;
using Acme.Utils;

public class StartedGameSettingsView : MonoBehaviour, ITextureRequested
{
	[SerializeField]
	public string gameScene;
	public UITexture pictureTexture;
	public GameObject overlay;
	public GameObject btnClose;
	public GameObject btnSettings;
	public GameObject btnCoins;
	public GameObject btnStartGame;
	[SerializeField]
	public GameObject ButtonClear;

	void Start() {
		PuzzleGame.Game.UI.StartedGameSettingsViewController.Instance = true;
	}

	public void LoadTexture(string picture)
	{
		LocalTextureLoader.RequestTexture(this, picture, pictureTexture);
	}

	/// <summary>
	/// Listen and Unlisten cover the same five buttons, so each Listen call should be matched by an
	/// Unlisten.
	/// </summary>
	public void Listen(System.Action onPlayClick, System.Action onClearClick, System.Action onBackClick, System.Action onCoinsClick
			, System.Action onSettingsClick) {
		btnStartGame.ListenClick(onPlayClick);
		ButtonClear.ListenClick(onClearClick);
		btnClose.ListenClick(onBackClick);
		btnCoins.ListenClick(onCoinsClick);
		btnSettings.ListenClick(onSettingsClick);
	}

	public void Unlisten() {
		btnStartGame.UnlistenClick();
		ButtonClear.UnlistenClick();
		btnClose.UnlistenClick();
		btnCoins.UnlistenClick();
		btnSettings.UnlistenClick();
	}

	void OnDestroy()
	{
        // Clears the flag first, then drops the texture and material references and destroys the
        // UITexture component itself.
        PuzzleGame.Game.UI.StartedGameSettingsViewController.Instance = false;
		pictureTexture.mainTexture = null;
		pictureTexture.material = null;
		Destroy(pictureTexture);
	}

	public void TextureLoaded (System.Collections.Generic.List<UITexture> victims) {
	}
}
