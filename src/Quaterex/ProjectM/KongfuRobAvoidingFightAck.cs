/*
 * Defines the protobuf-net reply for the avoid-fight order, carrying a result code and an optional
 * end time. The serializer maps each property to a numbered field, and an extension store keeps
 * any fields this class does not declare.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace Quaterex.ProjectM
{
	namespace Protocol
	{
        /// <summary>
        /// 免战令
        /// </summary>
        [Serializable, ProtoContract(Name = @"KongfuRobAvoidingFightAck")]
        public class KongfuRobAvoidingFightAck : IExtensible
        {
            private int _Result;
            /// <summary>
            /// 结果
            /// </summary>
            [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int Result
            {
                get { return _Result; }
                set { _Result = value; }
            }
            /// <summary>
            /// Zero is both the initial value and the DefaultValue, so a zero end time is left off
            /// the wire and an absent field reads back as zero.
            /// </summary>
            private long _AvoidFightEndTime = default(long);
            /// <summary>
            /// 免战结束时间
            /// </summary>
            [DefaultValue(default(long))]
            [ProtoMember(2, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public long AvoidFightEndTime
            {
                get { return _AvoidFightEndTime; }
                set { _AvoidFightEndTime = value; }
            }

            private IExtension extensionObject;

            #region Implementation of IExtensible:

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            #endregion
        }
    }
} 
