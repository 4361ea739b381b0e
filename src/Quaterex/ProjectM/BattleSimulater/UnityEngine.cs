/*
 * Exception types that carry the rejected location or the state id that overlapped, so handlers
 * can report what failed.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater
{
    public class InvalidLocationException : Quaterex.ProjectM.LogicData.ProjectMException
    {
        public Vector2D Location;

        public InvalidLocationException(string message, Vector2D location)
            : base(message)
        {
            Location = location;
        }
    }
    public class StateOverlapException : Quaterex.ProjectM.LogicData.ProjectMException
    {
        public FightActor.StateId StateId;

        public StateOverlapException(string message, FightActor.StateId stateId)
            : base(message)
        {
            StateId = stateId;
        }
    }
}
