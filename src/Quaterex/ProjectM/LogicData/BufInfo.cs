/*
 * Binds a buff id to its configuration record, which the constructor looks up once. It answers two
 * questions from that record: whether the buff is a property-modifying template type, and what
 * value it gives for a property id.
 */
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Config;
using Quaterex.LibClient;

namespace Quaterex.ProjectM.LogicData
{
    public class BufInfo
    {
        public int BufId = ConstDefine.BufIdInvalid;

        public BufInfo(int bufId)
        {
            BufId = bufId;
            ConfBufInfo = LogicDataHelper.ConfigDataLoader.GetBufInfo(BufId);
            if (ConfBufInfo == null)
            {
                // Throwing here, rather than leaving ConfBufInfo null, lets the other members
                // dereference it without checks.
                throw new InvalidConfIdException("Invalid BufId", BufId);
            }
        }

        public bool IsPropertiesModifyBuf()
        {
            return ConfBufInfo.BuffType == BufTemplateType.BufTemplateType_PropertiesModify ||
                ConfBufInfo.BuffType == BufTemplateType.BufTemplateType_AttachBuf2TargetOnNormalAttack;
        }

        /// <summary>
        /// Checks the three configured slots in order and returns the first match, so if two slots
        /// share an id only the earlier value is used; an id found in no slot yields 0.
        /// </summary>
        public int GetPropertiesById(PropertiesId propertiesId)
        {
            if (ConfBufInfo.PropertiesId1 == propertiesId)
            {
                return ConfBufInfo.PropertiesValue1;
            }
            if (ConfBufInfo.PropertiesId2 == propertiesId)
            {
                return ConfBufInfo.PropertiesValue2;
            }
            if (ConfBufInfo.PropertiesId3 == propertiesId)
            {
                return ConfBufInfo.PropertiesValue3;
            }

            return 0;
        }

        public ConfBufInfo ConfBufInfo { get; private set; }
    }
}
