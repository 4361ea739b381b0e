// Stand-in for the FXMaker effect behaviours the game names: plain behaviours, nothing animated.
using UnityEngine;

public class NcEffectAniBehaviour : MonoBehaviour
{
    public void ResetAnimation()
    {
    }

    public void ResumeAnimation()
    {
    }
}

public class NcParticleSystem : MonoBehaviour
{
}
