/*
 * Base for skill range markers: holds the followed character and a color setting that subclasses
 * override, and lets owners subscribe to a destroy event that DestroyRangeObject raises and
 * ClearContext drops.
 */
using UnityEngine;

public class SkillRangeObjectController : UIControllerBase
{
    public delegate void OnDestroyRangeObjectHandler();

    public enum ColorType
    {
        eRed,
        eGreen
    }

    public virtual PMCharacterController CharacterController
    {
        get { return mCharacterCtrl; } 
        set { mCharacterCtrl = value; }
    }

    protected PMCharacterController mCharacterCtrl;

    public event OnDestroyRangeObjectHandler OnDestroyRangeObjectEvent;

    public virtual ColorType colorType { get; set; }

    
	
	public override void ClearContext()
    {
        OnDestroyRangeObjectEvent = null;
    }

	
    public void DestroyRangeObject()
    {
        if (this.OnDestroyRangeObjectEvent != null)
        {
            this.OnDestroyRangeObjectEvent();
        }
    }
}
