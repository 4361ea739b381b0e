/*
 * Pairs a card config with one of its kongfu link entries and resolves that card's icon from its
 * picture config.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.ClientLogicData
{
	public class ClientKongfuLinkInfo
	{

		public ClientKongfuLinkInfo(ConfCardInfo cardInfo, CardInfoKongfuLink link)
		{
			LinkedCard = cardInfo;
			ConfKongfuLink = link;
			ConfCardPictureInfo picInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(LinkedCard.CardPictureId);
			if (null != picInfo)
			{
				// Uses IconRes, not BookIconRes; stays null when no picture info exists.
				LinkCardIconRes = picInfo.IconRes;
			}
		}
		public CardInfoKongfuLink ConfKongfuLink { get; private set; }

		public ConfCardInfo LinkedCard { get; private set; }

		public string LinkCardIconRes { get; private set; }
	}
}
