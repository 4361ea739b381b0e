/*
 * One card slot in a ten-draw result. It shows the card name and portrait. For cards of four stars
 * or more it plays a light particle effect, created from LightParticlePrefab the first time it is
 * needed and kept as a child for reuse. Lower-star cards clear and stop any existing effect, so a
 * reused slot does not keep the previous card's glow.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using UnityEngine;

public class MallTenGetUIController : UIControllerBase
{
    [AutoBind]
    public UILabel CardNameLabel;

    [AutoBind]
    public UISprite CardSprite;

    [UnbindDependence]
    public GameObject LightParticlePrefab;
    
    private ParticleSystem LightParticle;

    public void SetCardInfo(ClientCardInfo cardInfo, SpriteInfo spriteInfo)
    {
        CardNameLabel.text = cardInfo.CardName;
        CardSprite.atlas = spriteInfo.atlas;
        CardSprite.spriteName = spriteInfo.spriteName;

        if (cardInfo.Star >= 4)
        {
            ExcuteNextUpdate(()=>
            {
                // Created only once; later high-star cards on this slot replay the same instance.
                if (LightParticle == null)
                {
                    LightParticle = (Instantiate(LightParticlePrefab) as GameObject).GetComponent<ParticleSystem>();
                    LightParticle.transform.parent = gameObject.transform;
                    LightParticle.transform.localPosition = new Vector3(4.76f, 13f, -412f);
                    LightParticle.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0, 0));
                    LightParticle.transform.localScale = new Vector3(320.0f, 320.0f, 320.0f);
                }

                // Passing true also plays the effect's child particle systems.
                LightParticle.Play(true);
            }, 1);
        }
        else
        {
            if (LightParticle != null)
            {
                // Clearing before stopping removes particles already emitted at once, instead of
                // letting them fade out.
                LightParticle.Clear(true);
                LightParticle.Stop(true);
            }
        }
    }
}
