/*
 * One reward slot on the battle result screen. InitBonusItem shows a closed box with the name
 * hidden. ShowTheBonusItem later reveals the name, flashes the white mask and hides the box, and
 * OnMaskFadeFinished hides the mask again.
 */
using UnityEngine;
using System.Collections;


public class PveBattleResultBonusItem : UIControllerBase
{
    [AutoBind("SpriteBox", BindRange.InSamePrefab)]
    public UISprite spriteBox;
    [AutoBind("SpriteWhiteMask", BindRange.InSamePrefab)]
    public UISprite spriteWhiteMask;
    [AutoBind("SpriteBonusItem", BindRange.InSamePrefab)]
    public UISprite itemImage;
    [AutoBind("LabelBonusName", BindRange.InSamePrefab)]
    public UILabel itemNameLabel;
    [AutoBind("SpriteFragment", BindRange.InSamePrefab)]
    public UISprite spriteFragment;

    public override void ClearContext()
    {
    }

    public void InitBonusItem(UIAtlas _itemAtlas, string _spriteName, string _itemName, bool _isFragment)
    {
        // A null atlas keeps the previous item image, but the name is set either way.
        if (_itemAtlas != null)
        {
            itemImage.atlas = _itemAtlas;
            itemImage.spriteName = _spriteName;
        }
        itemNameLabel.text = _itemName;
        NGUITools.SetActive(spriteFragment.gameObject, _isFragment);
        NGUITools.SetActive(itemNameLabel.gameObject, false);
        NGUITools.SetActive(spriteBox.gameObject, true);
        NGUITools.SetActive(spriteWhiteMask.gameObject, false);
    }

    public void ShowTheBonusItem(int _itemIdx)
    {
        // Staggers the reveals by slot: 1.0 s plus 0.3 s per index, so index 0 opens at 1.0 s and
        // index 3 at 1.9 s.
        StartCoroutine(ShowBonusItemWithDelay(_itemIdx * 0.3f + 1.0f));
    }

    private IEnumerator ShowBonusItemWithDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        NGUITools.SetActive(itemNameLabel.gameObject, true);
        NGUITools.SetActive(spriteWhiteMask.gameObject, true);
        TweenAlpha ta = spriteWhiteMask.gameObject.GetComponent<TweenAlpha>();
        ta.enabled = true;
        ta.ResetToBeginning();
        NGUITools.SetActive(spriteBox.gameObject, false);
    }

    public void OnMaskFadeFinished()
    {
        NGUITools.SetActive(spriteWhiteMask.gameObject, false);
    }
}
