/*
 * Binds a prayer ranking row's ranking, name and guild point labels; it has no behaviour.
 */
using UnityEngine;

using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

public class GuildPrayUIItemController : UIControllerBase
{
    [AutoBind]
    public UILabel RankingLabel;
    [AutoBind]
    public UILabel NameLabel;
    [AutoBind]
    public UILabel GuildPointNumberLabel;
}
