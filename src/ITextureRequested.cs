/*
 * Defines a callback that receives a list of UITexture objects once textures load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public interface ITextureRequested
{
    void TextureLoaded(List<UITexture> victims);
}
