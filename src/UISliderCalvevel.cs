/*
 * An NGUI slider whose ForceUpdate redraws the foreground and places the thumb from value. A
 * filled foreground sprite gets its fill direction matched to the slider's orientation and uses
 * value as its fill amount, and any other foreground is clipped through drawRegion. The thumb is
 * placed along a line between the foreground's corners, or the background's if there is no
 * foreground, after insetting them by the sprite border and fixed extra offsets.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/UI/Sliders")]
public class UISliderCalvevel : UISlider
{

    /// <summary>
    /// Update only the visuals.
    /// </summary>
	
	public override void ForceUpdate()
	{
        // Marks the visuals as current, since everything below redraws them from value.
        mIsDirty = false;

        if (mFG != null)
        {
            UIBasicSprite sprite = mFG as UIBasicSprite;

            if (isHorizontal)
            {
                if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
                {
                    // Only horizontal or vertical fills are switched to the slider's orientation.
                    // Other fill types, such as radial, keep their direction and only take
                    // fillAmount.
                    if (sprite.fillDirection == UIBasicSprite.FillDirection.Horizontal ||
                        sprite.fillDirection == UIBasicSprite.FillDirection.Vertical)
                    {
                        sprite.fillDirection = UIBasicSprite.FillDirection.Horizontal;
                        sprite.invert = isInverted;
                    }
                    sprite.fillAmount = value;
                }
                else
                {
                    // drawRegion is (left, bottom, right, top) in 0..1. With value 0.3 the normal
                    // case shows (0,0,0.3,1), the left 30%, and the inverted case shows
                    // (0.7,0,1,1), the right 30%. The sprite is disabled at 0.001 or below.
                    mFG.drawRegion = !isInverted ? new Vector4(0f, 0f, value, 1f) : new Vector4(1f - value, 0f, 1f, 1f);
                    mFG.enabled = value > 0.001f;
                }
            }
            else if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
            {
                if (sprite.fillDirection == UIBasicSprite.FillDirection.Horizontal ||
                    sprite.fillDirection == UIBasicSprite.FillDirection.Vertical)
                {
                    sprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
                    sprite.invert = isInverted;
                }
                sprite.fillAmount = value;
            }
            else
            {
                // This is the vertical version. With value 0.3 the normal case shows the bottom
                // 30%, (0,0,1,0.3), and the inverted case shows the top 30%.
                mFG.drawRegion = !isInverted ? new Vector4(0f, 0f, 1f, value) : new Vector4(0f, 1f - value, 1f, 1f);
                mFG.enabled = value > 0.001f;
            }
        }

        if (thumb != null)
        {
            if (mFG != null || mBG != null)
            {
                // The corners run bottom-left, top-left, top-right, bottom-right, so index 0/1
                // form the left edge and 2/3 the right edge.
                Vector3[] corners = (mFG != null) ? mFG.localCorners : mBG.localCorners;
                Vector4 padding = (mFG != null) ? mFG.border : mBG.border;

                // The extra 70 local units on corner 0 and corner 2 only pull in the bottom-left
                // and top-right points. The midpoints of the left and right edges therefore move
                // 35 units inward, which shortens the horizontal thumb track at both ends.
                corners[0].x += padding.x + 70;
                corners[1].x += padding.x;
                corners[2].x -= padding.z + 70;
                corners[3].x -= padding.z;

                corners[0].y += padding.y;
                corners[1].y -= padding.w;
                corners[2].y -= padding.w;
                corners[3].y += padding.y;

                Transform trans = (mFG != null) ? mFG.cachedTransform : mBG.cachedTransform;
                // The corners are in world space from here on, so the vertical offsets below are
                // in world units.
                for (int i = 0; i < 4; ++i) corners[i] = trans.TransformPoint(corners[i]);

                if (isHorizontal)
                {
                    Vector3 vb = Vector3.Lerp(corners[0], corners[1], 0.5f);
                    Vector3 vt = Vector3.Lerp(corners[2], corners[3], 0.5f);
                    SetThumbPosition(Vector3.Lerp(vb, vt, !isInverted ? value : 1f - value));
                }
                else
                {
                    // Subtracting bottomOffset raises the bottom-left point by 0.18 and adding
                    // topOffset lowers the top-left by 0.14. The track then runs from 40% across
                    // the raised bottom edge to 40% across the lowered top edge, and value 0.5
                    // lands halfway between.
                    Vector3 topOffset    = new Vector3(0f, -0.14f, 0f);
                    Vector3 bottomOffset = new Vector3(0f, -0.18f, 0f);
                    Vector3 vl = Vector3.Lerp(corners[0] - bottomOffset, corners[3], 0.4f);
                    Vector3 vr = Vector3.Lerp(corners[1] + topOffset, corners[2], 0.4f);
                    SetThumbPosition(Vector3.Lerp(vl, vr, !isInverted ? value : 1f - value));
                }
            }
        }
    }
}
