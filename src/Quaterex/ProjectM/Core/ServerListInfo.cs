/*
 * Shape of the server-list JSON that LavaDownloadManager deserializes; the list defaults to empty,
 * and the recommendation picks among entries whose State is OpenedNew.
 */
using System.Collections.Generic;

namespace Quaterex.ProjectM.Core
{
    
	
	public class ServerListItem
	{
		public int ServerId;
		public string ServerName;
		public enum ServerListItemState
		{
			NotOpen,
			OpenForTest,	
			OpenedNew,		
			OpenedNormal,	
			OpenedFull,		
		}
		public ServerListItemState State;
		public string IP;
		public int Port;
		public string Announcement;
	}

	public class ServerListInfo
	{
		public string CommonServerAnnouncement;
		public List<ServerListItem> ServerItemList = new List<ServerListItem>();
	}
}
