/*
 * Holds one asset's path, its GUID and two build flags.
 */
using UnityEngine;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.Core
{
	public class BuildFileInfo
	{
		public string assetPath;
		public string guid;
		public bool buildIntoApp;
        public bool rawFormat;
	}

}
