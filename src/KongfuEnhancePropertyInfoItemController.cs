/*
 * One row that compares a property's current and next values with an arrow between them, or shows
 * MAX when there is no next value. Each method re-activates the row. The two value setters also
 * re-show the arrow and next label that SetPropertyInfoMax hides, so one row can switch between
 * the two states.
 */
using UnityEngine;

/// <summary>
/// 功夫增强界面属性增加说明
/// </summary>
public class KongfuEnhancePropertyInfoItemController : UIControllerBase
{
    #region AutoBind
    
    [AutoBind("Arrow")]
    public UISprite arrowSprite;

    [AutoBind("PropertyLabel")]
    public UILabel propertyLabel;

    [AutoBind("CurrentLabel")]
    public UILabel currentLabel;

    [AutoBind("NextLabel")]
    public UILabel nextLabel;

    #endregion

    /// <summary>
    /// set property info with percent style value
    /// </summary>
    public void SetPropertyInfo(string name, float currValue, float nextValue,bool isPercentValue = false)
    {
        gameObject.SetActive(true);
        arrowSprite.gameObject.SetActive(true);
        nextLabel.gameObject.SetActive(true);

        propertyLabel.text = name;

        if (isPercentValue)
        {
            // The % is literal text after the number and the value is not scaled, so 12.345 shows
            // as 12.3% and 0.5 as 0.5%.
            currentLabel.text = string.Format("{0:F1}%", currValue);
            nextLabel.text = string.Format("{0:F1}%", nextValue);
        }
        else
        {
            // One decimal place, so 7 shows as 7.0.
            currentLabel.text = string.Format("{0:F1}", currValue);
            nextLabel.text = string.Format("{0:F1}", nextValue);
        }
    }

    /// <summary>
    /// set property info with integer style value
    /// </summary>
    public void SetPropertyInfo(string name, int currValue, int nextValue)
    {
        gameObject.SetActive(true);
        arrowSprite.gameObject.SetActive(true);
        nextLabel.gameObject.SetActive(true);

        propertyLabel.text = name;
        currentLabel.text = string.Format("{0}", currValue.ToString());
        nextLabel.text = string.Format("{0}", nextValue.ToString());
    }

    public void SetPropertyInfoMax(string name)
    {
        gameObject.SetActive(true);
        arrowSprite.gameObject.SetActive(false);
        // Hides the arrow and next value; the current label shows MAX in their place.
        nextLabel.gameObject.SetActive(false);

        propertyLabel.text = name;
        currentLabel.text = "MAX";
    }
}
