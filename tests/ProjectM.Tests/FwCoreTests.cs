/*
 * Drives PlayerContextStateMachine through a login, a lost connection and a session relogin.
 * SetStateCheck with a third argument of true only reports the state the event would lead to,
 * Invalid when refused, and leaves State unchanged; with the event alone it moves the machine.
 */
using Xunit;
using Fsm = Quaterex.ProjectM.Core.PlayerContextStateMachine;

namespace ProjectM.Tests
{
    public class FwCoreTests
    {
        // Relogin rests on this: a session login starts only after a logged-in player lost the
        // connection; while playing, ReloginTask has to disconnect first.
        [Fact]
        public void SessionLoginOnlyAfterTheConnectionIsLost()
        {
            var fsm = new Fsm();
            Assert.Equal(Fsm.StateCode.Invalid, fsm.SetStateCheck(Fsm.EventCode.OnSessionLoginStart, Fsm.StateCode.Invalid, true));

            fsm.SetStateCheck(Fsm.EventCode.OnAuthLoginStart);
            fsm.SetStateCheck(Fsm.EventCode.OnConnected);
            fsm.SetStateCheck(Fsm.EventCode.OnConnectSuccess);
            Assert.Equal(Fsm.StateCode.Playing, fsm.SetStateCheck(Fsm.EventCode.OnPlayerInitEnd));
            Assert.Equal(Fsm.StateCode.Invalid, fsm.SetStateCheck(Fsm.EventCode.OnSessionLoginStart, Fsm.StateCode.Invalid, true));

            fsm.SetStateCheck(Fsm.EventCode.OnDisconnected);
            Assert.Equal(Fsm.StateCode.SessionLogining, fsm.SetStateCheck(Fsm.EventCode.OnSessionLoginStart, Fsm.StateCode.Invalid, true));
            // The probe above left the machine in Disconnected, so the real transition below
            // starts from there.
            Assert.Equal(Fsm.StateCode.Disconnected, fsm.State);

            fsm.SetStateCheck(Fsm.EventCode.OnSessionLoginStart);
            fsm.SetStateCheck(Fsm.EventCode.OnLoginSuccess);
            Assert.Equal(Fsm.StateCode.Playing, fsm.SetStateCheck(Fsm.EventCode.OnPlayerInitEnd));
        }
    }
}
