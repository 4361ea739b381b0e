/*
 * Loads ProcessData.json from a directory into a two-level map, keyed first by animation name and
 * then by process type name, and answers lookups from that map. GetProcessData uses the
 * FightProcessType enum name as the inner key, so the keys in the JSON must match enum member
 * names exactly. An unknown animation or process type throws ApplicationException instead of
 * returning null.
 */
using System;
using System.IO;
using System.Text;

using Newtonsoft.Json;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;


namespace Quaterex.ProjectM.BattleSimulater.Process
{
    public class ProcessDataLoader : IProcessDataLoader
    {
        /// <summary>
        /// 动画过程相关的文件
        /// </summary>
        string _processDataPath;

        Dictionary<string, Dictionary<string, ProcessData>> _processDataMap;

        public ProcessDataLoader(string path)
        {
            // The file is read once here, and a missing file throws from the constructor.
            _processDataPath = Path.Combine(path, "ProcessData.json");
            string json = File.ReadAllText(_processDataPath, Encoding.UTF8);
            _processDataMap = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, ProcessData>>>(json);
        }

        public ProcessData GetProcessData(string animationName, FightProcessType processType)
        {
            if (!_processDataMap.ContainsKey(animationName))
            {
                throw new System.ApplicationException(string.Format("[错误] 无法获取animationName={0}对应的ProcessData", animationName));
            }

            // The inner key is processType.ToString(), which is the enum member's name, not its
            // number.
            if (!_processDataMap[animationName].ContainsKey(processType.ToString()))
            {
                throw new System.ApplicationException(string.Format("[错误] 无法获取animationName={0}, processType={1}对应的ProcessData",animationName, processType.ToString()));
            }

            return _processDataMap[animationName][processType.ToString()];
        }
    }
}
