/*
 * Shows one part slot of a kongfu's fragments: when the part is held it shows the fragment picture
 * and a count, otherwise a text naming the part. SetFragmentIndex stores the part number and fills
 * that text. SetFragmentSpriteByKongfuStar then picks the picture from the stored number and the
 * kongfu's star, so the index has to be set first. KongfuId is only stored for others to read.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using UnityEngine;

public class KongfuRobFragmentPartUIController : UIControllerBase
{
    [AutoBind("FragmentSprite")]
    public UISprite fragmentSprite;

    [AutoBind("Label")]
    public UILabel fragmentIndexLabel;

    [AutoBind("NumberValueLabel")]
    public UILabel numberValueLabel;

    /// <summary>
    /// Mirrors the last value given to SetFragmentExist.
    /// </summary>
    [HideInInspector]
    public bool IsFragmentPartExist { get; set; }

    [HideInInspector]
    public int KongfuId { get; set; }

    [HideInInspector]
    public int KongfuFragmentIndex { get; set; }

    private void Awake()
    {
    }

    /// <summary>
    /// The two views are exclusive: a held part shows the sprite and count and hides the part text,
    /// while a part not held shows only the part text.
    /// </summary>
    public void SetFragmentExist(bool exist)
    {
        if (exist)
        {
            fragmentSprite.gameObject.SetActive(true);
            numberValueLabel.gameObject.SetActive(true);
            fragmentIndexLabel.gameObject.SetActive(false);
        }
        else
        {
            fragmentSprite.gameObject.SetActive(false);
            numberValueLabel.gameObject.SetActive(false);
            fragmentIndexLabel.gameObject.SetActive(true);
        }
        IsFragmentPartExist = exist;
    }

    /// <summary>
    /// KongfuFragmentIndex is taken as already one-based here, unlike GetFragmentSprite in the
    /// battle result screen, which adds 1 to a zero-based index. Parts run 1 to 6 for 4 stars, 1 to
    /// 4 for 3 stars and 1 to 3 for 2 stars; for example, star 2 with index 3 sets the third 2-star
    /// sprite. Any other star or index leaves the current sprite unchanged.
    /// </summary>
    public void SetFragmentSpriteByKongfuStar(int star)
    {
        switch (star)
        {
            case 4:
                {
                    switch (KongfuFragmentIndex)
                    {
                        case 1:
                            fragmentSprite.spriteName = "508_4xingcanpian1";
                            break;
                        case 2:
                            fragmentSprite.spriteName = "509_4xingcanpian2";
                            break;
                        case 3:
                            fragmentSprite.spriteName = "510_4xingcanpian3";
                            break;
                        case 4:
                            fragmentSprite.spriteName = "511_4xingcanpian4";
                            break;
                        case 5:
                            fragmentSprite.spriteName = "512_4xingcanpian5";
                            break;
                        case 6:
                            fragmentSprite.spriteName = "513_4xingcanpian6";
                            break;
                        default:
                            break;
                    }
                }
                
                break;
            case 3:
                {
                    switch (KongfuFragmentIndex)
                    {
                        case 1:
                            fragmentSprite.spriteName = "504_3xingcanpian1";
                            break;
                        case 2:
                            fragmentSprite.spriteName = "505_3xingcanpian2";
                            break;
                        case 3:
                            fragmentSprite.spriteName = "506_3xingcanpian3";
                            break;
                        case 4:
                            fragmentSprite.spriteName = "507_3xingcanpian4";
                            break;
                        default:
                            break;
                    }
                }

                break;
            case 2:
                {
                    switch (KongfuFragmentIndex)
                    {
                        case 1:
                            fragmentSprite.spriteName = "501_2xingcanpian1";
                            break;
                        case 2:
                            fragmentSprite.spriteName = "502_2xingcanpian2";
                            break;
                        case 3:
                            fragmentSprite.spriteName = "503_2xingcanpian3";
                            break;
                        default:
                            break;
                    }
                }
                
                break;
            default:
                break;
        }
    }
    public void SetFragmentNum(int num)
    {
        numberValueLabel.text =num.ToString();
    }

    public void SetFragmentKongfuId(int kongfuId)
    {
        KongfuId = kongfuId;
    }

    public void SetFragmentIndex(int index)
    {
        KongfuFragmentIndex = index;
        // The key is built from the index as given, so index 2 reads RobFragmentPartIndex_2.
        fragmentIndexLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("RobFragmentPartIndex_" + index.ToString()).Value;
    }
}
