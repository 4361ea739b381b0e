namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// A member's place in a guild, numbered as GuildTitle and the members' TitleId are.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name = @"GuildPosition")]
    public enum GuildPosition
    {
        [global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildPosition_CEO", Value = 1)]
        GuildPosition_CEO = 1,

        [global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildPosition_VP", Value = 2)]
        GuildPosition_VP = 2
    }
}
