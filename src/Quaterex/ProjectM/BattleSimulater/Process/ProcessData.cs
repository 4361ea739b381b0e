/*
 * Plain data classes read from JSON: a named process with an end time and a list of timed events,
 * each with an event type and an index.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    public class ProcessDataEvent
    {
        public int Time;
        public ProcessEventType EventType;
        public int Index;
    }
}

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    public class ProcessData
    {
        public string ProcessDataName;
        public int EndTime;
        public List<ProcessDataEvent> EventList;
    }
}
