/*
 * Declares a UIControllerBase subclass that adds no members of its own.
 */
using UnityEngine;


public class PveBattleResultFlyingBlockController : UIControllerBase
{
}
