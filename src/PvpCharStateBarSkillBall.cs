/*
 * Holds one child sprite and replaces its sprite name on request; the empty Start and Update do
 * nothing.
 */
using UnityEngine;

public class PvpCharStateBarSkillBall : MonoBehaviour {

	[AutoBindAttribute("SpriteBall", BindRange.InChildren)]
	public UISprite spriteSkillBall;

    public void SetSkillBall(string _skillball) {
		spriteSkillBall.spriteName = _skillball;
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
