/*
 * A floating damage or miss number that follows a character's screen position. Callers set
 * mainCamera and screenScaleFactor before assigning character, whose setter places the label at
 * once. FixedUpdate keeps it on the character and destroys it when no character is set. The count
 * setter chooses the text, and OnLabelFadeOut removes the object.
 */
using Quaterex.ProjectM.LogicData;
using UnityEngine;

public class BJDamageCount : MonoBehaviour
{
    public UnityEngine.Camera mainCamera;
    public float screenScaleFactor = 1.0f;

    protected PMCharacterController mCharController = null;
    protected UILabel mLabelCount = null;
    protected UILabel CountLabel
    {
        get
        {
            // Found on first use from the LabelCount child and cached in mLabelCount, which the
            // derived class also reads.
            if (mLabelCount == null)
            {
                mLabelCount = gameObject.transform.Find("LabelCount").gameObject.GetComponent<UILabel>();
            }
            return mLabelCount;
        }
    }

    public UIFont labelFont
    {
        set
        {
            // Resets the size to the label's default, so assigning a font after a zero count
            // undoes the miss size of 60.
            CountLabel.font = value;
            CountLabel.fontSize = mLabelCount.defaultFontSize;
        }
    }

    void Awake()
    {
        CountLabel.depth = 300;        
    }

	void Start () 
    {
	}

    void FixedUpdate()
    {
        // This also covers the frames before character is assigned.
        if (mCharController == null)
        {
            NGUITools.Destroy(gameObject);
            return;
        }
        UnityEngine.Vector3 worldPos = mainCamera.WorldToScreenPoint(mCharController.transform.position);
        // Uses the same centred screen-to-UI mapping as the character setter, with z fixed at 0.
        gameObject.transform.localPosition = new UnityEngine.Vector3((worldPos.x - UnityEngine.Screen.width / 2f) * screenScaleFactor, (worldPos.y - UnityEngine.Screen.height / 2f) * screenScaleFactor, 0);

    }

    public PMCharacterController character
    {        
        set
        {

            mCharController = value;

            UnityEngine.Vector3 worldPos = mainCamera.WorldToScreenPoint(mCharController.transform.position);
            gameObject.transform.localPosition = new UnityEngine.Vector3((worldPos.x - UnityEngine.Screen.width / 2f) * screenScaleFactor, (worldPos.y - UnityEngine.Screen.height / 2f) * screenScaleFactor, 0);
            
            // set the scale
            gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
    }

    public int count
    {
        set
        {
            // Positive values show with a plus sign and negative ones as their absolute value,
            // e.g. -35 shows "35". Zero shows the BattleUI_Miss string in green at size 60.
            if (value > 0)
            {
                CountLabel.text = string.Format("+{0}", value);
            }
            else if (value < 0)
            {
                CountLabel.text = string.Format("{0}", value * (-1));
            }
            else
            {
                CountLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleUI_Miss", string.Empty).Value;
                CountLabel.color = Color.green;
                CountLabel.fontSize = 60;
            }
        }
    }

    public void OnLabelFadeOut()
    {
        NGUITools.Destroy(gameObject);
    }

    public static void UnloadFontResource()
    {
    }
}
