/*
 * Internal notifications for a ready connection, a send failure and a receive failure. Each one
 * reports a fixed MessageId, and the two failure messages carry their exception in ExceptionInfo.
 */
using System;

namespace Ice.LibClient.Protocol
{
    public class CCMSGConnectionSendFailure
    {
		public CCMSGConnectionSendFailure()
		{
			
		}

        public int MessageId
        {
            get { return 90004; }
        }

        /// <summary>
        /// Null until assigned.
        /// </summary>
        public System.Exception ExceptionInfo { get; set; }
    }

    public class CCMSGConnectionRecvFailure
    {
        public CCMSGConnectionRecvFailure()
        {

        }

        public int MessageId
        {
            get { return 90005; }
        }

        public System.Exception ExceptionInfo { get; set; }
    }

    public class CCMSGConnectionReady
    {
        public CCMSGConnectionReady()
        {

        }

        public int MessageId
        {
            get { return 90001; }
        }
    }
}
