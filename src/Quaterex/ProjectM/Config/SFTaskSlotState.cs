namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// State of an SF express task slot, numbered as the slot's State from the server: 1 is an
    /// idle slot (set when a task ends), 2 a running task, 3 a task waiting for its reward.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name = @"SFTaskSlotState")]
    public enum SFTaskSlotState
    {
        [global::ProtoBuf.ProtoEnumAttribute(Name = @"SFTaskSlotState_Started", Value = 2)]
        SFTaskSlotState_Started = 2,

        [global::ProtoBuf.ProtoEnumAttribute(Name = @"SFTaskSlotState_ToReward", Value = 3)]
        SFTaskSlotState_ToReward = 3
    }
}
