/*
 * Holds one resource path, the paths it depends on, and a list of the resolved dependency records,
 * which the JsonIgnore attribute keeps out of JSON output.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    public class ResourceDependenceInfo
    {
        public string ResourcePath;
        public List<string> DependenceResourcePath = new List<string>();

        [JsonIgnore]
        public List<ResourceDependenceInfo> DependenceResourceInfo = new List<ResourceDependenceInfo>();
        public ResourceDependenceInfo(string resourcePath)
        {
            this.ResourcePath = resourcePath;
        }
    }
}
