/*
 * Client-side numbers used across the game logic: a placeholder battle slot index, reinforcement
 * slot positions and count, battlefield and bond limits, a team size and the async queue length.
 */
using System;

namespace Quaterex.ProjectM.ClientLogicData
{
    /// <summary>
    /// These are mutable public statics, not const, so a runtime assignment is seen by every
    /// reader; InitEquipLevel has no initializer and starts at 0.
    /// </summary>
    public class ClientConstDefine
    {
        /// <summary>
        /// 服务端未初始化卡牌，用此下标做一个假放位置。ClientCardInfo的BattleSlotIndex初始化值不要更改。
        /// </summary>
        /// <remarks>服务器不接受此值</remarks>
        public static short InitBattleSlotIndex = -1;//卡牌在服务端未初始化，用-1做一个假放位置。

        //! 卡牌初始等级
        public static int InitEquipLevel;

        /// <summary>
        /// 援兵上阵站位
        /// </summary>
        public static int ReinforcementSlotIndex1 = 5;
        public static int ReinforcementSlotIndex2 = 6;
        /// <summary>
        /// 援兵的总格子数
        /// </summary>
        public static int ReinforcementCount = 2;
        //! 战场格子数
        public static int BattleFieldMaxCount = 9;
        //! 羁绊效果最大值
        public static int LocationMax = 3;
        //! 玩家论剑最大人数
        public static int DaoChangTeamPlayerNum = 10;

        //! 异步队列队列长度（并非每队列长度）
        public static UInt32 AsyncActionQueueCount = 100;
    }
}
