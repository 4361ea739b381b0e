using UnityEngine;

public class BJSkillItem : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    /// <summary>
    /// Requires a child named "SpriteIcon".
    /// </summary>
    public void SetSprite(string strSp)
    { 
    UISprite sp=this.transform.Find("SpriteIcon").GetComponent<UISprite>();
    sp.spriteName = strSp;
    
    }
}
