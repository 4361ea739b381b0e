using System.Collections.Generic;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The player's connection and login state. Each event moves the state along the table below;
    /// an event the state doesn't allow is refused with StateCode.Invalid and changes nothing.
    /// A session login is possible only after a lost connection of a player that logged in.
    /// </summary>
    public class PlayerContextStateMachine
    {
        public enum StateCode
        {
            Invalid,
            Init,
            AuthLogining,
            AuthLogined,
            Disconnected,
            SessionLogining,
            SessionLogined,
            Playing,
        }

        public enum EventCode
        {
            OnAuthLoginStart,
            OnSessionLoginStart,
            OnConnected,
            OnDisconnected,
            OnConnectSuccess,
            OnConnectFail,
            OnLoginSuccess,
            OnLoginFail,
            OnPlayerInitEnd,
        }

        private static readonly Dictionary<StateCode, Dictionary<EventCode, StateCode>> _transitions = new Dictionary<StateCode, Dictionary<EventCode, StateCode>>
        {
            { StateCode.Init, new Dictionary<EventCode, StateCode> {
                { EventCode.OnAuthLoginStart, StateCode.AuthLogining },
                { EventCode.OnDisconnected, StateCode.Init } } },
            { StateCode.AuthLogining, new Dictionary<EventCode, StateCode> {
                { EventCode.OnConnected, StateCode.AuthLogining },
                { EventCode.OnConnectSuccess, StateCode.AuthLogined },
                { EventCode.OnConnectFail, StateCode.Init },
                { EventCode.OnDisconnected, StateCode.Init } } },
            { StateCode.AuthLogined, new Dictionary<EventCode, StateCode> {
                { EventCode.OnPlayerInitEnd, StateCode.Playing },
                { EventCode.OnDisconnected, StateCode.Disconnected } } },
            { StateCode.Disconnected, new Dictionary<EventCode, StateCode> {
                { EventCode.OnAuthLoginStart, StateCode.AuthLogining },
                { EventCode.OnSessionLoginStart, StateCode.SessionLogining },
                { EventCode.OnDisconnected, StateCode.Disconnected } } },
            { StateCode.SessionLogining, new Dictionary<EventCode, StateCode> {
                { EventCode.OnConnected, StateCode.SessionLogining },
                { EventCode.OnLoginSuccess, StateCode.SessionLogined },
                { EventCode.OnLoginFail, StateCode.Disconnected },
                { EventCode.OnDisconnected, StateCode.Disconnected } } },
            { StateCode.SessionLogined, new Dictionary<EventCode, StateCode> {
                { EventCode.OnPlayerInitEnd, StateCode.Playing },
                { EventCode.OnDisconnected, StateCode.Disconnected } } },
            { StateCode.Playing, new Dictionary<EventCode, StateCode> {
                { EventCode.OnDisconnected, StateCode.Disconnected } } },
        };

        public StateCode State { get; private set; }

        public PlayerContextStateMachine()
        {
            State = StateCode.Init;
        }

        /// <summary>
        /// Returns the state the event leads to from fromState (Invalid: the current state), or
        /// Invalid when it is refused. With checkOnly the state is left as it is.
        /// </summary>
        public StateCode SetStateCheck(EventCode eventCode, StateCode fromState = StateCode.Invalid, bool checkOnly = false)
        {
            if (fromState == StateCode.Invalid)
            {
                fromState = State;
            }

            Dictionary<EventCode, StateCode> events;
            StateCode next;
            if (!_transitions.TryGetValue(fromState, out events) || !events.TryGetValue(eventCode, out next))
            {
                if (!checkOnly)
                {
                    Debug.LogWarning(string.Format("PlayerContextStateMachine::SetStateCheck {0} refused in state {1}", eventCode, fromState));
                }
                return StateCode.Invalid;
            }

            if (!checkOnly)
            {
                State = next;
            }
            return next;
        }
    }
}
