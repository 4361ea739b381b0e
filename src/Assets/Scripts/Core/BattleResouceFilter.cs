/*
 * Collects the asset paths that a PvE battle needs. It starts from the player's team and from the
 * battle's configured waves, then follows avatars, active and passive skills, fly objects and
 * buffs. Filter4PveBattle creates the list, and each filter method appends to it through
 * AddUnique. Paths therefore keep the order in which they are first found, and each appears only
 * once. Config lookups go through LogicDataHelper.ConfigDataLoader, and where a result is checked
 * for null, a missing entry is skipped.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Assets.Scripts.Core
{
	public static class BattleResouceFilter
	{
		private static string HitPoisonEffectPrefabPath = "Assets/ArtistAssets/Effects/Hit/2171_poison.prefab";

		/// <summary>
		/// Team resources are added before wave resources. pveBattleId has to name an existing
		/// battle config, because its WaveIdList is read directly.
		/// </summary>
		public static List<string> Filter4PveBattle( 
			PlayerBattleTeamInfo playerTeam, 
			ushort pveBattleId )
		{
			List<string> resList = new List<string>();

			Filter4PlayerTeam( playerTeam, resList );
			
			ConfBattleInfo confBattleInfo = LogicDataHelper.ConfigDataLoader.GetBattleInfo( pveBattleId );
            Filter4BattleWave( confBattleInfo.WaveIdList , resList);

			return resList;
		}

		/// <summary>
		/// For each card this adds the avatar body model, the card's own active skill, the skills
		/// found by its normal and shooter-melee ids, and its passive skills. Filter4Skill accepts
		/// null, so a skill id with no config entry adds nothing.
		/// </summary>
		public static void Filter4PlayerTeam( PlayerBattleTeamInfo playerTeam, List<string> resList )
		{
			foreach ( CardInfo cardInfo in playerTeam.CardInfoList )
			{
				resList.AddUnique( cardInfo.ConfAvatarInfo.BodyModelRes );
                Filter4Skill(cardInfo.ConfActiveSkillInfo, resList);
                Filter4Skill(LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(cardInfo.ConfCardInfo.NormalActiveSkillId), resList);
                Filter4Skill(LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(cardInfo.ConfCardInfo.MeleeActiveSkillId4Shooter), resList);
                
                //skill
                foreach( ConfPassiveSkillInfo passiveSkill in cardInfo.ConfPassiveSkillInfoList)
                {
                    Filter4PassiveSkill(passiveSkill, resList);
                }


                //宠物
                if (cardInfo.AccompanyCard != null)
                {
                    // Only the accompanying card's accompany skill is collected, not its model or
                    // its other skills.
                    ConfCardInfo confInfo = cardInfo.AccompanyCard.ConfCardInfo;
                    ConfPassiveSkillInfo accompanySkill = LogicDataHelper.ConfigDataLoader.GetPassiveSkillInfo((int)confInfo.AccompanySkillId);
                    if (accompanySkill != null)
                    {
                        Filter4PassiveSkill(accompanySkill, resList);
                    } 
                }

                
                
			}
		}

		/// <summary>
		/// Each wave lists monster entries, each entry points to a monster, and each monster points
		/// to an avatar. A missing link at any step skips that monster without stopping the loop.
		/// </summary>
		public static void Filter4BattleWave( List<int> waveList , List<string> resList ) 
		{	
			foreach( int waveId in waveList ) 
			{
				ConfBattleWaveInfo confWaveWave = LogicDataHelper.ConfigDataLoader.GetBattleWaveInfo( waveId );

				if (confWaveWave == null)
				    continue;

                foreach(int monsterIndex in confWaveWave.WaveMonsterIdList)
                {
                    ConfBattleWaveMonsterInfo confWaveMonster = LogicDataHelper.ConfigDataLoader.GetBattleWaveMonsterInfo(monsterIndex);
                    if (confWaveMonster == null)
                        continue;

                    ConfMonsterInfo confMonster = LogicDataHelper.ConfigDataLoader.GetMonsterInfo(confWaveMonster.MonsterId);
                    if(confMonster == null)
                        continue;
                    ConfAvatarInfo confAvatar = LogicDataHelper.ConfigDataLoader.GetAvatarInfo(confMonster.AvatarInfoId);
                    if(confAvatar ==null)
                        continue;

                    resList.AddUnique(confAvatar.BodyModelRes);
                    Filter4Skill(LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(confMonster.MeleeActiveSkillId4Shooter), resList);
                    Filter4Skill(LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(confMonster.NormalActiveSkillId), resList);
                    Filter4Skill(LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(confMonster.ActiveSkillId), resList);
                    Filter4Skill(LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(confMonster.MeleeActiveSkillId4Shooter), resList);
 
                }
                
			}
		}

		/// <summary>
		/// Adds the five effect fields of the skill, the fly object's resource if FlyObjectId
		/// resolves, and then the effects of the attached buff. Null or empty effect strings are
		/// dropped by AddUnique.
		/// </summary>
		public static void Filter4Skill( ConfActiveSkillInfo confActiveSkillInfo, List<string> resList )
		{
			if ( confActiveSkillInfo == null )
			{
				return ;
			}

			resList.AddUnique( confActiveSkillInfo.CastingEffect );
			resList.AddUnique( confActiveSkillInfo.CastingStartEffect );
			resList.AddUnique( confActiveSkillInfo.CastingStartEffectSlave );
			resList.AddUnique( confActiveSkillInfo.FallingObjectEffect );
			resList.AddUnique( confActiveSkillInfo.OnHitEffect );
			ConfFlyObjectInfo confFlyObjectInfo = LogicDataHelper.ConfigDataLoader.GetFlyObjectInfo( confActiveSkillInfo.FlyObjectId );
			if ( confFlyObjectInfo != null )
			{
				resList.AddUnique( confFlyObjectInfo.FlyObjectResource );
			}

			ConfBufInfo confBufInfo = LogicDataHelper.ConfigDataLoader.GetBufInfo( confActiveSkillInfo.BufId );
            Filter4Buf(confBufInfo, resList);
		}

        /// <summary>
        /// Only buffs that attach another buff on a trigger are followed, and the passive's own
        /// buffs add nothing themselves. For example, a passive whose BufIdList holds one
        /// AttachBuf2TargetOnNormalAttack buff with ParamList [x] adds the two effect paths of buff
        /// x. Any other buff type adds nothing.
        /// </summary>
        private static void Filter4PassiveSkill(ConfPassiveSkillInfo passiveSkill, List<string> resList)
        {
            if (passiveSkill == null)
            {
                return;
            }

            foreach (int confBufId in passiveSkill.BufIdList)
            {
                ConfBufInfo confBufInfo = LogicDataHelper.ConfigDataLoader.GetBufInfo(confBufId);
                if (confBufInfo == null)
                    continue;

                switch(confBufInfo.BuffType)
                {
                    case BufTemplateType.BufTemplateType_AttachBuf2TargetOnActiveSkill:
                    case BufTemplateType.BufTemplateType_AttachBuf2SelfOnActiveSkill:
                    case BufTemplateType.BufTemplateType_AttachBuf2TargetOnCritcalAttack:
                    case BufTemplateType.BufTemplateType_AttachBuf2TargetOnNormalAttack:
                    case BufTemplateType.BufTemplateType_AttachBuf2SelfOnFriendKill:
                        // The count check stops ParamList[0] from throwing when a buff is
                        // configured with no parameters.
                        if (confBufInfo.ParamList.Count >= 1)
                        {
                            ConfBufInfo secondaryBufInfo = LogicDataHelper.ConfigDataLoader.GetBufInfo(confBufInfo.ParamList[0]);
                            if (secondaryBufInfo != null)
                            {
                                Filter4Buf(secondaryBufInfo, resList);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            
        }

        private static void Filter4Buf(ConfBufInfo confBufInfo, List<string> resList)
        {
            if (confBufInfo == null)
            {
                return;
            }
            resList.AddUnique(confBufInfo.AttachingEffectRes);
            resList.AddUnique(confBufInfo.AttachStartEffectRes);
        }

		/// <summary>
		/// Null and empty strings are skipped. Contains scans the list, so each add costs time
		/// linear in the list length.
		/// </summary>
		public static void AddUnique( this List<string> l , string value )
		{
			if ( !string.IsNullOrEmpty( value ) && !l.Contains( value ) )
			{
				l.Add( value );
			}
		}
	}

}
