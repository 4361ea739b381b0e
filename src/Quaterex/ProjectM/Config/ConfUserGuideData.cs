/*
 * Defines a protobuf-net message for one guide entry: fourteen required scalar fields, tagged 1 to
 * 14, of integers, strings and flags, followed by a repeated field of UserGuideDataContent items
 * under tag 15. The scalars are always written, even at default values. The list is written only
 * as its items, so an empty list adds nothing to the output. Strings such as Trigger,
 * LevelUnlockedCond and Param are stored as opaque text, and nothing here parses them. An
 * extension store keeps any undeclared tags.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name = @"ConfUserGuideData")]
    public class ConfUserGuideData
        : IExtensible
    {
        private int _PrimaryKey;

        [ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        private int _UserGuideId;

        /// <summary>
        /// This message uses UserGuideId for tag 2 where the sibling Conf classes use ID, so code
        /// that reads tag 2 by property name must use this name.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"UserGuideId", DataFormat = DataFormat.TwosComplement)]
        public int UserGuideId
        {
            get { return _UserGuideId; }
            set { _UserGuideId = value; }
        }

        private string _Location;

        [ProtoMember(3, IsRequired = true, Name = @"Location", DataFormat = DataFormat.Default)]
        public string Location
        {
            get { return _Location; }
            set { _Location = value; }
        }

        private bool _ShowUserGuideUI;

        /// <summary>
        /// The bool flags, tags 4, 7, 11 and 13, are required, so false is written explicitly as a
        /// 0 varint.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"ShowUserGuideUI", DataFormat = DataFormat.Default)]
        public bool ShowUserGuideUI
        {
            get { return _ShowUserGuideUI; }
            set { _ShowUserGuideUI = value; }
        }

        private int _StoryBoardId;

        /// <summary>
        /// StoryBoardId is a plain integer reference. No lookup happens in this class.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"StoryBoardId", DataFormat = DataFormat.TwosComplement)]
        public int StoryBoardId
        {
            get { return _StoryBoardId; }
            set { _StoryBoardId = value; }
        }

        private string _Trigger;

        [ProtoMember(6, IsRequired = true, Name = @"Trigger", DataFormat = DataFormat.Default)]
        public string Trigger
        {
            get { return _Trigger; }
            set { _Trigger = value; }
        }

        private bool _NeedNtfServer;

        [ProtoMember(7, IsRequired = true, Name = @"NeedNtfServer", DataFormat = DataFormat.Default)]
        public bool NeedNtfServer
        {
            get { return _NeedNtfServer; }
            set { _NeedNtfServer = value; }
        }

        private string _Desc;

        [ProtoMember(8, IsRequired = true, Name = @"Desc", DataFormat = DataFormat.Default)]
        public string Desc
        {
            get { return _Desc; }
            set { _Desc = value; }
        }

        private string _UserGuideUIRootName;

        [ProtoMember(9, IsRequired = true, Name = @"UserGuideUIRootName", DataFormat = DataFormat.Default)]
        public string UserGuideUIRootName
        {
            get { return _UserGuideUIRootName; }
            set { _UserGuideUIRootName = value; }
        }

        private string _XiaomanUIRootName;

        [ProtoMember(10, IsRequired = true, Name = @"XiaomanUIRootName", DataFormat = DataFormat.Default)]
        public string XiaomanUIRootName
        {
            get { return _XiaomanUIRootName; }
            set { _XiaomanUIRootName = value; }
        }

        private bool _IsActivateByUILoading;

        [ProtoMember(11, IsRequired = true, Name = @"IsActivateByUILoading", DataFormat = DataFormat.Default)]
        public bool IsActivateByUILoading
        {
            get { return _IsActivateByUILoading; }
            set { _IsActivateByUILoading = value; }
        }

        private string _LevelUnlockedCond;

        /// <summary>
        /// The condition is kept as a string. Any format it follows is interpreted outside this
        /// class.
        /// </summary>
        [ProtoMember(12, IsRequired = true, Name = @"LevelUnlockedCond", DataFormat = DataFormat.Default)]
        public string LevelUnlockedCond
        {
            get { return _LevelUnlockedCond; }
            set { _LevelUnlockedCond = value; }
        }

        private bool _IsActivateByUIClicked;

        [ProtoMember(13, IsRequired = true, Name = @"IsActivateByUIClicked", DataFormat = DataFormat.Default)]
        public bool IsActivateByUIClicked
        {
            get { return _IsActivateByUIClicked; }
            set { _IsActivateByUIClicked = value; }
        }

        private string _Param;

        [ProtoMember(14, IsRequired = true, Name = @"Param", DataFormat = DataFormat.Default)]
        public string Param
        {
            get { return _Param; }
            set { _Param = value; }
        }

        /// <summary>
        /// The list is created with the object and is readonly, so Content is never null and
        /// callers fill it rather than replace it.
        /// </summary>
        private readonly List<UserGuideDataContent> _Content = new List<UserGuideDataContent>();

        /// <summary>
        /// A repeated field with no setter: protobuf-net adds decoded items into the existing list.
        /// Deserializing into an instance that already has items appends to them and does not
        /// replace them.
        /// </summary>
        [ProtoMember(15, Name = @"Content", DataFormat = DataFormat.Default)]
        public List<UserGuideDataContent> Content { get { return _Content; } }

        private IExtension extensionObject;

        /// <summary>
        /// Supports the extension store. With createIfMissing false, no store is allocated, so
        /// reading without writing never creates one.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
