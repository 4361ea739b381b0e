/*
 * Loads a two-level table of process data from JSON and answers lookups from it. The outer key is
 * an animation name and the inner key is the name of a FightProcessType. A miss at either level
 * logs an error and returns null.
 */
using UnityEngine;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.Config;
using System.Collections.Generic;
using Newtonsoft.Json;

public class ClientProcessDataLoader : IProcessDataLoader {

    public Dictionary<string, Dictionary<string, ProcessData>> processDataTable = new Dictionary<string, Dictionary<string, ProcessData>>();

	public ClientProcessDataLoader(string json){
		processDataTable = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, ProcessData>>>(json);
	}

    public ProcessData GetProcessData (string animationName, FightProcessType processType) {
        if (processDataTable.ContainsKey(animationName)) {
            Dictionary<string, ProcessData> d = processDataTable[animationName];
            // The inner keys are compared with the enum's ToString text, so the JSON must use
            // member names, not numeric values.
            if (d.ContainsKey(processType.ToString())) {
                return d[processType.ToString()];
            }
            else {
                Debug.LogError("Can't find process " + processType.ToString() + " for animation " + animationName);
            }
        }
        else {
            Debug.LogError("Can't find process list for animation " + animationName);
        }
        return null;
    }
}
