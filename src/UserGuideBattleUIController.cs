using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the battle tutorial overlays: Xiaoman guides page through text labels on each tap, touch
/// guides animate a hand between two positions.
/// </summary>
public class UserGuideBattleUIController : UIControllerBase
{

    [AutoBindAttribute("Root/BattleUserGuide1")]
    public GameObject userGuide01;

    [AutoBindAttribute("Root/BattleUserGuide1/BGRoot1")]
    public GameObject guide01BGRoot;

    [AutoBindAttribute("Root/BattleUserGuide1/LabelRoot/Label1")]
    public UILabel labelGuide011;

    [AutoBindAttribute("Root/BattleUserGuide1/LabelRoot/Label2")]
    public UILabel labelGuide012;

    [AutoBindAttribute("Root/BattleUserGuide1/LabelRoot/Label3")]
    public UILabel labelGuide013;

    [AutoBindAttribute("Root/BattleUserGuide1/LabelRoot/Label4")]
    public UILabel labelGuide014;

    [AutoBindAttribute("Root/BattleUserGuide2")]
    public GameObject userGuide02;

    [AutoBindAttribute("Root/BattleUserGuide2/Hand1")]
    public GameObject guide02Hand;

    [AutoBindAttribute("Root/BattleUserGuide2/LabelRoot/Label1")]
    public UILabel labelGuide021;

    [AutoBindAttribute("Root/BattleUserGuide3")]
    public GameObject userGuide03;

    [AutoBindAttribute("Root/BattleUserGuide3/Hand1")]
    public GameObject guide03Hand;

    [AutoBindAttribute("Root/BattleUserGuide3/LabelRoot/Label1")]
    public UILabel labelGuide031;

    [AutoBindAttribute("Root/BattleUserGuide4")]
    public GameObject userGuide04;

    [AutoBindAttribute("Root/BattleUserGuide4/Hand1")]
    public GameObject guide04Hand;

    [AutoBindAttribute("Root/BattleUserGuide4/LabelRoot/Label1")]
    public UILabel labelGuide041;

    [AutoBindAttribute("Root/BattleUserGuide5")]
    public GameObject userGuide05;

    [AutoBindAttribute("Root/BattleUserGuide5/ArrowRoot1")]
    public GameObject guide05ArrowRoot;

    [AutoBindAttribute("Root/BattleUserGuide5/LabelRoot/Label1")]
    public UILabel labelGuide051;

    [AutoBindAttribute("Root/BattleUserGuide5/LabelRoot/Label2")]
    public UILabel labelGuide052;

    [AutoBindAttribute("Root/BattleUserGuide5/LabelRoot/Label3")]
    public UILabel labelGuide053;

    [AutoBindAttribute("Root/BattleUserGuide6")]
    public GameObject userGuide06;

    [AutoBindAttribute("Root/BattleUserGuide6/Hand1")]
    public GameObject guide06Hand;

    [AutoBindAttribute("Root/BattleUserGuide6/LabelRoot/Label1")]
    public UILabel labelGuide061;

    [AutoBindAttribute("Root/BattleUserGuide7")]
    public GameObject userGuide07;

    [AutoBindAttribute("Root/BattleUserGuide7/ArrowRoot1")]
    public GameObject guide07ArrowRoot;

    [AutoBindAttribute("Root/BattleUserGuide7/LabelRoot/Label1")]
    public UILabel labelGuide071;

    [AutoBindAttribute("Root/BattleUserGuide7/LabelRoot/Label2")]
    public UILabel labelGuide072;

    [AutoBindAttribute("Root/BattleUserGuide7/LabelRoot/Label3")]
    public UILabel labelGuide073;

    [AutoBindAttribute("Root/BattleUserGuide8")]
    public GameObject userGuide08;

    [AutoBindAttribute("Root/BattleUserGuide8/Hand1")]
    public GameObject guide08Hand;

    [AutoBindAttribute("Root/BattleUserGuide8/LabelRoot/Label1")]
    public UILabel labelGuide081;

    [AutoBindAttribute("Root/BattleUserGuide9")]
    public GameObject userGuide09;

    [AutoBindAttribute("Root/BattleUserGuide9/ArrowRoot1")]
    public GameObject guide09ArrowRoot;

    [AutoBindAttribute("Root/BattleUserGuide9/LabelRoot/Label1")]
    public UILabel labelGuide091;

    [AutoBindAttribute("Root/BattleUserGuide10")]
    public GameObject userGuide010;

    [AutoBindAttribute("Root/BattleUserGuide10/ArrowRoot1")]
    public GameObject guide10ArrowRoot;

    [AutoBindAttribute("Root/BattleUserGuide10/LabelRoot/Label1")]
    public UILabel labelGuide101;

    [AutoBindAttribute("Root/BattleUserGuide10/LabelRoot/Label2")]
    public UILabel labelGuide102;

    [AutoBindAttribute("Root/BattleUserGuide11")]
    public GameObject userGuide011;

    [AutoBindAttribute("Root/BattleUserGuide11/Border02")]
    public GameObject guide11Border;

    [AutoBindAttribute("Root/BattleUserGuide11/LabelRoot/Label1")]
    public UILabel labelGuide111;

    [AutoBindAttribute("Root/BattleUserGuide11/LabelRoot/Label2")]
    public UILabel labelGuide112;

    [AutoBindAttribute("Root/BattleUserGuide11/LabelRoot/Label3")]
    public UILabel labelGuide113;

    [AutoBindAttribute("Root/XiaomanRoot03")]
    public GameObject operationGuideGirlObj;

    [AutoBindAttribute("Root/XiaomanRoot04")]
    public GameObject dlgGuideGirlObj;

    [AutoBindAttribute("Root/TouchCollider")]
    public GameObject touchCollider;


    [AutoBindAttribute("Root/BattleUserGuide12")]
    public GameObject userGuide012;

    [AutoBindAttribute("Root/BattleUserGuide12/Hand1")]
    public GameObject guide12Hand;

    [AutoBindAttribute("Root/BattleUserGuide12/LabelRoot/Label1")]
    public UILabel labelGuide121;

    [AutoBindAttribute("Root/BattleUserGuide13")]
    public GameObject userGuide013;

    [AutoBindAttribute("Root/BattleUserGuide13/LabelRoot/Label1")]
    public UILabel labelGuide131;

    [AutoBindAttribute("Root/BattleUserGuide14")]
    public GameObject userGuide014;

    [AutoBindAttribute("Root/BattleUserGuide14/LabelRoot/Label1")]
    public UILabel labelGuide141;

    [AutoBindAttribute("Root/BattleUserGuide14/LabelRoot/Label2")]
    public UILabel labelGuide142;

    [AutoBindAttribute("Root/BattleUserGuide15")]
    public GameObject userGuide015;

    [AutoBindAttribute("Root/BattleUserGuide15/Hand1")]
    public GameObject guide15Hand;

    [AutoBindAttribute("Root/BattleUserGuide15/LabelRoot/Label1")]
    public UILabel labelGuide151;

    /// <summary>
    /// Xiaoman guides advance on taps of the touch collider; TouchGuide ignores those taps and
    /// leaves the collider hidden.
    /// </summary>
    public enum GuideType
    {
        Xiaoman,
        TouchGuide,
    }
    public GuideType currentGuideType
    {
        get;
        set;
    }

    public int xiaomanId
    {
        get;
        set;
    }

    /// <summary>
    /// Index into labelList of the label currently shown; stays within 0..Count-1 while a Xiaoman
    /// guide is open.
    /// </summary>
    private int currLabelIndex = 0;
    private List<UILabel> labelList = new List<UILabel>();

    /// <summary>
    /// Raised when the last label of a Xiaoman guide is tapped; cleared in ClearContext so
    /// listeners do not outlive the screen.
    /// </summary>
    public event System.Action EventOnGuideEnd;


	public override void ClearContext()
	{
        EventOnGuideEnd = null;
	}

    /// <summary>
    /// Opens one Xiaoman guide by id and shows only its first label. Ids outside the switch leave
    /// labelList empty, so labelList[0] below throws.
    /// </summary>
    public void ShowXiaomanGuide(int _xiaomanId, Vector3 _markPos)
    {
        labelList.Clear();
        currLabelIndex = 0;
        currentGuideType = GuideType.Xiaoman;
        // Guide 104 uses the operation girl figure; every other id uses the dialog girl.
        if (_xiaomanId != 104)
        {
            NGUITools.SetActive(this.dlgGuideGirlObj, true);
        }
        else
        {
            NGUITools.SetActive(this.operationGuideGirlObj, true);
        }
        // The full-screen collider catches taps to step through the labels.
        NGUITools.SetActive(this.touchCollider, true);
        this.xiaomanId = _xiaomanId;

        switch (_xiaomanId)
        {
            case 101:
                {
                    NGUITools.SetActive(this.userGuide01, true, compatibilityMode: false);
                    this.labelList.Add(this.labelGuide011);
                    this.labelList.Add(this.labelGuide012);
                    this.labelList.Add(this.labelGuide013);
                    this.labelList.Add(this.labelGuide014);
                    break;
                }

            case 104:
                {
                    NGUITools.SetActive(this.userGuide011, true, compatibilityMode: false);
                    this.labelList.Add(this.labelGuide111);
                    this.labelList.Add(this.labelGuide112);
                    this.labelList.Add(this.labelGuide113);
                    break;
                }

            case 205:
                {
                    NGUITools.SetActive(this.userGuide05, true, compatibilityMode: false);
                    this.labelList.Add(this.labelGuide051);
                    this.labelList.Add(this.labelGuide052);
                    this.labelList.Add(this.labelGuide053);
                    var t1 = this.guide05ArrowRoot.GetComponent<TweenPosition>();
                    // The arrow tweens 10 units horizontally toward the mark, e.g. mark (200, 50)
                    // gives from (190, 50) to (200, 50); z is forced to 0.
                    t1.from = new Vector3(_markPos.x - 10.0f, _markPos.y, 0.0f);
                    t1.to = new Vector3(_markPos.x + 0.0f, _markPos.y, 0.0f);
                    break;
                }

            case 207:
                {
                    NGUITools.SetActive(this.userGuide07, true, compatibilityMode: false);
                    this.labelList.Add(this.labelGuide071);
                    this.labelList.Add(this.labelGuide072);
                    this.labelList.Add(this.labelGuide073);
                    var t1 = this.guide07ArrowRoot.GetComponent<TweenPosition>();
                    t1.from = new Vector3(_markPos.x - 10.0f, _markPos.y, 0.0f);
                    t1.to = new Vector3(_markPos.x + 0.0f, _markPos.y, 0.0f);
                    break;
                }

            case 209:
                {
                    NGUITools.SetActive(this.userGuide09, true, compatibilityMode: false);
                    this.labelList.Add(this.labelGuide091);
                    var t1 = this.guide09ArrowRoot.GetComponent<TweenPosition>();
                    t1.from = new Vector3(_markPos.x - 10.0f, _markPos.y, 0.0f);
                    t1.to = new Vector3(_markPos.x + 0.0f, _markPos.y, 0.0f);
                    break;
                }

            case 210:
                {
                    NGUITools.SetActive(this.userGuide010, true, compatibilityMode: false);
                    this.labelList.Add(this.labelGuide101);
                    var t1 = this.guide10ArrowRoot.GetComponent<TweenPosition>();
                    t1.from = new Vector3(_markPos.x - 10.0f, _markPos.y, 0.0f);
                    t1.to = new Vector3(_markPos.x + 0.0f, _markPos.y, 0.0f);
                    break;
                }

            case 213:
                NGUITools.SetActive(this.userGuide013, true, compatibilityMode: false);
                this.labelList.Add(this.labelGuide131);
                break;

            case 314:
                NGUITools.SetActive(this.userGuide014, true, compatibilityMode: false);
                this.labelList.Add(this.labelGuide141);
                this.labelList.Add(this.labelGuide142);
                break;
        }

        // First label visible, the rest hidden, so taps reveal them in list order.
        NGUITools.SetActive(this.labelList[0].gameObject, true);
        for (int i = 1; i < labelList.Count; i++)
        {
            NGUITools.SetActive(this.labelList[i].gameObject, false);
        }
    }

    /// <summary>
    /// Must follow ShowXiaomanGuide; with an empty labelList the index below throws.
    /// </summary>
    public void HideXiaomanGuide()
    {
        // last text may be in active.
        NGUITools.SetActive(this.labelList[currLabelIndex].gameObject, false);
        this.labelList.Clear();
        this.currLabelIndex = 0;
        NGUITools.SetActive(this.dlgGuideGirlObj, false);
        NGUITools.SetActive(this.touchCollider, false);
        NGUITools.SetActive(this.operationGuideGirlObj, false);
        NGUITools.SetActive(this.userGuide01.gameObject, false);
        NGUITools.SetActive(this.userGuide05.gameObject, false);
        NGUITools.SetActive(this.userGuide07.gameObject, false);
        NGUITools.SetActive(this.userGuide09.gameObject, false);
        NGUITools.SetActive(this.userGuide010.gameObject, false);
        NGUITools.SetActive(this.userGuide011.gameObject, false);
        NGUITools.SetActive(this.userGuide013.gameObject, false);
        NGUITools.SetActive(this.userGuide014.gameObject, false);
    }

    /// <summary>
    /// Shows a touch guide whose hand tweens from _fromPos to _endPos. Ids 105 and 315 only show
    /// their panel with no tween set; unknown ids show just the girl figure.
    /// </summary>
    public void ShowTouchGuide(int _guideId, Vector3 _fromPos, Vector3 _endPos)
    {
        labelList.Clear();
        currLabelIndex = 0;
        currentGuideType = GuideType.TouchGuide;
        NGUITools.SetActive(this.operationGuideGirlObj, true);
        // Touch guides hide the tap collider, so taps reach the screen underneath and the labels
        // do not advance.
        NGUITools.SetActive(this.touchCollider, false);

        switch (_guideId)
        {
            case 102:
                {
                    {
                        NGUITools.SetActive(this.userGuide02, true);
                        var t1 = this.guide02Hand.GetComponent<TweenPosition>();
                        t1.from = _fromPos;
                        t1.to = _endPos;
                        break;
                    }
                }

            case 103:
                {
                    {
                        NGUITools.SetActive(this.userGuide03, true);
                        var t1 = this.guide03Hand.GetComponent<TweenPosition>();
                        t1.from = _fromPos;
                        t1.to = _endPos;
                        break;
                    }
                }

            case 105:
                NGUITools.SetActive(this.userGuide04, true);
                break;

            case 206:
                {
                    NGUITools.SetActive(this.userGuide06, true);
                    var t1 = this.guide06Hand.GetComponent<TweenPosition>();
                    t1.from = _fromPos;
                    t1.to = _endPos;
                    break;
                }

            case 208:
                {
                    NGUITools.SetActive(this.userGuide08, true);
                    var t1 = this.guide08Hand.GetComponent<TweenPosition>();
                    t1.from = _fromPos;
                    t1.to = _endPos;
                    break;
                }

            case 212:
                {
                    NGUITools.SetActive(this.userGuide012, true);
                    var t1 = this.guide12Hand.GetComponent<TweenPosition>();
                    t1.from = _fromPos;
                    t1.to = _endPos;
                    break;
                }

            case 315:
                {
                    NGUITools.SetActive(this.userGuide015, true);
                    break;
                }
        }
    }

    public void HideTouchGuide()
    {
        this.labelList.Clear();
        this.currLabelIndex = 0;
        NGUITools.SetActive(this.operationGuideGirlObj, false);
        NGUITools.SetActive(this.userGuide02, false);
        NGUITools.SetActive(this.userGuide03, false);
        NGUITools.SetActive(this.userGuide04, false);
        NGUITools.SetActive(this.userGuide06, false);
        NGUITools.SetActive(this.userGuide08, false);
        NGUITools.SetActive(this.userGuide012, false);
        NGUITools.SetActive(this.userGuide015, false);
    }

    /// <summary>
    /// Only Xiaoman guides react. Taps on the last label raise EventOnGuideEnd again on every
    /// further tap until the guide is hidden.
    /// </summary>
    public void OnTouchColliderClick(GameObject _obj)
    {
        if (currentGuideType == GuideType.Xiaoman)
        {
            if (currLabelIndex < this.labelList.Count - 1)
            {
                NGUITools.SetActive(this.labelList[currLabelIndex].gameObject, false);
                currLabelIndex++;
                NGUITools.SetActive(this.labelList[currLabelIndex].gameObject, true);
            }
            else
            {
                if (null != EventOnGuideEnd)
                {
                    EventOnGuideEnd();
                }
            }
        }
    }

    void Awake()
    {
        // Subscribed once in Awake; ShowXiaomanGuide relies on this listener to advance labels.
        UIEventListener.Get(touchCollider).onClick += OnTouchColliderClick;
    }

    // Use this for initialization
    void Start()
    {

    }
}
