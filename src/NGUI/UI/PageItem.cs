/*
 * Shows one picture thumbnail on a page. Init stores the picture, requests its cover only if the
 * cover file exists, and listens for clicks. A click opens the started-game popup when save data
 * exists for the picture's file. Otherwise it clears the load-save flag, stores the picture as the
 * current game state, sends an analytics event and loads the "GameLoading" scene.
 */
using System.Collections.Generic;
using System.IO;
using Acme.Utils;
using PuzzleGame.Game.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace NGUI.UI
{
    public class PageItem : MonoBehaviour, ITextureRequested
    {
        public string CoverPath
        {
            get { return _picture.CoverPath; }
        }

        private UITexture _texture;
        private DLC.Picture _picture;

        public void Init(DLC.Picture picture)
        {
            // The first UITexture among the children receives the cover.
            _texture = GetComponentInChildren<UITexture>();

            _picture = picture;

            if (File.Exists(_picture.CoverPath))
            {
                UpdateCover();
            }

            gameObject.ListenClick(OnPageClick);
        }

        public void UpdateCover()
        {
            TextureLoader.LocalTextureLoader.RequestTexture(this, _picture.CoverPath, _texture);
        }

        public void Dispose()
        {
            UIEventListener.Get(gameObject).onClick = null;

            // The try block lets Dispose run on an item whose Init never set the texture, without
            // throwing.
            try
            {
                _texture.mainTexture = null;
                _texture.material = null;

                NGUITools.Destroy(_texture);
                _texture = null;
                _picture = null;
            }
            catch
            {
            
            }
        }

        private void OnPageClick()
        {
            if (Torrotro.Coloring.Common.SaveData.Saved(_picture.File))
            {
                UiSystem.NavigationController.PushPopUpStatic(new StartedGameSettingsViewController(_picture, PuzzleGame.Game.UI.GuiManager.GetUiRoot()));
            }
            else
            {
                // These statics are set before the scene load starts, so a fresh game starts with
                // this picture and without loading a save.
                Torrotro.Coloring.ColoringConst.LoadSave = false;
                
                DLC.GameState.Picture = _picture;
                
                Advertise.AnalyticsManager.CategoryStart(_picture.PictureSetAlias, _picture.ImageFileIndex);
                SceneManager.LoadScene("GameLoading");
            }
        }

        public void TextureLoaded(List<UITexture> victims)
        {
        }
    }
}
