/*
 * Runs the battle-team screen in one of three string modes: the player's own team
 * (NormalSelfBattleTeam or DaoChangChangeTeamSelfBattleTeam), or a read-only view of another team
 * built from ProBattleSlotInfo entries. A caller picks the mode with one of the SetupForStart
 * methods. These fill a mode context (selection, other-team cards, return action) and a
 * view-update context (one-shot stat deltas and flags) before the task loads its three layers.
 * Once the layers are loaded, the sprites gathered by the Collect methods are read from
 * _spriteDict while the slot icons, the selected card and, optionally, the accompany panel are
 * redrawn. Click handlers either change the team through net tasks and then redraw, or pause this
 * task and start another UI task with a ReturnTo callback that restarts this one in the same mode
 * with the same selection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.ClientLogicData;

namespace Quaterex.ProjectM.Tasks
{
    partial class BattleTeamUITask : PipePoweredUITaskBase
    {
        /// <summary>
        /// Holds the per-mode state that a restart must rebuild. In self modes the selection is
        /// kept as a card instance id. In the other-team mode it is kept as a slot index, and that
        /// team's raw slot list, its built card list and the return callback also live here.
        /// </summary>
        public class BattleTeamModeRunTimeContext : ITaskRunTimeContext
        {
            /// <summary>
            /// The selection in self modes, as a card instance id. Null means nothing is selected,
            /// and the redraw then falls back to slot 0.
            /// </summary>
            public ulong? CurrSelectedSelfCardInstanceId { get; set; }
            /// <summary>
            /// The selection in the other-team mode. It is compared with
            /// ClientCardInfo.BattleTeamSlotIndex inside AnotherTeamCardList, so it is not a list
            /// position.
            /// </summary>
            public int? CurrSelectedAnotherCardIndex { get; set; }
            /// <summary>
            /// Set only by SetupForStartByAnotherTeam. When it is non-null, the return button
            /// pauses this task and calls it, instead of taking the DaoChang return path.
            /// </summary>
            public Action ReturnAction { get; set; }

            /// <summary>
            /// SetupForStartByAnotherTeam replaces this by reference, so afterwards it is the
            /// caller's own list, not a copy.
            /// </summary>
            public List<ProBattleSlotInfo> AnotherTeamInfo = new List<ProBattleSlotInfo>();
            /// <summary>
            /// Built with one entry per AnotherTeamInfo element, in the same order. Index i in both
            /// lists therefore refers to the same slot entry.
            /// </summary>
            public List<ClientCardInfo> AnotherTeamCardList = new List<ClientCardInfo>();

            /// <summary>
            /// Empties both lists in place. Because AnotherTeamInfo may be the caller's list, that
            /// list is emptied as well.
            /// </summary>
            public void Clear()
            {
                CurrSelectedSelfCardInstanceId = null;
                CurrSelectedAnotherCardIndex = null;
                AnotherTeamInfo.Clear();
                AnotherTeamCardList.Clear();
                ReturnAction = null;
            }
        }
        /// <summary>
        /// One-shot inputs for the next redraw. They say whether to push the accompany panel and
        /// whether to scroll the card list back to the start. They also hold one changed equip or
        /// kongfu per target, each with a flag that picks a gain display (true) or a loss display
        /// (false).
        /// </summary>
        public class BattleTeamViewUpdateRunTimeContext : ITaskRunTimeContext
        {
            public bool NeedShowAccompanyUI { get; set; }

            /// <summary>
            /// When non-null, the redraw shows this equip's attack and HP as a change on the team
            /// card. It takes priority over the kongfu pair below.
            /// </summary>
            public ClientEquipInfo ChangedEquipInfoForBattleTeamCard { get; set; }
            /// <summary>
            /// Read only when ChangedEquipInfoForBattleTeamCard is non-null. True leads to
            /// SetBattleTeamCardEquipEffect, false to UnSetBattleTeamCardEquipEffect.
            /// </summary>
            public bool IsSetEquipForBattleTeamCard { get; set; }

            /// <summary>
            /// Used only when no equip change is set, because the redraw checks the equip change
            /// first and reaches this one through an else-if.
            /// </summary>
            public ClientKongfuInfo ChangedKongfuInfoForBattleTeamCard { get; set; }
            public bool IsSetKongfuForBattleTeamCard { get; set; }

            /// <summary>
            /// The same pair for the accompany panel. UpdateAccompanyExtraEffectToUI reads it, and
            /// only when that panel is redrawn.
            /// </summary>
            public ClientEquipInfo ChangedEquipInfoForAccompanyCard { get; set; }
            public bool IsSetEquipForAccompanyCard { get; set; }

            public ClientKongfuInfo ChangedKongfuInfoForAccompanyCard { get; set; }
            public bool IsSetKongfuForAccompanyCard { get; set; }

            /// <summary>
            /// When true, the redraw moves the card list scroll view to position 0.
            /// </summary>
            public bool NeedResetCardListScrollViewPos { get; set; }
            public void Clear()
            {
                NeedShowAccompanyUI = false;
                ChangedEquipInfoForBattleTeamCard = null;
                IsSetEquipForBattleTeamCard = false;
                ChangedKongfuInfoForBattleTeamCard = null;
                IsSetKongfuForBattleTeamCard = false;
                ChangedEquipInfoForAccompanyCard = null;
                IsSetEquipForAccompanyCard = false;
                ChangedKongfuInfoForAccompanyCard = null;
                IsSetKongfuForAccompanyCard = false;
                NeedResetCardListScrollViewPos = false;
            }
        }


        /// <summary>
        /// The task name is the class name. The ReturnTo methods pass the same key to StartUITask
        /// when they restart this task.
        /// </summary>
        public BattleTeamUITask() : base(typeof(BattleTeamUITask).Name)
        {

        }

        /// <summary>
        /// 设置为普通自己编队界面
        /// </summary>
        /// <param name="selectedCardInstanceId"></param>
        /// <param name="battleTeamEquipUpdate"></param>
        /// <param name="isSetBattleTeamEquip"></param>
        /// <param name="battleTeamKongfuUpdate"></param>
        /// <param name="isSetBattleTeamKongfu"></param>
        /// <param name="needShowAccompanyUI">是否需要将伴侣界面也显示出来</param>
        /// <param name="needResetCardListScrollViewPos">是否需要将伙伴列表重置到最左边</param>
        public void SetupForStartByNormalSelfTeam(
            ulong? selectedCardInstanceId = null,
            ClientEquipInfo battleTeamEquipUpdate = null,
            bool isSetBattleTeamEquip = false,
            ClientKongfuInfo battleTeamKongfuUpdate = null,
            bool isSetBattleTeamKongfu = false,
            bool needShowAccompanyUI = false,
            bool needResetCardListScrollViewPos = false
        )
        {
            SwitchMode("NormalSelfBattleTeam");
            // The requested card becomes the selection only if it exists and sits in a team slot,
            // that is, its BattleTeamSlotIndex is not -1. Otherwise this method leaves the
            // selection as it is, and the redraw may fall back to slot 0.
            if (selectedCardInstanceId != null)
            {
                var card = GameClient.instance.playerContext.GetCardInfoByInstanceIdInBattleTeamIndex(selectedCardInstanceId.Value);
                if (card != null && card.BattleTeamSlotIndex != -1)
                {
                    ModeCtx.CurrSelectedSelfCardInstanceId = selectedCardInstanceId;
                }
            }

            // These values are used by the next UpdateDynamicDataToViewImpl. Passing a non-null
            // equip with isSetBattleTeamEquip false shows that equip's stats as a loss.
            ViewUpdateCtx.NeedShowAccompanyUI = needShowAccompanyUI;
            ViewUpdateCtx.ChangedEquipInfoForBattleTeamCard = battleTeamEquipUpdate;
            ViewUpdateCtx.ChangedKongfuInfoForBattleTeamCard = battleTeamKongfuUpdate;
            ViewUpdateCtx.IsSetEquipForBattleTeamCard = isSetBattleTeamEquip;
            ViewUpdateCtx.IsSetKongfuForBattleTeamCard = isSetBattleTeamKongfu;

            ViewUpdateCtx.NeedResetCardListScrollViewPos = needResetCardListScrollViewPos;
        }

        /// <summary>
        /// 设置为岛长队伍界面
        /// </summary>
        /// <param name="selectedCardInstanceId"></param>
        /// <param name="battleTeamEquipUpdate"></param>
        /// <param name="isSetBattleTeamEquip"></param>
        /// <param name="battleTeamKongfuUpdate"></param>
        /// <param name="isSetBattleTeamKongfu"></param>
        /// <param name="needShowAccompanyUI"></param>
        public void SetupForStartByDaoChangChangeTeamSelfTeam(
            ulong? selectedCardInstanceId = null, 
            ClientEquipInfo battleTeamEquipUpdate = null, 
            bool isSetBattleTeamEquip = false, 
            ClientKongfuInfo battleTeamKongfuUpdate = null, 
            bool isSetBattleTeamKongfu = false,
            bool needShowAccompanyUI = false,
            bool needResetCardListScrollViewPos = false
            )
        {
            // Same as the normal self setup except for the mode string. The mode changes the
            // button set, the return-button path and the extra "DaoChangUITask" argument that
            // handlers pass to child tasks.
            SwitchMode("DaoChangChangeTeamSelfBattleTeam");
            if (selectedCardInstanceId != null)
            {
                // The same slot check as the normal setup: a card with slot index -1 is not
                // selected.
                var card = GameClient.instance.playerContext.GetCardInfoByInstanceIdInBattleTeamIndex(selectedCardInstanceId.Value);
                if (card != null && card.BattleTeamSlotIndex != -1)
                {
                    ModeCtx.CurrSelectedSelfCardInstanceId = selectedCardInstanceId;
                }
            }

            ViewUpdateCtx.NeedShowAccompanyUI = needShowAccompanyUI;

            ViewUpdateCtx.ChangedEquipInfoForBattleTeamCard = battleTeamEquipUpdate;
            ViewUpdateCtx.ChangedKongfuInfoForBattleTeamCard = battleTeamKongfuUpdate;
            ViewUpdateCtx.IsSetEquipForBattleTeamCard = isSetBattleTeamEquip;
            ViewUpdateCtx.IsSetKongfuForBattleTeamCard = isSetBattleTeamKongfu;

            ViewUpdateCtx.NeedResetCardListScrollViewPos = needResetCardListScrollViewPos;
        }

        /// <summary>
        /// Opens a read-only view of another team. teamInfo is kept by reference, and returnAction
        /// is what the return button will call.
        /// </summary>
        public void SetupForStartByAnotherTeam(List<ProBattleSlotInfo> teamInfo, Action returnAction, int? selectedCardIndex = null, bool needShowAccompanyUI = false)
        {
            SwitchMode("NormalAnotherBattleTeam");
            // The list is assigned, not copied, so ReturnToAnotherTeamNormalView later hands this
            // same list back in.
            ModeCtx.AnotherTeamInfo = teamInfo;
            ModeCtx.ReturnAction = returnAction;
            if (selectedCardIndex != null)
            {
                // The index is kept only when some non-null slot entry has a matching Index. For
                // example, selectedCardIndex 2 survives only if an entry with Index 2 exists.
                var card = teamInfo.Find(elem => { return elem != null && elem.Index == selectedCardIndex.Value; });
                if (card != null)
                {
                    ModeCtx.CurrSelectedAnotherCardIndex = selectedCardIndex;
                }
            }

            // ReturnToAnotherTeamNormalView passes this flag back in, so a restart keeps the
            // accompany panel open or closed as it was.
            ViewUpdateCtx.NeedShowAccompanyUI = needShowAccompanyUI;

            //attention:这里初始化战队列表信息, 战队列表信息中的ID是原战队列表中id的下标, 必须先在这里初始化, 才可能比对
            var nameList = PlayerContext.GetCardNameIdList(teamInfo);
            // The list is cleared before it is refilled, so restarting with the same teamInfo does
            // not duplicate cards. Each teamInfo entry becomes one ClientCardInfo, built with the
            // shared name list.
            ModeCtx.AnotherTeamCardList.Clear();
            foreach (var card in teamInfo)
            {
                ClientCardInfo clientCardInfo = ClientCardInfo.InitClientCardInfo(card, nameList);
                ModeCtx.AnotherTeamCardList.Add(clientCardInfo);
            }
        }

        /// <summary>
        /// Stores an equip or kongfu change for the accompany panel. The remove actions call this
        /// with isSet false, so the next panel redraw shows the removed item's stats as a loss.
        /// </summary>
        public void SetupAccompanyUIInfo(ClientEquipInfo equipUpdate, bool isSetEquip, ClientKongfuInfo kongfuUpdate = null, bool isSetKongfu = false)
        {
            ViewUpdateCtx.ChangedEquipInfoForAccompanyCard = equipUpdate;
            ViewUpdateCtx.ChangedKongfuInfoForAccompanyCard = kongfuUpdate;
            ViewUpdateCtx.IsSetEquipForAccompanyCard = isSetEquip;
            ViewUpdateCtx.IsSetKongfuForAccompanyCard = isSetKongfu;
        }

        protected override bool OnStart()
        {
            Debug.Log("BattleTeamUITask::OnStart");
            return base.OnStart();
        }

        /// <summary>
        /// Stopping clears the controller context and the selection, and destroys the formation and
        /// accompany layers. It also drops any pending user-guide action so that it cannot run
        /// after the task ends.
        /// </summary>
        protected override void OnStop()
        {
            Debug.Log("BattleTeamUITask::OnStop");

            _battleTeamUICtrl.ClearContext();

            ClearCardSelectedState();

            SceneManager sceneManager = SceneManager.instance;
            // The two extra layers are destroyed here, while OnPause only takes the accompany
            // layer off the stack.
            sceneManager.DestroyLayer(_formationUILayer);
            sceneManager.DestroyLayer(_accompanyUILayer);

            // Dropping the event here means a later OnUserGuideEnd has nothing queued from this
            // run.
            eventOnUserGuideEnd = null;

            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("BattleTeamUITask::OnResume");
            return base.OnResume();
        }

        /// <summary>
        /// Pausing clears the selection highlight and any queued guide action. It removes the
        /// accompany layer from the stack without destroying it, unlike OnStop.
        /// </summary>
        protected override void OnPause()
        {
            Debug.Log("BattleTeamUITask::OnPause");

            ClearCardSelectedState();

            eventOnUserGuideEnd = null;

            SceneManager.instance.RemoveFromStack(_accompanyUILayer);

            base.OnPause();
        }

        /// <summary>
        /// Runs once all three layers are loaded (see CheckLoadResComplete). Each controller is
        /// looked up and subscribed only while the cached one is null, so a restarted task does not
        /// attach every handler a second time.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            // The main layer is pushed before the redraw, so it is on the stack beneath any
            // accompany layer the redraw pushes.
            SceneManager.instance.PushStack(_uiLayer);

            if (_battleTeamUICtrl == null)
            {
                var ctrlList = _uiLayer.GetComponentsInChildren<BattleTeamUIController>(true);

                // A layer without the expected controller is a hard error. Otherwise the first
                // match is used, with inactive objects included in the search.
                if (ctrlList.Length == 0)
                {
                    throw new Exception("BattleTeamUIController can not find");
                }
                else
                {
                    _battleTeamUICtrl = ctrlList[0];
                }

                // Main-panel buttons. Each handler below checks boc and the task state itself
                // before acting.
                _battleTeamUICtrl.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _battleTeamUICtrl.EventOnEquipNowButtonClick += OnBattleTeamUIEquipNowButtonClick;
                _battleTeamUICtrl.EventOnEnhanceButtonClick += OnBattleTeamUIEnhanceButtonClick;
                _battleTeamUICtrl.EventOnCardReplaceButtonClick += OnCardReplaceButtonClick;
                _battleTeamUICtrl.EventOnFormationButtonClick += OnBattleTeamUIFormationButtonClick;
                _battleTeamUICtrl.EventOnEquipmentSpriteClick += OnBattleTeamUIEquipmentSpriteClick;
                _battleTeamUICtrl.EventOnEquipBackGroundClick += OnBattleTeamUIEmptyEquipmentClick;
                _battleTeamUICtrl.EventOnGonfuSpriteClick += OnBattleTeamUIKongfuSpriteClick;
                _battleTeamUICtrl.EventOnGongfuBackGroundClick += OnBattleTeamUIEmptyGongfuClick;
                _battleTeamUICtrl.EventOnCardPictureClick += OnBattleTeamCardPictureClick;
                _battleTeamUICtrl.EventOnReturnButtonClick += OnBattleTeamUIReturnButtonClick;
                _battleTeamUICtrl.EventOnLinkPartClick += OnBattleTeamUILinkPartClick;

                // Each card slot item raises its own click events and passes its slot index as the
                // argument.
                foreach (var item in _battleTeamUICtrl.CardItemList)
                {
                    item.EventOnCardSpriteClick += OnBattleTeamUICardIconClick;
                    item.EventOnEmptyCardSpriteClick += OnBattleTeamUICardEmptyIconClick;
                }

                // The accompany section of the main panel has three states: filled, empty and
                // locked. Each raises its own event.
                _battleTeamUICtrl.Accompany.eventOnCardSpriteClick += OnBattleTeamUIAccompanyCardSpriteClick;
                _battleTeamUICtrl.Accompany.eventOnEmptyCardSpriteClick += OnBattleTeamUIAccompanyEmptyCardSpriteClick;
                _battleTeamUICtrl.Accompany.eventOnLockedEmptyCardSpriteClick += OnBattleTeamUIAccompanyLockedEmptyCardSpriteClick;
            }

            if (_accompanyUICtrl == null)
            {
                var ctrlList = _accompanyUILayer.GetComponentsInChildren<AccompanyMessageUIController>(true);

                if (ctrlList.Length == 0)
                {
                    throw new Exception("AccompanyMessageUIController can not find");
                }
                else
                {
                    _accompanyUICtrl = ctrlList[0];
                }

                // Accompany panel events. They are wired once, in the same way as the main
                // controller.
                _accompanyUICtrl.eventOnCardPictureClick += OnAccompanyUICardPictureClick;
                _accompanyUICtrl.eventOnChangeButtonClick += OnAccompanyUIChangeButtonClick;
                _accompanyUICtrl.eventOnCloseButtonClick += OnAccompanyUICloseButtonClick;
                _accompanyUICtrl.eventOnDischargeButtonClick += OnAccompanyUIDischargeButtonClick;
                _accompanyUICtrl.eventOnEquipButtonClick += OnAccompanyUIEquipButtonClick;
                _accompanyUICtrl.eventOnEquipItemBackgroundClick += OnAccompanyUIEmptyEquipItemSpriteClick;
                _accompanyUICtrl.eventOnEquipItemSpriteClick += OnAccompanyUIEquipItemSpriteClick;
                _accompanyUICtrl.eventOnExplainButtonClick += OnAccompanyUIExplainButtonClick;
                _accompanyUICtrl.eventOnExplainCloseButtonClick += OnAccompanyUIExplainCloseButtonClick;
                _accompanyUICtrl.eventOnGongfuItemBackgroundClick += OnAccompanyUIEmptyGongfuItemSpriteClick;
                _accompanyUICtrl.eventOnGongfuItemSpriteClick += OnAccompanyUIGongfuItemSpriteClick;
                _accompanyUICtrl.eventOnEquipLockedItemBackGroundClick += OnAccompanyUILockedEquipItemSpriteClick;
                _accompanyUICtrl.eventOnGongfuLockedItemBackGroundClick += OnAccompanyUILockedGongfuItemSpriteClick;
            }

            // The first redraw happens here, after both controllers exist. Input is unblocked only
            // after that redraw.
            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        /// <summary>
        /// Adds to spriteDict every sprite the main panel looks up: each card's icon and normal
        /// picture, the accompany card's icon, and the equip and kongfu icons. Card pictures are
        /// written with the indexer, so a repeated key overwrites. Equip and kongfu icons are added
        /// only when the name is non-empty and not yet present.
        /// </summary>
        private void CollectAllCardSelfInfoSprite(Dictionary<string, SpriteInfo> spriteDict)
        {
            List<ClientCardInfo> cardList = null;
            // Self modes read the player's battleTeamCardList. The other-team mode reads the list
            // built in SetupForStartByAnotherTeam.
            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        cardList = GameClient.instance.playerContext.battleTeamCardList;
                        break;
                    }
                case "NormalAnotherBattleTeam":
                    {
                        cardList = ModeCtx.AnotherTeamCardList;
                        break;
                    }
            }

            // Null entries stand for empty slots and add nothing.
            foreach (var card in cardList)
            {
                if (card == null) continue;

                //自己队伍中的:
                var spriteInfo = new SpriteInfo(card.confCardPictureInfo.IconRes);
                // SetSelfBattleTeamCardIcon, SetAnotherBattleTeamCardIcon and
                // UpdateSelectedCardInfo read these keys with the indexer, so they must be added
                // here.
                spriteDict[card.confCardPictureInfo.IconRes] = spriteInfo;

                var spriteInfoNormal = new SpriteInfo(card.confCardPictureInfo.NormalPicRes);
                spriteDict[card.confCardPictureInfo.NormalPicRes] = spriteInfoNormal;

                //加载伴侣卡图标
                if (card.AccompanyCard != null)
                {
                    var spriteIInfoAssociantIcon = new SpriteInfo(card.AccompanyCard.confCardPictureInfo.IconRes);
                    spriteDict[card.AccompanyCard.confCardPictureInfo.IconRes] = spriteIInfoAssociantIcon;
                }

                //自己卡上的装备
                foreach (var equip in card.equipList)
                {
                    if (equip == null) continue;

                    string iconResName = equip.ConfEquipInfo.IconRes;
                    if (!string.IsNullOrEmpty(iconResName) && !spriteDict.ContainsKey(iconResName))
                    {
                        spriteDict.Add(iconResName, new SpriteInfo(iconResName));
                    }
                }

                foreach (var kongfu in card.kongfuList)
                {
                    if (kongfu == null) continue;

                    string iconResName = kongfu.ConfKongfuInfo.IconRes;
                    if (!string.IsNullOrEmpty(iconResName) && !spriteDict.ContainsKey(iconResName))
                    {
                        spriteDict.Add(iconResName, new SpriteInfo(iconResName));
                    }
                }
            }
        }

        /// <summary>
        /// For each card that has an accompany card, collects what the accompany panel needs: its
        /// long picture, its equip and kongfu icons, and the unlock icon of the passive skill named
        /// by AccompanySkillId. The panel reads all of these with TryGetValue, so a missing entry
        /// only means no sprite is shown.
        /// </summary>
        private void CollectAllCardAccompanyInfoSprite(Dictionary<string, SpriteInfo> spriteDict)
        {
            List<ClientCardInfo> cardList = null;
            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        cardList = GameClient.instance.playerContext.battleTeamCardList;
                        break;
                    }
                case "NormalAnotherBattleTeam":
                    {
                        cardList = ModeCtx.AnotherTeamCardList;
                        break;
                    }
            }

            foreach (var card in cardList)
            {
                // Empty positions in the card list are skipped.
                if (card == null) continue;
                ClientCardInfo accompanyCard = card.AccompanyCard;
                // Cards without an accompany card add nothing here. Their accompany section is
                // drawn empty or locked without sprites.
                if (accompanyCard == null) continue;

                //伴侣卡背景卡牌贴图:
                var associantCardPictureResName = accompanyCard.confCardPictureInfo.LongPicRes;
                if (!string.IsNullOrEmpty(associantCardPictureResName) && !spriteDict.ContainsKey(associantCardPictureResName))
                {
                    spriteDict.Add(associantCardPictureResName, new SpriteInfo(associantCardPictureResName));
                }

                //伴侣卡上的装备
                foreach (var equip in accompanyCard.equipList)
                {
                    if (equip == null) continue;

                    var resName = equip.ConfEquipInfo.IconRes;
                    if (!string.IsNullOrEmpty(resName) && !spriteDict.ContainsKey(resName))
                    {
                        spriteDict.Add(resName, new SpriteInfo(resName));
                    }
                }

                foreach (var kongfu in accompanyCard.kongfuList)
                {
                    if (kongfu == null) continue;

                    var resName = kongfu.ConfKongfuInfo.IconRes;
                    if (!string.IsNullOrEmpty(resName) && !spriteDict.ContainsKey(resName))
                    {
                        spriteDict.Add(resName, new SpriteInfo(resName));
                    }
                }

                // The configured skill id is cast to int for the lookup.
                // UpdateAccompanyCardDataToUI repeats the same lookup to find this icon key.
                var passiveSkillInfo = LogicDataHelper.ConfigDataLoader.GetPassiveSkillInfo((int)accompanyCard.ConfCardInfo.AccompanySkillId);
                var resKongfuIcon = passiveSkillInfo.SkillUnlockIcon;
                if (!string.IsNullOrEmpty(resKongfuIcon) && !spriteDict.ContainsKey(resKongfuIcon))
                {
                    spriteDict.Add(resKongfuIcon, new SpriteInfo(resKongfuIcon));
                }
            }
        }

        /// <summary>
        /// Clears every selected highlight on the main panel. OnStop and OnPause call it so a
        /// restart starts with no highlighted slot.
        /// </summary>
        protected void ClearCardSelectedState()
        {
            _battleTeamUICtrl.ClearAnySelectedState();
        }

        /// <summary>
        /// Shows the equip's stats as a loss by negating both values. For example, AttackAdd 120
        /// and HPAdd 300 become -120 and -300. The third argument is true here and false in the Set
        /// variant.
        /// </summary>
        public void UnSetBattleTeamCardEquipEffect(ClientEquipInfo equipInfo)
        {
            _battleTeamUICtrl.PropertyEffect(-equipInfo.AttackAdd, -equipInfo.HPAdd, true);
        }
        public void SetBattleTeamCardEquipEffect(ClientEquipInfo equipInfo)
        {
            _battleTeamUICtrl.PropertyEffect(equipInfo.AttackAdd, equipInfo.HPAdd, false);
        }
        /// <summary>
        /// Formats at most two enhance properties into name and delta strings. Type 0 values print
        /// as plain numbers. Other types print as percentages from a value scaled by 10000: for
        /// example, 1500 gives 1500/10000*100 = 15 and prints "-15.0%". With fewer than two
        /// properties the unused entries stay null, and a null list shows nothing.
        /// </summary>
        public void UnSetBattleTeamCardKongfuEffect(ClientKongfuInfo kongfuInfo)
        {
            var enhanceProperties = kongfuInfo.GetEnhancePropertiesList();
            string[] showPropertyTypeName = new string[2];
            string[] showPropertyValueDelta = new string[2];
            
            if (enhanceProperties != null)
            {
                // Limits the count to the array size of 2, so any third or later property is
                // ignored.
                int length = enhanceProperties.Count < showPropertyTypeName.Length ? enhanceProperties.Count : showPropertyTypeName.Length;
                for (int i = 0; i < length; ++i)
                {
                    showPropertyTypeName[i] = enhanceProperties[i].Key.PropertiesName;
                    // F1 keeps one decimal, so a value of 1234 prints as "-12.3%".
                    showPropertyValueDelta[i] = enhanceProperties[i].Key.PropertiesType == 0 ? 
                        string.Format("-{0}",enhanceProperties[i].Value.ToString()) : string.Format("-{0:F1}%",enhanceProperties[i].Value/10000f*100f);
                }
                _battleTeamUICtrl.UnSetPropertyEffectLabelValue(showPropertyTypeName[0], showPropertyValueDelta[0], showPropertyTypeName[1], showPropertyValueDelta[1]);
            }
        }
        /// <summary>
        /// Mirror of UnSetBattleTeamCardKongfuEffect with plus signs. For example, a type 0 value
        /// of 50 prints "+50".
        /// </summary>
        public void SetBattleTeamCardKongfuEffect(ClientKongfuInfo kongfuInfo)
        {
            var enhanceProperties = kongfuInfo.GetEnhancePropertiesList();
            string[] showPropertyTypeName = new string[2];
            string[] showPropertyValueDelta = new string[2];
            
            if (enhanceProperties != null)
            {
                int length = enhanceProperties.Count < showPropertyTypeName.Length ? enhanceProperties.Count : showPropertyTypeName.Length;
                for (int i = 0; i < length; ++i)
                {
                    showPropertyTypeName[i] = enhanceProperties[i].Key.PropertiesName;
                    showPropertyValueDelta[i] = enhanceProperties[i].Key.PropertiesType == 0 ? 
                        string.Format("+{0}",enhanceProperties[i].Value.ToString()) : string.Format("+{0:F1}%",enhanceProperties[i].Value/10000f*100f);
                }
                _battleTeamUICtrl.SetPropertyEffectLabelValue(showPropertyTypeName[0], showPropertyValueDelta[0], showPropertyTypeName[1], showPropertyValueDelta[1]);
            }
        }

        /// <summary>
        /// Same as the team-card equip pair, but sent to the accompany panel controller.
        /// </summary>
        public void UnSetAccompanyCardEquipEffect(ClientEquipInfo equipInfo)
        {
            _accompanyUICtrl.PropertyEffect(-equipInfo.AttackAdd, -equipInfo.HPAdd, true);
        }
        public void SetAccompanyCardEquipEffect(ClientEquipInfo equipInfo)
        {
            _accompanyUICtrl.PropertyEffect(equipInfo.AttackAdd, equipInfo.HPAdd, false);
        }
        /// <summary>
        /// Accompany-panel copy of the kongfu formatting: up to two properties, minus signs for
        /// removal, and percentages computed as value/10000*100 with one decimal.
        /// </summary>
        public void UnSetAccompanyCardKongfuEffect(ClientKongfuInfo kongfuInfo)
        {
            var enhanceProperties = kongfuInfo.GetEnhancePropertiesList();
            string[] showPropertyTypeName = new string[2];
            string[] showPropertyValueDelta = new string[2];
            
            if (enhanceProperties != null)
            {
                int length = enhanceProperties.Count < showPropertyTypeName.Length ? enhanceProperties.Count : showPropertyTypeName.Length;
                for (int i = 0; i < length; ++i)
                {
                    showPropertyTypeName[i] = enhanceProperties[i].Key.PropertiesName;
                    showPropertyValueDelta[i] = enhanceProperties[i].Key.PropertiesType == 0 ? 
                        string.Format("-{0}",enhanceProperties[i].Value.ToString()) : string.Format("-{0:F1}%",enhanceProperties[i].Value/10000f*100f);
                }
                _accompanyUICtrl.UnSetPropertyEffectLabelValue(showPropertyTypeName[0], showPropertyValueDelta[0], showPropertyTypeName[1], showPropertyValueDelta[1]);
            }
        }
        /// <summary>
        /// Gain version for the accompany panel, prefixed with plus signs.
        /// </summary>
        public void SetAccompanyCardKongfuEffect(ClientKongfuInfo kongfuInfo)
        {
            var enhanceProperties = kongfuInfo.GetEnhancePropertiesList();
            string[] showPropertyTypeName = new string[2];
            string[] showPropertyValueDelta = new string[2];
            
            if (enhanceProperties != null)
            {
                int length = enhanceProperties.Count < showPropertyTypeName.Length ? enhanceProperties.Count : showPropertyTypeName.Length;
                for (int i = 0; i < length; ++i)
                {
                    showPropertyTypeName[i] = enhanceProperties[i].Key.PropertiesName;
                    showPropertyValueDelta[i] = enhanceProperties[i].Key.PropertiesType == 0 ? 
                        string.Format("+{0}",enhanceProperties[i].Value.ToString()) : string.Format("+{0:F1}%",enhanceProperties[i].Value/10000f*100f);
                }
                _accompanyUICtrl.SetPropertyEffectLabelValue(showPropertyTypeName[0], showPropertyValueDelta[0], showPropertyTypeName[1], showPropertyValueDelta[1]);
            }
        }

        /// <summary>
        /// For each team slot, asks the player context whether the auto-equip new tag applies, and
        /// shows or hides that slot's badge.
        /// </summary>
        private void UpdateCardIconNewEventTags()
        {
            PlayerContext playerContext = GameClient.instance.playerContext;

            for (int i = 0; i < ConstDefine.BattleTeamSize; i++)
            {
                bool needShow = GameClient.instance.playerContext.HasNewTag_BattleTeamCardAutoEquip(i);
                _battleTeamUICtrl.SetCardNewEventTagVisible(i, needShow);
            }
        }

        /// <summary>
        /// Draws every team slot. A slot the player has not unlocked is drawn locked with no card.
        /// An unlocked slot without a card gets a null sprite and levels of 0.
        /// </summary>
        private void SetSelfBattleTeamCardIcon()
        {
            var playerContext = GameClient.instance.playerContext;
            for (int i = 0; i < ConstDefine.BattleTeamSize; i++)
            {
                // Locking depends only on the slot index, so a locked slot is never queried for a
                // card.
                bool locked = !playerContext.IsBattleTeamSlotUnlocked(i);

                SpriteInfo spriteInfo = null;
                ClientCardInfo card = null;
                int overflyLv = 0;
                int evoLevel = 0;

                if (!locked)
                {
                    card = playerContext.GetCardInfoByBattleTeamIndex(i);
                    if (card != null)
                    {
                        // The indexer lookup relies on CollectAllCardSelfInfoSprite having added
                        // this icon.
                        spriteInfo = _spriteDict[card.confCardPictureInfo.IconRes];
                        overflyLv = card.OverFlyLevel;
                        evoLevel = card.EvolutionLevel;
                    }
                }

                _battleTeamUICtrl.SetCardIcon(i, locked, spriteInfo, overflyLv, evoLevel);
            }
        }

        /// <summary>
        /// Other-team slots are never drawn locked, because the second argument of SetCardIcon is
        /// always false here.
        /// </summary>
        private void SetAnotherBattleTeamCardIcon()
        {
            // Every position is drawn. Slots with no card are drawn as empty.
            for (int i = 0; i < Math.Max(ModeCtx.AnotherTeamCardList.Count, ConstDefine.BattleTeamSize); i++)
            {
                SpriteInfo spriteInfo = null;
                ClientCardInfo card = null;
                int overflyLv = 0;
                int evoLevel = 0;

                // For example, with 3 built cards and a larger team size, the loop still runs up
                // to the team size, and the later indexes get null and are drawn empty.
                card = (i < ModeCtx.AnotherTeamCardList.Count) ? ModeCtx.AnotherTeamCardList[i] : null;
                if (card != null)
                {
                    spriteInfo = _spriteDict[card.confCardPictureInfo.IconRes];
                    overflyLv = card.OverFlyLevel;
                    evoLevel = card.EvolutionLevel;
                }

                _battleTeamUICtrl.SetCardIcon(i, false, spriteInfo, overflyLv, evoLevel);
            }
        }

        /// <summary>
        /// Restarts this task in NormalSelfBattleTeam with the current selection and no effect. The
        /// selection is read when the callback runs, as an argument evaluated before the new setup
        /// switches mode.
        /// </summary>
        private void ReturnToSelfTeamNormalView()
        {
            UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (task) =>
            {
                task.SetupForStartByNormalSelfTeam(ModeCtx.CurrSelectedSelfCardInstanceId, null, false, null, false);
            });
        }

        /// <summary>
        /// Same as above, but the extra true asks the redraw to push the accompany panel, so
        /// returning from an accompany child task reopens it.
        /// </summary>
        private void ReturnToSelfTeamNormalViewWithAccompanyUI()
        {
            UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (task) =>
            {
                task.SetupForStartByNormalSelfTeam(ModeCtx.CurrSelectedSelfCardInstanceId, null, false, null, false, true);
            });
        }

        /// <summary>
        /// DaoChang counterpart of ReturnToSelfTeamNormalView, keeping the selection.
        /// </summary>
        private void ReturnToDaoChangChangeTeamSelfTeamView()
        {
            UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (task) =>
            {
                task.SetupForStartByDaoChangChangeTeamSelfTeam(ModeCtx.CurrSelectedSelfCardInstanceId, null, false, null, false);
            });
        }

        /// <summary>
        /// DaoChang counterpart that also reopens the accompany panel.
        /// </summary>
        private void ReturnToDaoChangChangeTeamSelfTeamViewWithAccompanyUI()
        {
            UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (task) =>
            {
                task.SetupForStartByDaoChangChangeTeamSelfTeam(ModeCtx.CurrSelectedSelfCardInstanceId, null, false, null, false, true);
            });
        }

        /// <summary>
        /// Restarts the other-team view from the stored slot list, return action, selection and
        /// accompany flag, which rebuilds AnotherTeamCardList from AnotherTeamInfo.
        /// </summary>
        private void ReturnToAnotherTeamNormalView()
        {
            UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (task) =>
            {
                task.SetupForStartByAnotherTeam(ModeCtx.AnotherTeamInfo, ModeCtx.ReturnAction, ModeCtx.CurrSelectedAnotherCardIndex, ViewUpdateCtx.NeedShowAccompanyUI);
            });
        }


        //接受userguide的信号, 每次打开界面都会判断跳转
        private event Action eventOnUserGuideEnd;
        /// <summary>
        /// Most click handlers call this first. It runs and clears any queued end action, which
        /// pauses UserGuideUITask. It then looks up a guide for this screen that starts on a UI
        /// click. If there is one, it launches it with callbacks that block and unblock input, and
        /// queues a new pause action for the next call.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                // Cleared right after it is invoked, so each queued action runs once.
                eventOnUserGuideEnd = null;
            }

            // The guide location is derived from this task's type name, the same lookup
            // UpdateDynamicDataToViewImpl uses for guides that start on loading.
            var conf = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(BattleTeamUITask).Name));
            if (conf != null && conf.IsActivateByUIClicked)
            {       
                UserGuideUITask.LaunchUserGuide(conf, null, () => 
                {
                    BlockUIInput();
                }, () => 
                {
                    UnblockUIInput();
                });
                eventOnUserGuideEnd += () => 
                {
                    UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
                };
            }
        }

        /// <summary>
        /// Redraws the main panel in four steps. Self modes draw the slots, the new tags and at
        /// most one stat effect, equip before kongfu. The other-team mode draws only its slots.
        /// Then come the scroll reset, the mode-specific buttons and the selection.
        /// </summary>
        private void UpdateBattleTeamUIDynamicDataToViewImpl()
        {
            //1. base data
            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        SetSelfBattleTeamCardIcon();

                        //更新卡牌的NewTag显示
                        UpdateCardIconNewEventTags();

                        // The else-if below means that when both an equip change and a kongfu
                        // change are set, only the equip effect is shown.
                        if (ViewUpdateCtx.ChangedEquipInfoForBattleTeamCard != null)
                        {
                            if (ViewUpdateCtx.IsSetEquipForBattleTeamCard)
                            {
                                SetBattleTeamCardEquipEffect(ViewUpdateCtx.ChangedEquipInfoForBattleTeamCard);
                            }
                            else
                            {
                                UnSetBattleTeamCardEquipEffect(ViewUpdateCtx.ChangedEquipInfoForBattleTeamCard);
                            }
                        }
                        else if (ViewUpdateCtx.ChangedKongfuInfoForBattleTeamCard != null)
                        {
                            if (ViewUpdateCtx.IsSetKongfuForBattleTeamCard)
                            {
                                SetBattleTeamCardKongfuEffect(ViewUpdateCtx.ChangedKongfuInfoForBattleTeamCard);
                            }
                            else
                            {
                                UnSetBattleTeamCardKongfuEffect(ViewUpdateCtx.ChangedKongfuInfoForBattleTeamCard);
                            }
                        }

                        break;
                    }
                case "NormalAnotherBattleTeam":
                    {
                        SetAnotherBattleTeamCardIcon();
                        break;
                    }
            }

            //2. scroll view 
            if (ViewUpdateCtx.NeedResetCardListScrollViewPos)
            {
                // The reset happens before the selection is drawn, so the scroll position does not
                // depend on which slot is selected.
                _battleTeamUICtrl.SetScrollViewPos(0);
            }

            //3. button states
            _battleTeamUICtrl.SetButtonByModeAndSrcTaskName(Mode);

            //4. select card
            var clientCardInfo = GetCurrSelectedCardInfo();
            // A self card outside the team has BattleTeamSlotIndex -1 and is treated as no
            // selection, so slot 0 is drawn instead. False skips the select effect on a plain
            // redraw.
            if (clientCardInfo != null && clientCardInfo.BattleTeamSlotIndex != -1)
            {
                UpdateSelectedCardInfo(clientCardInfo.BattleTeamSlotIndex, false);
            }
            else
            {
                UpdateSelectedCardInfo(0, false);
            }
        }

        /// <summary>
        /// Redraws the accompany panel in order: the read/write or read-only state from the mode,
        /// then the card data, then any pending stat delta.
        /// </summary>
        private void UpdateAccompanyUIDynamicDataToViewImpl()
        {
            UpdateAccompanyUIStateByMode(Mode);

            UpdateAccompanyCardDataToUI();

            UpdateAccompanyExtraEffectToUI();
        }

        /// <summary>
        /// Own-team modes make the panel editable and the other-team mode makes it read-only. Any
        /// other mode leaves its state unchanged.
        /// </summary>
        private void UpdateAccompanyUIStateByMode(string mode)
        {
            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        _accompanyUICtrl.SetUIStateForReadOrWrite();
                        break;
                    }
                case "NormalAnotherBattleTeam":
                    {
                        _accompanyUICtrl.SetUIStateForReadOnly();
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Fills the accompany panel from the selected card's AccompanyCard, so it expects a
        /// selected card that has one. Sprites come from _spriteDict through TryGetValue, with null
        /// when a key is missing. Each equip and kongfu slot is drawn as filled, unlocked empty or
        /// locked.
        /// </summary>
        private void UpdateAccompanyCardDataToUI()
        {
            var associantCard = GetCurrSelectedCardInfo().AccompanyCard;

            _accompanyUICtrl.SetAttackAddValue(associantCard.GetAttackAddAsAccompanyCard());
            _accompanyUICtrl.SetHpAddValue(associantCard.GetHpAddAsAccompanyCard());
            _accompanyUICtrl.SetCharacterName(associantCard.ConfCardInfo.CharacterName);
            _accompanyUICtrl.SetCharacterLevel(associantCard.Level);
            _accompanyUICtrl.SetEvolutionLevel(associantCard.EvolutionLevel);
            _accompanyUICtrl.SetOverflyLevel(associantCard.OverFlyLevel);
            // The new-tag state is looked up by the BattleTeamSlotIndex of the accompany card's
            // MasterCard.
            _accompanyUICtrl.SetAutoEquipNewEventTagState(GameClient.instance.playerContext.HasNewTag_BattleTeamAccompanyAutoEquip(associantCard.MasterCard.BattleTeamSlotIndex));

            var passiveSkillInfo = LogicDataHelper.ConfigDataLoader.GetPassiveSkillInfo((int)associantCard.ConfCardInfo.AccompanySkillId);
            var resKongfuIcon = passiveSkillInfo.SkillUnlockIcon;
            SpriteInfo spriteSkillInfo = null;
            // The skill icon key was added by CollectAllCardAccompanyInfoSprite. If it is absent,
            // no icon is shown, but the description and name below are still set.
            if (_spriteDict.TryGetValue(resKongfuIcon, out spriteSkillInfo))
            {
                _accompanyUICtrl.SetSkillIcon(spriteSkillInfo);
            }
            else
            {
                _accompanyUICtrl.SetSkillIcon(null);
            }
            _accompanyUICtrl.SetSkillDesc(passiveSkillInfo.SkillDesc);
            _accompanyUICtrl.SetSkillName(passiveSkillInfo.SkillName);

            SpriteInfo spriteCardInfo = null;
            if (_spriteDict.TryGetValue(associantCard.confCardPictureInfo.LongPicRes, out spriteCardInfo))
            {
                _accompanyUICtrl.SetCardPicture(spriteCardInfo);
            }
            else
            {
                _accompanyUICtrl.SetCardPicture(null);
            }

            //卡牌装备:
            for (int i = 0; i < ConstDefine.CardEquipMax; i++)
            {
                // Lists shorter than CardEquipMax are padded with empty slots. Slot i maps to
                // EquipSubType i + 1, so i = 0 maps to value 1.
                ClientEquipInfo equip = (i < associantCard.equipList.Count) ? associantCard.equipList[i] : null;
                if (equip == null)
                {
                    switch (Mode)
                    {
                        case "NormalAnotherBattleTeam":
                            {
                                // Another team's empty slots are never drawn locked. The level
                                // check below uses the viewing player's bjLevel, which says
                                // nothing about the other team.
                                _accompanyUICtrl.SetUnlockedEmptyEquipSlotInfo((EquipSubType)(i + 1));
                                break;
                            }
                        default:
                            {
                                var playerContext = GameClient.instance.playerContext;
                                // Each slot index has its own unlock level, and a player whose
                                // bjLevel is below it sees a locked slot.
                                int needPlayerLevel = (int)LogicDataHelper.ConfigDataLoader.GetAccompanyEquipKongfuUnlock(i).EquipUnlockPlayerLevel;
                                if (playerContext.bjLevel < needPlayerLevel)
                                {
                                    _accompanyUICtrl.SetLockedEquipSlotInfo((EquipSubType)(i + 1));
                                }
                                else
                                {
                                    _accompanyUICtrl.SetUnlockedEmptyEquipSlotInfo((EquipSubType)(i + 1));
                                }
                                break;
                            }
                    }
                }
                else 
                {
                    //存在的装备:
                    bool arrowShow = associantCard.ConfCardInfo.EquipLink.Exists(elem => { return elem.EquipId == equip.EquipId; });
                    SpriteInfo spriteEquip;
                    // The arrow shows when the card's EquipLink config names this equip id. Filled
                    // slots use the equip's own SubType rather than i + 1.
                    if (_spriteDict.TryGetValue(equip.ConfEquipInfo.IconRes, out spriteEquip))
                    {
                        _accompanyUICtrl.SetUnlockedExistEquipSlotInfo(equip.ConfEquipInfo.SubType, equip, spriteEquip, arrowShow);
                    }
                    else
                    {
                        _accompanyUICtrl.SetUnlockedExistEquipSlotInfo(equip.ConfEquipInfo.SubType, equip, null, arrowShow);
                    }
                }
            }

            //卡牌功夫:
            for (int i = 0; i < ConstDefine.CardKongfuMax; i++)
            {
                // Kongfu slots follow the same padding and lock rules, but they are addressed by
                // the slot index i rather than by a subtype.
                ClientKongfuInfo kongfu = (i < associantCard.kongfuList.Count) ? associantCard.kongfuList[i] : null;
                if (kongfu == null)
                {
                    switch (Mode)
                    {
                        case "NormalAnotherBattleTeam":
                            {
                                _accompanyUICtrl.SetUnlockedEmptyGongfuSlotInfo(i);
                                break;
                            }
                        default:
                            {
                                var playerContext = GameClient.instance.playerContext;
                                int needPlayerLevel = (int)LogicDataHelper.ConfigDataLoader.GetAccompanyEquipKongfuUnlock(i).KongfuUnlockPlayerLevel;
                                if (playerContext.bjLevel < needPlayerLevel)
                                {
                                    _accompanyUICtrl.SetLockedGongfuSlotInfo(i);
                                }
                                else
                                {
                                    _accompanyUICtrl.SetUnlockedEmptyGongfuSlotInfo(i);
                                }
                                break;
                            }
                    }
                }
                else 
                {
                    //存在的功夫:
                    bool arrowShow = associantCard.ConfCardInfo.KongfuLink.Exists(elem => { return elem.KongfuId == kongfu.KongfuId; });
                    SpriteInfo spriteKongfu;
                    if (_spriteDict.TryGetValue(kongfu.ConfKongfuInfo.IconRes, out spriteKongfu))
                    {
                        _accompanyUICtrl.SetUnlockedExistGongfuSlotInfo(i, kongfu, spriteKongfu, arrowShow);
                    }
                    else
                    {
                        _accompanyUICtrl.SetUnlockedExistGongfuSlotInfo(i, kongfu, null, arrowShow);
                    }
                }
            }
        }

        /// <summary>
        /// Applies at most one pending accompany delta, equip before kongfu, through the
        /// accompany-panel formatters.
        /// </summary>
        private void UpdateAccompanyExtraEffectToUI()
        {
            if (ViewUpdateCtx.ChangedEquipInfoForAccompanyCard != null)
            {
                if (ViewUpdateCtx.IsSetEquipForAccompanyCard)
                {
                    SetAccompanyCardEquipEffect(ViewUpdateCtx.ChangedEquipInfoForAccompanyCard);
                }
                else
                {
                    UnSetAccompanyCardEquipEffect(ViewUpdateCtx.ChangedEquipInfoForAccompanyCard);
                }
            }
            else if (ViewUpdateCtx.ChangedKongfuInfoForAccompanyCard != null)
            {
                if (ViewUpdateCtx.IsSetKongfuForAccompanyCard)
                {
                    SetAccompanyCardKongfuEffect(ViewUpdateCtx.ChangedKongfuInfoForAccompanyCard);
                }
                else
                {
                    UnSetAccompanyCardKongfuEffect(ViewUpdateCtx.ChangedKongfuInfoForAccompanyCard);
                }
            }
        }

        /// <summary>
        /// Finds the selected card for the current mode. Self modes look the instance id up in the
        /// player context. The other-team mode searches AnotherTeamCardList by BattleTeamSlotIndex.
        /// Returns null when there is no selection, no match or an unknown mode.
        /// </summary>
        private ClientCardInfo GetCurrSelectedCardInfo()
        {
            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        if (ModeCtx.CurrSelectedSelfCardInstanceId != null)
                        {
                            return GameClient.instance.playerContext.GetClientCardInfoById(ModeCtx.CurrSelectedSelfCardInstanceId.Value);
                        }
                        else
                        {
                            return null;
                        }
                    }
                case "NormalAnotherBattleTeam":
                    {
                        if (ModeCtx.CurrSelectedAnotherCardIndex != null)
                        {
                            //注意: 当前选中的卡牌ID, 按照约定, 是原列表的下标!
                            return ModeCtx.AnotherTeamCardList.Find(elem =>
                            {
                                // Null entries for empty slots are skipped, so an index that
                                // points to an empty slot finds nothing.
                                return elem != null && elem.BattleTeamSlotIndex == ModeCtx.CurrSelectedAnotherCardIndex.Value;
                            });
                        }
                        else
                        {
                            return null;
                        }
                    }
            }
            return null;
        }

        /// <summary>
        /// Makes the given slot the selection and redraws the detail area: the big picture and
        /// stats, the link states, the equip and kongfu slots, and the accompany icon. In self
        /// modes, index is a team slot and that card's instance id is stored. A null card leaves
        /// the view unchanged.
        /// </summary>
        private void UpdateSelectedCardInfo(int index, bool needSelectEffect = true)
        {
            ClientCardInfo card = null;
            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        card = GameClient.instance.playerContext.GetCardInfoByBattleTeamIndex(index);
                        // The selection is stored before the null check below, so it is written
                        // whenever a card is found at this slot.
                        ModeCtx.CurrSelectedSelfCardInstanceId = card.CardInstanceId;
                        break;
                    }
                case "NormalAnotherBattleTeam":
                    {
                        // Here index is a list position, while the stored value is the card's slot
                        // index, which matches how GetCurrSelectedCardInfo searches.
                        card = ModeCtx.AnotherTeamCardList[index];
                        if (card != null) ModeCtx.CurrSelectedAnotherCardIndex = card.BattleTeamSlotIndex;
                        break;
                    }
            }

            if (card == null) return;

            //1. 选中的选中状态控制
            _battleTeamUICtrl.ClearAnySelectedState();
            // Clearing first ensures that only one slot is highlighted. needSelectEffect is false
            // on redraws and true on user clicks.
            _battleTeamUICtrl.SetCardSelectedState(index, true, needSelectEffect);

            //2. 选中的卡牌控制
            _battleTeamUICtrl.SetCardBigPicture(_spriteDict[card.confCardPictureInfo.NormalPicRes]);
            _battleTeamUICtrl.SetAttack(card.Attack);
            _battleTeamUICtrl.SetHp(card.HPMax);
            _battleTeamUICtrl.SetLevel(card.Level);
            _battleTeamUICtrl.SetEvolution(card.EvolutionLevel);
            _battleTeamUICtrl.SetAttackPower(card.Power);
            _battleTeamUICtrl.CardPictureNameLabel.text = card.CardName;
            _battleTeamUICtrl.SetCurrCardOverflyLevel(card.OverFlyLevel);

            //计算每种链接的名称和激活状态
            var linkInfos = new List<KeyValuePair<string, bool>>();
            //卡牌链接
            for (int i = 0; i < card.ConfCardInfo.EquipLink.Count; i++)
            {
                // Links are listed equip links first, then kongfu links, then card links, each as
                // a name and an enabled flag.
                string name = card.ConfCardInfo.EquipLink[i].LinkName;
                // An equip link counts as enabled when the entry at the same index in
                // m_EquiplinkList is null, so the config list and this list are walked in parallel
                // by index.
                bool enable = (card.m_EquiplinkList[i] == null) ? true : false;
                linkInfos.Add(new KeyValuePair<string, bool>(name, enable));
            }
            //功夫链接
            for (int i = 0; i < card.ConfCardInfo.KongfuLink.Count; i++)
            {
                string name = card.ConfCardInfo.KongfuLink[i].LinkName;
                // Kongfu links use the same parallel-index rule with m_KongfulinkList.
                bool enable = (card.m_KongfulinkList[i] == null) ? true : false;
                linkInfos.Add(new KeyValuePair<string, bool>(name, enable));
            }
            //技能链接
            for (int i = 0; i < card.ConfCardInfo.CardLink.Count; i++)
            {
                // Card links are stored as config ids. Each is resolved, then marked disabled if
                // any entry in m_CardCardlinkList compares equal to it with ==.
                var cardTransformInfo = LogicDataHelper.ConfigDataLoader.GetCardLinkInfo(card.ConfCardInfo.CardLink[i]);
                bool isEnabled = true;
                foreach (var item in card.m_CardCardlinkList)
                {
                    if (item == cardTransformInfo)
                    {
                        isEnabled = false;
                        break;
                    }
                }
                linkInfos.Add(new KeyValuePair<string, bool>(cardTransformInfo.Name, isEnabled));
            }
            _battleTeamUICtrl.SetLinkInfo(linkInfos);

            //3. 装备控制
            for (int i = 0; i < ConstDefine.CardEquipMax; i++)
            {
                // A slot is drawn filled only when an equip exists there with a nonzero EquipId.
                // Otherwise control falls through to the empty-slot code after this block.
                if ((i < card.equipList.Count))
                {
                    var equip = card.equipList[i];
                    if (equip != null && equip.EquipId != 0)   //编组上存在装备
                    {
                        // Unlike the big picture, equip icons fall back to null when no sprite was
                        // collected.
                        SpriteInfo spriteEquip = _spriteDict.ContainsKey(equip.ConfEquipInfo.IconRes) ? _spriteDict[equip.ConfEquipInfo.IconRes] : null;
                        bool arrowShow = card.ConfCardInfo.EquipLink.Exists(elem => { return elem.EquipId == equip.EquipId; });
                        if (equip != null && equip.EquipId != 0)
                        {
                            _battleTeamUICtrl.SetEquip((EquipSubType)(i + 1), equip, spriteEquip, arrowShow, false);
                        }
                        continue;//存在装备，编组界面的上悬标志不管有没有都不显示
                    }
                }

                //编组上不存在装备时执行
                bool isArrowShow = false;
                // For an empty slot, the arrow shows when the player owns any unequipped equip
                // whose SubType value equals i + 1. clientEquipDict is scanned once per empty
                // slot.
                PlayerContext playerContext = GameClient.instance.playerContext;
                foreach (var item in playerContext.clientEquipDict.Values)
                {
                    if ((int)item.ConfEquipInfo.SubType == i + 1 && (!item.IsEquiped()))
                    {
                        isArrowShow = true;
                        break;
                    }
                }
                // Empty slots get no item, no sprite and no link arrow, only the availability
                // arrow computed above.
                _battleTeamUICtrl.SetEquip((EquipSubType)(i + 1), null, null, false, isArrowShow);
            }

            //4. 功夫控制
            for (int i = 0; i < ConstDefine.CardKongfuMax; i++)
            {
                // Kongfu slots use the same rules, with clientKongfuDict for the availability
                // arrow.
                if (i < card.kongfuList.Count)
                {
                    var kongfu = card.kongfuList[i];
                    if (kongfu != null && kongfu.KongfuId != 0)
                    {
                        SpriteInfo spriteKongfu = _spriteDict.ContainsKey(kongfu.ConfKongfuInfo.IconRes) ? _spriteDict[kongfu.ConfKongfuInfo.IconRes] : null;
                        bool arrowShow = card.ConfCardInfo.KongfuLink.Exists(elem => { return elem.KongfuId == kongfu.KongfuId; });
                        _battleTeamUICtrl.SetGongfu(i, kongfu, spriteKongfu, arrowShow, false);
                        continue;
                    }
                }

                bool isArrowShow = false;
                var playerContext = GameClient.instance.playerContext;
                foreach (var item in playerContext.clientKongfuDict.Values)
                {
                    if ((int)item.ConfKongfuInfo.SubType == i + 1 && (!item.IsEquiped()))
                    {
                        isArrowShow = true;
                        break;
                    }
                }
                _battleTeamUICtrl.SetGongfu(i, null, null, false, isArrowShow);
            }

            //伙伴
            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        // Own team: the accompany slot opens once bjLevel reaches the
                        // UnlockAccompanyLevel configured for this team slot. Below that level it
                        // is drawn locked.
                        var levelRequirement = LogicDataHelper.ConfigDataLoader.GetBattleTeamSlotUnlock(index).UnlockAccompanyLevel;
                        if (GameClient.instance.playerContext.bjLevel >= levelRequirement)
                        {
                            if (card.AccompanyCard == null)
                            {
                                _battleTeamUICtrl.Accompany.SetUnlockedEmptyAccompany();
                            }
                            else
                            {
                                SpriteInfo accompanyIconSpriteInfo;
                                if (_spriteDict.TryGetValue(card.AccompanyCard.confCardPictureInfo.IconRes, out accompanyIconSpriteInfo))
                                {
                                    _battleTeamUICtrl.Accompany.SetUnlockedFullAccompany(accompanyIconSpriteInfo);
                                }
                                else
                                {
                                    _battleTeamUICtrl.Accompany.SetUnlockedFullAccompany(null);
                                }

                                // Levels are set only in self modes. The other-team branch below
                                // shows the icon alone.
                                _battleTeamUICtrl.Accompany.SetOverflyLevel(card.AccompanyCard.OverFlyLevel);
                                _battleTeamUICtrl.Accompany.SetEvolutionLevel(card.AccompanyCard.EvolutionLevel);
                            }
                        }
                        else
                        {
                            _battleTeamUICtrl.Accompany.SetLockedAccompany();
                        }
                        break;
                    }
                case "NormalAnotherBattleTeam":
                    {
                        // Another team's accompany slot is never drawn locked, whatever its level.
                        if (card.AccompanyCard == null)
                        {
                            _battleTeamUICtrl.Accompany.SetUnlockedEmptyAccompany();
                        }
                        else
                        {
                            SpriteInfo accompanyIconSpriteInfo;
                            if (_spriteDict.TryGetValue(card.AccompanyCard.confCardPictureInfo.IconRes, out accompanyIconSpriteInfo))
                            {
                                _battleTeamUICtrl.Accompany.SetUnlockedFullAccompany(accompanyIconSpriteInfo);
                            }
                            else
                            {
                                _battleTeamUICtrl.Accompany.SetUnlockedFullAccompany(null);
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Reads the ids and indexes from the formation controller. That controller is created on
        /// the first formation button click, and _formationUICtrl is null before then.
        /// </summary>
        public void GetBattleTeamCardIdList(out List<ulong> idList, out List<uint> indexList)
        {
            _formationUICtrl.GetBattleTeamCardIdList(out idList, out indexList);
        }

        /// <summary>
        /// Also read through the formation controller, with the same first-click precondition.
        /// </summary>
        public List<Vector2D> GetBattleGridList()
        {
            return _formationUICtrl.GetBattleGridList();
        }

        /// <summary>
        /// Finds or creates the three layers and subscribes to each one's load events.
        /// CheckLoadResComplete later requires all three to be loaded.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;

            _uiLayer = sceneManager.FindOrCreateLayer(
                "BattleTeamUI",
                ScreenLayerType.UI,
                new string[]{
                    ResourcePathHelper.GetResPath("BattleTeamUI")
                }
            );
            // All three layers report to the same handler, which tells them apart by layer name.
            _uiLayer.events += OnLayerLoadFinished;

            _formationUILayer = sceneManager.FindOrCreateLayer(
                "BattleTeamFormationUI",
                ScreenLayerType.UI,
                new string[]{
                    ResourcePathHelper.GetResPath("BattleTeamFormationUI")
                }
            );
            _formationUILayer.events += OnLayerLoadFinished;

            _accompanyUILayer = sceneManager.FindOrCreateLayer(
                "AccompanyMessageUI",
                ScreenLayerType.UI,
                new string[]{
                    ResourcePathHelper.GetResPath("AccompanyMessageUI")
                }
            );
            _accompanyUILayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("BattleTeamUITask::OnLayerLoadFinished");
            // Stops listening to the formation or accompany layer once it reports LoadOk while the
            // task is not stopped. The event is then still passed on to the base.
            if (layerName == _formationUILayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                _formationUILayer.events -= OnLayerLoadFinished;
            }
            if (layerName == _accompanyUILayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                _accompanyUILayer.events -= OnLayerLoadFinished;
            }
            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        /// <summary>
        /// Loading counts as complete only when the base check passes and both extra layers are
        /// loaded.
        /// </summary>
        protected override bool CheckLoadResComplete()
        {
            return base.CheckLoadResComplete() && _formationUILayer.isLoaded && _accompanyUILayer.isLoaded;
        }

        /// <summary>
        /// Returns true unconditionally to the base task.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
            
        }

        /// <summary>
        /// Sprites for both panels are gathered into one dictionary. The self pass runs first, and
        /// the accompany pass adds only keys that are not yet present.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            Debug.Log("BattleTeamUITask::CollectAllSpriteForLoadDynamicRes");
            CollectAllCardSelfInfoSprite(spriteDict);
            CollectAllCardAccompanyInfoSprite(spriteDict);
        }

        /// <summary>
        /// Main redraw entry. Scroll views are re-enabled first, because the guide launched below
        /// may disable them through its callback. The accompany panel is pushed and drawn when
        /// requested, or redrawn if it is already on top. A guide that starts on UI loading may
        /// then scroll the card list, launch, and queue a pause of UserGuideUITask for the next
        /// OnUserGuideEnd.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _battleTeamUICtrl.EnableAllScrollView();

            UpdateBattleTeamUIDynamicDataToViewImpl();

            // When the flag is false and the panel is not on top, the accompany panel is left as
            // it is.
            if (ViewUpdateCtx.NeedShowAccompanyUI)
            {
                SceneManager.instance.PushStack(_accompanyUILayer);

                UpdateAccompanyUIDynamicDataToViewImpl();

            }
            else if (SceneManager.instance.GetStackTop() == _accompanyUILayer)
            {
                // Keeps an open panel in step with the data even when no push was requested.
                UpdateAccompanyUIDynamicDataToViewImpl();
            }

            var conf = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(BattleTeamUITask).Name));
            if (conf != null && conf.IsActivateByUILoading)
            {       
                if (conf.Param == "AutoScrollView") 
                {
                    // 70f / 100f is 0.7, the scroll position used when the guide's Param is
                    // AutoScrollView.
                    _battleTeamUICtrl.SetScrollViewPos(70f / 100f);
                }
                UserGuideUITask.LaunchUserGuide(conf, () => 
                {
                    _battleTeamUICtrl.DisableAllScrollView();
                }, () => 
                {
                    BlockUIInput();
                }, () => 
                {
                    UnblockUIInput();
                });
                // Queued rather than run now, so the guide stays up until the next click handler
                // calls OnUserGuideEnd.
                eventOnUserGuideEnd += () => 
                {
                    UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
                };
            }

            base.UpdateDynamicDataToViewImpl(string.Empty);
        }

        /// <summary>
        /// Swaps the selected card. The gates are boc, the Running state and the ChangeCard level
        /// requirement. It then pauses and opens CardListUITask, and only the two self modes
        /// configure it.
        /// </summary>
        private void OnCardReplaceButtonClick()
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            // Below the required level, a tip is shown and the task is not paused.
            var conf = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_ChangeCard);
            if (GameClient.instance.playerContext.bjLevel < conf.NeedLevel)
            {
                TipsBoxTask.Show(conf.LowerLevelInfo);
                return;
            }

            Pause();
            UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (task) =>
            {
                switch (Mode) 
                {
                    case "NormalSelfBattleTeam":
                        // Expects a selection: the selected instance id and its slot index are
                        // passed to the card list, together with the restart callback for this
                        // mode.
                        task.SetupForStart("ChangeCard", ModeCtx.CurrSelectedSelfCardInstanceId.Value, GetCurrSelectedCardInfo().BattleTeamSlotIndex, 
                        true, ReturnToSelfTeamNormalView);
                        break;
                    case "DaoChangChangeTeamSelfBattleTeam":
                        task.SetupForStart("ChangeCard", ModeCtx.CurrSelectedSelfCardInstanceId.Value, GetCurrSelectedCardInfo().BattleTeamSlotIndex,
                        true, ReturnToDaoChangChangeTeamSelfTeamView, "DaoChangUITask");
                        break;
                }
            });
        }

        /// <summary>
        /// Asks the server to auto-equip the selected card's slot while input is blocked. On
        /// success the data and view are refreshed. On failure one of three messages is shown:
        /// relogin, no free equip, or a generic net failure.
        /// </summary>
        private void OnBattleTeamUIEquipNowButtonClick()
        {
            Debug.Log("BattleTeamUITask::OnEquipNowButtonClick");
            if (boc || state != TaskState.Running) return;

            OnUserGuideEnd();

            BlockUIInput();

            AutoEquipReqNetTask task = new AutoEquipReqNetTask();
            // Input is unblocked first in every outcome, so a failure message never leaves the
            // screen blocked.
            task.onStop += (obj) =>
            {
                UnblockUIInput();

                AutoEquipReqNetTask autoEquipReqTask = obj as AutoEquipReqNetTask;
                if (autoEquipReqTask.isSuccess)
                {
                    UpdateDynamicDataAndView();
                }
                else
                {

                    if (autoEquipReqTask.isRelogin == true)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                    }
                    else if (autoEquipReqTask.Result == (int)ResultType.ResultType_NoneOfFreeEquip)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NoneOfFreeEquip", "NoneOfFreeEquip").Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value);
                    }
                }
            };
            // The slot index is set after the handler is attached and before Start.
            task.slotIndex = (uint)GetCurrSelectedCardInfo().BattleTeamSlotIndex;
            task.Start();
        }

        /// <summary>
        /// Opens the card detail task after the cultivation level gate. NormalSelfBattleTeam passes
        /// "Enhance" with both buttons. The DaoChang mode passes "DetailInfo" with only the change
        /// button. Another team gets no buttons. Each passes the matching ReturnTo callback.
        /// </summary>
        private void OnBattleTeamUIEnhanceButtonClick()
        {
            Debug.Log("BattleTeamUITask :: OnCultivationButtonClick");

            OnUserGuideEnd();

            var conf = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_Cultivation);
            if (GameClient.instance.playerContext.bjLevel < conf.NeedLevel)
            {
                TipsBoxTask.Show(conf.LowerLevelInfo);
                return;
            }

            // Pausing happens after the gate, so a failed level check leaves this screen running.
            Pause();
            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        var card = GetCurrSelectedCardInfo();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (task) =>
                        {
                            task.SetupOnStart(card, "CultivationButton,ChangeCardButton", ReturnToSelfTeamNormalView, "Enhance", null, null, "ChangeBattleTeamCard");
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        var card = GetCurrSelectedCardInfo();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (task) =>
                        {
                            task.SetupOnStart(card, "ChangeCardButton", ReturnToDaoChangChangeTeamSelfTeamView, "DetailInfo", null, "DaoChangUITask", "ChangeBattleTeamCard");
                        });
                        break;
                    }
                case "NormalAnotherBattleTeam":
                    {
                        var card = GetCurrSelectedCardInfo();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (task) =>
                        {
                            task.SetupOnStart(card, string.Empty, ReturnToAnotherTeamNormalView, "DetailInfo", null, null, "ChangeBattleTeamCard");
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Clicking an empty slot opens the card list to fill it. Slot 3, slot 4, and slots 5 and
        /// above each have their own level requirement. Below it a tip is shown and nothing opens.
        /// The list is started with instance id 0 and the clicked index.
        /// </summary>
        private void OnBattleTeamUICardEmptyIconClick(int index)
        {
            Debug.Log("BattleTeamUITask::OnCardIconClick");
            if (boc || state != TaskState.Running) return;

            OnUserGuideEnd();

            if (index == 3)
            {
                var conf = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_OnBattleAddButton4);
                if (GameClient.instance.playerContext.bjLevel < conf.NeedLevel)
                {
                    TipsBoxTask.Show(conf.LowerLevelInfo);
                    return;
                }
            }
            else if (index == 4)
            {
                var conf = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_OnBattleAddButton5);
                if (GameClient.instance.playerContext.bjLevel < conf.NeedLevel)
                {
                    TipsBoxTask.Show(conf.LowerLevelInfo);
                    return;
                }
            }
            else if (index >= 5)
            {
                var conf = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_OnBattleEmptyButton5);
                if (GameClient.instance.playerContext.bjLevel < conf.NeedLevel)
                {
                    TipsBoxTask.Show(conf.LowerLevelInfo);
                    return;
                }
            }

            // There is no case for the other-team mode, so there an empty slot does nothing after
            // the gates.
            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (task) =>
                        {
                            task.SetupForStart("ChangeCard", 0, index, true, ReturnToSelfTeamNormalView);
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (task) =>
                        {
                            task.SetupForStart("ChangeCard", 0, index, true, ReturnToDaoChangChangeTeamSelfTeamView, "DaoChangUITask");
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Selecting a filled slot applies the same gates for slots 3 and 4 as the empty click. It
        /// then resets the animations and selects the slot with the select effect on.
        /// </summary>
        private void OnBattleTeamUICardIconClick(int index)
        {
            Debug.Log(string.Format("BattleTeamUITask::OnCardIconClick index={0}", index));
            if (boc || state != TaskState.Running) return;

            OnUserGuideEnd();

            if (index == 3)
            {
                var conf = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_OnBattleAddButton4);
                if (GameClient.instance.playerContext.bjLevel < conf.NeedLevel)
                {
                    TipsBoxTask.Show(conf.LowerLevelInfo);
                    return;
                }
            }
            if (index == 4)
            {
                var conf = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_OnBattleAddButton5);
                if (GameClient.instance.playerContext.bjLevel < conf.NeedLevel)
                {
                    TipsBoxTask.Show(conf.LowerLevelInfo);
                    return;
                }
            }

            // Animations are reset before the new selection is drawn.
            _battleTeamUICtrl.ResetAniStatus();
            UpdateSelectedCardInfo(index);
        }

        /// <summary>
        /// Opens the formation overlay on top of the current screen without pausing. The controller
        /// is fetched, and its close event subscribed, only on first use.
        /// </summary>
        private void OnBattleTeamUIFormationButtonClick()
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            if (_formationUICtrl == null)
            {
                _formationUICtrl = _formationUILayer.GetComponentsInChildren<BattleTeamFormationUIController>(true)[0];
                _formationUICtrl.EventOnCloseButtonClick += OnBattleTeamUIFormationUICloseButtonClick;
            }

            // The layer is pushed before InitBattleTeam fills it.
            SceneManager.instance.PushStack(_formationUILayer);

            var playerContext = GameClient.instance.playerContext;
            // The formation controller receives the team, the grid positions and the shared sprite
            // dictionary, so it can reuse the already loaded icons.
            _formationUICtrl.InitBattleTeam(playerContext.battleTeamCardList, playerContext.battleTeamGridList, _spriteDict, null);
        }

        /// <summary>
        /// Closing the overlay sends the new formation. The view is redrawn in both outcomes, so it
        /// reflects the player data after the request. On failure a relogin or generic message
        /// follows.
        /// </summary>
        private void OnBattleTeamUIFormationUICloseButtonClick()
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CancelButton");

            OnUserGuideEnd();

            SceneManager.instance.RemoveFromStack(_formationUILayer);

            BlockUIInput();

            BattleTeamChangeFormationNetTask task = new BattleTeamChangeFormationNetTask(this);
            task.onStop += (obj) =>
            {
                UnblockUIInput();

                BattleTeamChangeFormationNetTask changeFormationTask = obj as BattleTeamChangeFormationNetTask;
                if (changeFormationTask.isSuccess)
                {
                    UpdateDynamicDataToView(string.Empty);
                }
                else
                {
                    // The redraw on failure comes before the tip, so the screen is current when
                    // the message appears.
                    UpdateDynamicDataToView(string.Empty);
                    if (changeFormationTask.isRelogin == true)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                    }
                }
            };
            task.Start();
        }

        /// <summary>
        /// Opens the kongfu list for an empty kongfu slot of the selected card. ctrl.Index maps to
        /// KongfuSubType ctrl.Index + 1. Another team's empty slots do nothing.
        /// </summary>
        private void OnBattleTeamUIEmptyGongfuClick(BattleTeamUIGongfuController ctrl)
        {
            Debug.Log("OnEmptyGongfuClick");
            if (boc || state != TaskState.Running) return;

            OnUserGuideEnd();

            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, (task) =>
                        {
                            var card = GetCurrSelectedCardInfo();
                            task.SetupForStart("KongfuSetForBattleTeamCard", card, (KongfuSubType)(ctrl.Index + 1), null, false, true, ReturnToSelfTeamNormalView);
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, (task) =>
                        {
                            var card = GetCurrSelectedCardInfo();
                            task.SetupForStart("KongfuSetForBattleTeamCard", card, (KongfuSubType)(ctrl.Index + 1), null, false, true, ReturnToDaoChangChangeTeamSelfTeamView, "DaoChangUITask");
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Opens card details for the selected card, always with "DetailInfo". The button list and
        /// return path follow the mode, as in the enhance handler.
        /// </summary>
        private void OnBattleTeamCardPictureClick()
        {
            Debug.Log("BattleTeamUITask::OnCardPictureClick");
            if (boc || state != TaskState.Running) return;

            OnUserGuideEnd();

            Pause();
            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        var card = GetCurrSelectedCardInfo();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (task) =>
                        {
                            task.SetupOnStart(card, "CultivationButton,ChangeCardButton", ReturnToSelfTeamNormalView, "DetailInfo", null, null, "ChangeBattleTeamCard");
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        var card = GetCurrSelectedCardInfo();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (task) =>
                        {
                            task.SetupOnStart(card, "ChangeCardButton", ReturnToDaoChangChangeTeamSelfTeamView, "DetailInfo", null, "DaoChangUITask", "ChangeBattleTeamCard");
                        });
                        break;
                    }
                case "NormalAnotherBattleTeam":
                    {
                        var card = GetCurrSelectedCardInfo();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (task) =>
                        {
                            task.SetupOnStart(card, string.Empty, ReturnToAnotherTeamNormalView, "DetailInfo", null, null, "ChangeBattleTeamCard");
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Link details exist only for own-team modes. The other-team view returns before the guide
        /// is ended.
        /// </summary>
        private void OnBattleTeamUILinkPartClick()
        {
            Debug.Log("OnLinkPartClick");
            if (boc || state != TaskState.Running) return;

            if (Mode != "NormalSelfBattleTeam" && Mode != "DaoChangChangeTeamSelfBattleTeam")
            {
                return;
            }

            OnUserGuideEnd();

            Pause();

            var card = GetCurrSelectedCardInfo();
            UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (task) =>
            {
                // The return goes back to the view of the current mode.
                if (Mode == "DaoChangChangeTeamSelfBattleTeam")
                {
                    task.SetupOnStart(card, "ChangeCardButton", ReturnToDaoChangChangeTeamSelfTeamView, "LinkInfo", null, "DaoChangUITask", "ChangeBattleTeamCard");
                }
                else
                {
                    task.SetupOnStart(card, "CultivationButton,ChangeCardButton", ReturnToSelfTeamNormalView, "LinkInfo", null, null, "ChangeBattleTeamCard");
                }
            });
        }

        /// <summary>
        /// Opens equip/kongfu detail on top without pausing. Own-team modes pass a
        /// RemoveButtonAndUnSetKongfuEffect action, which reruns the matching setup with this
        /// kongfu and isSet false so the refresh shows its stats as a loss. They also pass a
        /// KongfuEnhanceButton action that restarts this task. Another team gets no buttons and no
        /// actions.
        /// </summary>
        private void OnBattleTeamUIKongfuSpriteClick(BattleTeamUIGongfuController ctrl)
        {
            Debug.Log("OnGonfuSpriteClick");
            if (boc || state != TaskState.Running) return;

            OnUserGuideEnd();

            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            Dictionary<string, Action> actionList = new Dictionary<string, Action>();
                            actionList.Add("RemoveButtonAndUnSetKongfuEffect", () =>
                            {
                                // The second and third arguments clear the equip change, so the
                                // kongfu branch of the effect step is the one that runs.
                                SetupForStartByNormalSelfTeam(ModeCtx.CurrSelectedSelfCardInstanceId, null, false, ctrl.KongfuInfo, false);

                                UpdateDynamicDataAndView();
                            });
                            // Enhancing leaves this screen, so the action restarts it through
                            // ReturnToSelfTeamNormalView, keeping the selection.
                            actionList.Add("KongfuEnhanceButton", ReturnToSelfTeamNormalView);
                            task.SetupForStart(ctrl.KongfuInfo, ctrl.KongfuInfo.GetOwner(), "ExchangeButton,KongfuEnhanceButton,RemoveButton", actionList, this, null, "BattleTeam");
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            Dictionary<string, Action> actionList = new Dictionary<string, Action>();
                            actionList.Add("RemoveButtonAndUnSetKongfuEffect", () =>
                            {
                                SetupForStartByDaoChangChangeTeamSelfTeam(ModeCtx.CurrSelectedSelfCardInstanceId, null, false, ctrl.KongfuInfo, false);

                                UpdateDynamicDataAndView();
                            });
                            actionList.Add("KongfuEnhanceButton", ReturnToDaoChangChangeTeamSelfTeamView);
                            task.SetupForStart(ctrl.KongfuInfo, ctrl.KongfuInfo.GetOwner(), "ExchangeButton,RemoveButton", actionList, this, "DaoChangUITask", "BattleTeam");
                        });
                        break;
                    }
                case "NormalAnotherBattleTeam":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            Dictionary<string, Action> actionList = new Dictionary<string, Action>();
                            // An empty action dictionary and an empty button string make the
                            // detail read-only for another team's kongfu.
                            task.SetupForStart(ctrl.KongfuInfo, ctrl.KongfuInfo.GetOwner(), string.Empty, actionList, this, null, "BattleTeam");
                        });
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens the equip list for an empty equip slot of the selected card, passing the slot's
        /// EquipType and its current EquipInfo. Another team's slots do nothing.
        /// </summary>
        private void OnBattleTeamUIEmptyEquipmentClick(BattleTeamUIEquipController ctrl)
        {
            Debug.Log("OnEmptyEquipmentClick");
            if (boc || state != TaskState.Running) return;

            OnUserGuideEnd();

            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (task) =>
                        {
                            task.SetupForStart("EquipSetForBattleTeamCard", GetCurrSelectedCardInfo(), ctrl.EquipType, ctrl.EquipInfo, false, true, ReturnToSelfTeamNormalView);
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (task) =>
                        {
                            task.SetupForStart("EquipSetForBattleTeamCard", GetCurrSelectedCardInfo(), ctrl.EquipType, ctrl.EquipInfo, false, true, ReturnToDaoChangChangeTeamSelfTeamView, "DaoChangUITask");
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Equip counterpart of the kongfu sprite click. Its remove action redraws with
        /// UpdateDynamicDataToView instead of UpdateDynamicDataAndView. In the other-team case it
        /// passes null where the own-team cases pass this.
        /// </summary>
        private void OnBattleTeamUIEquipmentSpriteClick(BattleTeamUIEquipController ctrl)
        {
            Debug.Log("OnEquipmentSpriteClick");
            if (boc || state != TaskState.Running) return;

            OnUserGuideEnd();

            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            Dictionary<string, Action> actionList = new Dictionary<string, Action>();
                            actionList.Add("RemoveButtonAndUnSetEffect", () =>
                            {
                                // Passing the equip with isSet false makes the redraw call
                                // UnSetBattleTeamCardEquipEffect.
                                SetupForStartByNormalSelfTeam(ModeCtx.CurrSelectedSelfCardInstanceId, ctrl.EquipInfo, false);

                                UpdateDynamicDataToView(string.Empty);
                            });
                            actionList.Add("EquipEnhanceButton", ReturnToSelfTeamNormalView);
                            task.SetupForStart(ctrl.EquipInfo, ctrl.EquipInfo.GetOwner(), "ExchangeButton,EquipEnhanceButton,RemoveButton", actionList, this, null, "BattleTeam");
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            Dictionary<string, Action> actionList = new Dictionary<string, Action>();
                            actionList.Add("RemoveButtonAndUnSetEffect", () =>
                            {
                                SetupForStartByDaoChangChangeTeamSelfTeam(ModeCtx.CurrSelectedSelfCardInstanceId, ctrl.EquipInfo, false);

                                UpdateDynamicDataToView(string.Empty);
                            });
                            actionList.Add("EquipEnhanceButton", ReturnToDaoChangChangeTeamSelfTeamView);
                            task.SetupForStart(ctrl.EquipInfo, ctrl.EquipInfo.GetOwner(), "ExchangeButton,RemoveButton", actionList, this, "DaoChangUITask", "BattleTeam");
                        });
                        break;
                    }
                case "NormalAnotherBattleTeam":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            Dictionary<string, Action> actionList = new Dictionary<string, Action>();
                            task.SetupForStart(ctrl.EquipInfo, ctrl.EquipInfo.GetOwner(), string.Empty, actionList, null, null, "BattleTeam");
                        });
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// A stored ReturnAction comes first: the task pauses and hands control back. Otherwise, in
        /// the listed DaoChang mode names, the DaoChang info is requested first, and the DaoChang
        /// task opens only on success. With neither, the click only plays the sound and ends any
        /// guide.
        /// </summary>
        private void OnBattleTeamUIReturnButtonClick()
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CancelButton");

            OnUserGuideEnd();

            if (ModeCtx.ReturnAction != null)
            {
                Pause();

                // Pause comes before the callback, so this task is already paused when the
                // caller's screen takes over.
                ModeCtx.ReturnAction();
            }
            else if (Mode == "DaoChangChangeTeamSelfBattleTeam"
                || Mode == "ChangeEquipDaoChangSelfBattleTeam"
                || Mode == "ChangeKongfuDaoChangSelfBattleTeam")
            {
                BlockUIInput();
                var task = new DaoChangInfoReqNetTask();
                task.onStop += (t) =>
                {
                    UnblockUIInput();

                    var reqTask = t as DaoChangInfoReqNetTask;
                    if (reqTask.isSuccess)
                    {
                        Pause();
                        // The pause waits for the reply, so a failed request leaves this screen
                        // running and shows a message instead.
                        UITaskManager.Instance.StartUITask<DaoChangUITask>(typeof(DaoChangUITask).Name, (uiTask) =>
                        {
                            uiTask.SetupForStart(GameClient.instance.playerContext.clientDaoChangInfo.State, null);
                        });
                    }
                    else
                    {
                        if (reqTask.isRelogin == true)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                        }
                    }
                };
                task.Start();
            }
        }

        /// <summary>
        /// Opens the card list to place an accompany card on the selected card.
        /// </summary>
        private void OnBattleTeamUIAccompanyEmptyCardSpriteClick()
        {
            if (boc || state != TaskState.Running) return;

            //查看其他队伍时不能放置伴侣
            if (Mode == "NormalAnotherBattleTeam") return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            // The slot passed on is the selected card's position in battleTeamCardList. FindIndex
            // gives -1 when no entry matches.
            int index = GameClient.instance.playerContext.battleTeamCardList.FindIndex(elem => { return elem.CardInstanceId == ModeCtx.CurrSelectedSelfCardInstanceId.Value; });

            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (task) =>
                        {
                            task.SetupForStart("ChangeAccompany", 0, index, true, ReturnToSelfTeamNormalView);
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (task) =>
                        {
                            task.SetupForStart("ChangeAccompany", 0, index, true, ReturnToDaoChangChangeTeamSelfTeamView, "DaoChangUITask");
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Shows the accompany panel on top of this screen and fills it from the current selection.
        /// </summary>
        private void OnBattleTeamUIAccompanyCardSpriteClick()
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            // Pushed before the redraw, so a later UpdateDynamicDataToViewImpl finds it on top and
            // keeps it current.
            SceneManager.instance.PushStack(_accompanyUILayer);

            UpdateAccompanyUIDynamicDataToViewImpl();
        }

        /// <summary>
        /// The tip inserts the UnlockAccompanyLevel configured for the selected card's team slot
        /// into the string-table text.
        /// </summary>
        private void OnBattleTeamUIAccompanyLockedEmptyCardSpriteClick()
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            TipsBoxTask.Show(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleTeamUI_AccompanyUnlockTips").Value, LogicDataHelper.ConfigDataLoader.GetBattleTeamSlotUnlock(GetCurrSelectedCardInfo().BattleTeamSlotIndex).UnlockAccompanyLevel.ToString()));
        }

        /// <summary>
        /// Shows the explanation part of the accompany panel. The close handler below hides it.
        /// </summary>
        private void OnAccompanyUIExplainButtonClick()
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            _accompanyUICtrl.SetExplainUIState(true);
        }

        private void OnAccompanyUIExplainCloseButtonClick()
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            _accompanyUICtrl.SetExplainUIState(false);
        }

        /// <summary>
        /// Only removes the panel from the stack. Its data stays until the next redraw.
        /// </summary>
        private void OnAccompanyUICloseButtonClick()
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            SceneManager.instance.RemoveFromStack(_accompanyUILayer);
        }

        /// <summary>
        /// Auto-equips the accompany card of the selected slot while input is blocked. On success,
        /// NeedShowAccompanyUI is set so that the next redraw pushes and fills the panel. Failures
        /// show the same three messages as the team auto-equip.
        /// </summary>
        private void OnAccompanyUIEquipButtonClick()
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            BlockUIInput();

            // The slot index is passed to the constructor here, whereas the team auto-equip sets a
            // field.
            AccompanyAutoEquipReqNetTask task = new AccompanyAutoEquipReqNetTask((uint)GetCurrSelectedCardInfo().BattleTeamSlotIndex);
            task.onStop += (obj) =>
            {
                UnblockUIInput();

                AccompanyAutoEquipReqNetTask autoEquipReqTask = obj as AccompanyAutoEquipReqNetTask;
                if (autoEquipReqTask.isSuccess)
                {
                    ViewUpdateCtx.NeedShowAccompanyUI = true;
                    UpdateDynamicDataAndView();
                }
                else
                {

                    if (autoEquipReqTask.isRelogin == true)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                    }
                    else if (autoEquipReqTask.Result == (int)ResultType.ResultType_NoneOfFreeEquip)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NoneOfFreeEquip", "NoneOfFreeEquip").Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value);
                    }
                }
            };
            task.Start();
        }

        /// <summary>
        /// Closes the panel and opens the card list in "ChangeAccompany" mode with the current
        /// accompany instance id and the selected slot. There is no case for another team.
        /// </summary>
        private void OnAccompanyUIChangeButtonClick()
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // The panel is taken off the stack before the pause. The return callback does not ask
            // for it again, so it stays closed on return.
            SceneManager.instance.RemoveFromStack(_accompanyUILayer);

            var currSelectedCard = GetCurrSelectedCardInfo();
            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (task) =>
                        {
                            task.SetupForStart("ChangeAccompany", currSelectedCard.AccompanyCard.CardInstanceId, currSelectedCard.BattleTeamSlotIndex, 
                            true, ReturnToSelfTeamNormalView);
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (task) =>
                        {
                            task.SetupForStart("ChangeAccompany", currSelectedCard.AccompanyCard.CardInstanceId, currSelectedCard.BattleTeamSlotIndex, 
                            true, ReturnToDaoChangChangeTeamSelfTeamView, "DaoChangUITask");
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Sends BattleTeamChangeAccompanyCardNetTask with the selected slot, the current accompany
        /// instance id and 0. On success the panel is closed and the data and view are refreshed.
        /// On failure a message is shown and the panel stays open.
        /// </summary>
        private void OnAccompanyUIDischargeButtonClick()
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            var card = GetCurrSelectedCardInfo();

            var task = new BattleTeamChangeAccompanyCardNetTask(card.BattleTeamSlotIndex, card.AccompanyCard.CardInstanceId, 0);
            task.onStop += (obj) =>
            {
                BattleTeamChangeAccompanyCardNetTask changeTask = obj as BattleTeamChangeAccompanyCardNetTask;

                UnblockUIInput();

                if (changeTask.isSuccess)
                {
                    // The panel is removed before the refresh, so the redraw does not redraw it
                    // from the changed card.
                    SceneManager.instance.RemoveFromStack(_accompanyUILayer);

                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (changeTask.isRelogin == true)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                    }
                }
            };
            task.Start();
        }

        /// <summary>
        /// Opens card details for the accompany card itself, passing "ChangeAccompany" as the last
        /// argument. Buttons and return path follow the mode.
        /// </summary>
        private void OnAccompanyUICardPictureClick()
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            Pause();
            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        var card = GetCurrSelectedCardInfo();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (task) =>
                        {
                            task.SetupOnStart(card.AccompanyCard, "CultivationButton, ChangeCardButton", ReturnToSelfTeamNormalView, "DetailInfo", null, null, "ChangeAccompany");
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        var card = GetCurrSelectedCardInfo();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (task) =>
                        {
                            task.SetupOnStart(card.AccompanyCard, "ChangeCardButton", ReturnToDaoChangChangeTeamSelfTeamView, "DetailInfo", null, "DaoChangUITask", "ChangeAccompany");
                        });
                        break;
                    }
                case "NormalAnotherBattleTeam":
                    {
                        var card = GetCurrSelectedCardInfo();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (task) =>
                        {
                            task.SetupOnStart(card.AccompanyCard, string.Empty, ReturnToAnotherTeamNormalView, "DetailInfo", null, null, "ChangeAccompany");
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Opens equip detail for an accompany equip, passing the owner's MasterCard as the card.
        /// The remove action records the equip as a loss for the accompany panel and sets
        /// NeedShowAccompanyUI so the refresh reopens the panel. Enhance returns through the
        /// WithAccompanyUI restart.
        /// </summary>
        private void OnAccompanyUIEquipItemSpriteClick(BattleTeamUIEquipController ctrl)
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            Dictionary<string, Action> actionList = new Dictionary<string, Action>();
                            actionList.Add("RemoveButtonAndUnSetEffect", () =>
                            {
                                // Sets only the accompany-side fields, so the main panel shows no
                                // delta for this removal.
                                SetupAccompanyUIInfo(ctrl.EquipInfo, false, null, false);
                                ViewUpdateCtx.NeedShowAccompanyUI = true;

                                UpdateDynamicDataAndView();
                            });
                            actionList.Add("EquipEnhanceButton", ReturnToSelfTeamNormalViewWithAccompanyUI);

                            task.SetupForStart(ctrl.EquipInfo, ctrl.EquipInfo.GetOwner().MasterCard, "ExchangeButton,EquipEnhanceButton,RemoveButton", actionList, this, null, "Accompany");
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            Dictionary<string, Action> actionList = new Dictionary<string, Action>();
                            actionList.Add("RemoveButtonAndUnSetEffect", () =>
                            {
                                SetupAccompanyUIInfo(ctrl.EquipInfo, false, null, false);
                                ViewUpdateCtx.NeedShowAccompanyUI = true;

                                UpdateDynamicDataAndView();
                            });
                            actionList.Add("EquipEnhanceButton", ReturnToDaoChangChangeTeamSelfTeamViewWithAccompanyUI);

                            task.SetupForStart(ctrl.EquipInfo, ctrl.EquipInfo.GetOwner().MasterCard, "ExchangeButton,RemoveButton", actionList, this, "DaoChangUITask", "Accompany");
                        });
                        break;
                    }
                case "NormalAnotherBattleTeam":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            Dictionary<string, Action> actionList = new Dictionary<string, Action>();
                            task.SetupForStart(ctrl.EquipInfo, ctrl.EquipInfo.GetOwner().MasterCard, string.Empty, actionList, null, null, "BattleTeam");
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Leaves the panel, pauses, and opens the equip list in "EquipSetForAccompany" mode. The
        /// return callback reopens the panel on restart.
        /// </summary>
        private void OnAccompanyUIEmptyEquipItemSpriteClick(BattleTeamUIEquipController sender)
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        SceneManager.instance.RemoveFromStack(_accompanyUILayer);

                        Pause();
                        UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (task) =>
                        {
                            task.SetupForStart("EquipSetForAccompany", GetCurrSelectedCardInfo(), sender.EquipType, sender.EquipInfo, false, true, ReturnToSelfTeamNormalViewWithAccompanyUI);
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        SceneManager.instance.RemoveFromStack(_accompanyUILayer);

                        Pause();
                        UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (task) =>
                        {
                            task.SetupForStart("EquipSetForAccompany", GetCurrSelectedCardInfo(), sender.EquipType, sender.EquipInfo, false, true, ReturnToDaoChangChangeTeamSelfTeamViewWithAccompanyUI, "DaoChangUITask");
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Shows, for a locked accompany equip slot, the player level at which it unlocks.
        /// </summary>
        private void OnAccompanyUILockedEquipItemSpriteClick(BattleTeamUIEquipController sender)
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Converts the subtype back to a slot index, the inverse of the i + 1 mapping. For
            // example, EquipType value 2 gives index 1.
            var index = (int)(sender.EquipType) - 1;
            TipsBoxTask.Show(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AccompanyUI_EquipSlotUnlockTips").Value, LogicDataHelper.ConfigDataLoader.GetAccompanyEquipKongfuUnlock(index).EquipUnlockPlayerLevel));
        }

        /// <summary>
        /// Kongfu counterpart of the accompany equip click. The remove action records the kongfu as
        /// a loss.
        /// </summary>
        private void OnAccompanyUIGongfuItemSpriteClick(BattleTeamUIGongfuController sender)
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            Dictionary<string, Action> actionList = new Dictionary<string, Action>();
                            actionList.Add("RemoveButtonAndUnSetKongfuEffect", () =>
                            {
                                // Passes a null equip so that UpdateAccompanyExtraEffectToUI
                                // reaches the kongfu branch.
                                SetupAccompanyUIInfo(null, false, sender.KongfuInfo, false);
                                ViewUpdateCtx.NeedShowAccompanyUI = true;

                                UpdateDynamicDataAndView();
                            });
                            actionList.Add("KongfuEnhanceButton", ReturnToSelfTeamNormalViewWithAccompanyUI);
                            task.SetupForStart(sender.KongfuInfo, sender.KongfuInfo.GetOwner().MasterCard, "ExchangeButton,KongfuEnhanceButton,RemoveButton", actionList, this, null, "Accompany");
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            Dictionary<string, Action> actionList = new Dictionary<string, Action>();
                            actionList.Add("RemoveButtonAndUnSetKongfuEffect", () =>
                            {
                                SetupAccompanyUIInfo(null, false, sender.KongfuInfo, false);
                                ViewUpdateCtx.NeedShowAccompanyUI = true;

                                UpdateDynamicDataAndView();
                            });
                            actionList.Add("KongfuEnhanceButton", ReturnToDaoChangChangeTeamSelfTeamViewWithAccompanyUI);

                            task.SetupForStart(sender.KongfuInfo, sender.KongfuInfo.GetOwner().MasterCard, "ExchangeButton,RemoveButton", actionList, this, "DaoChangUITask", "Accompany");
                        });
                        break;
                    }
                case "NormalAnotherBattleTeam":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            Dictionary<string, Action> actionList = new Dictionary<string, Action>();
                            task.SetupForStart(sender.KongfuInfo, sender.KongfuInfo.GetOwner().MasterCard, string.Empty, actionList, null, null, "BattleTeam");
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Kongfu counterpart of the empty accompany equip click. sender.Index maps to
        /// KongfuSubType Index + 1.
        /// </summary>
        private void OnAccompanyUIEmptyGongfuItemSpriteClick(BattleTeamUIGongfuController sender)
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            switch (Mode)
            {
                case "NormalSelfBattleTeam":
                    {
                        SceneManager.instance.RemoveFromStack(_accompanyUILayer);

                        Pause();
                        UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, (task) =>
                        {
                            task.SetupForStart("KongfuSetForAccompany", GetCurrSelectedCardInfo(), (KongfuSubType)(sender.Index + 1), sender.KongfuInfo, false, true, ReturnToSelfTeamNormalViewWithAccompanyUI);
                        });
                        break;
                    }
                case "DaoChangChangeTeamSelfBattleTeam":
                    {
                        SceneManager.instance.RemoveFromStack(_accompanyUILayer);

                        Pause();
                        UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, (task) =>
                        {
                            task.SetupForStart("KongfuSetForAccompany", GetCurrSelectedCardInfo(), (KongfuSubType)(sender.Index + 1), sender.KongfuInfo, false, true, ReturnToDaoChangChangeTeamSelfTeamViewWithAccompanyUI, "DaoChangUITask");
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Kongfu slots use sender.Index directly as the unlock index, with no subtype conversion.
        /// </summary>
        private void OnAccompanyUILockedGongfuItemSpriteClick(BattleTeamUIGongfuController sender)
        {
            if (boc || state != TaskState.Running) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            var index = sender.Index;
            TipsBoxTask.Show(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AccompanyUI_KongfuSlotUnlockTips").Value, LogicDataHelper.ConfigDataLoader.GetAccompanyEquipKongfuUnlock(index).KongfuUnlockPlayerLevel));
        }

        #region

        /// <summary>
        /// Typed view over the base _uiCtrl. The as cast yields null if the base holds another
        /// controller type, and the setter writes the base field.
        /// </summary>
        private BattleTeamUIController _battleTeamUICtrl
        {
            get
            {
                return this._uiCtrl as BattleTeamUIController;
            }
            set
            {
                this._uiCtrl = value;
            }
        }

        /// <summary>
        /// Created on first access and also handed to base.ModeCtx, so the base class and this
        /// class share one instance.
        /// </summary>
        protected BattleTeamModeRunTimeContext ModeCtx
        {
            get
            {
                if (this._modeCtx == null)
                {
                    this._modeCtx = new BattleTeamModeRunTimeContext();
                    base.ModeCtx = this._modeCtx;
                }
                return this._modeCtx;
            }
        }

        /// <summary>
        /// Created lazily in the same way and shared with base.ViewUpdateCtx.
        /// </summary>
        protected BattleTeamViewUpdateRunTimeContext ViewUpdateCtx
        {
            get
            {
                if (this._viewUpdateCtx == null)
                {
                    this._viewUpdateCtx = new BattleTeamViewUpdateRunTimeContext();
                    base.ViewUpdateCtx = this._viewUpdateCtx;
                }
                return this._viewUpdateCtx;
            }
        }

        /// <summary>
        /// Set once in OnLoadResComplete and reused across restarts while it stays non-null.
        /// </summary>
        private AccompanyMessageUIController _accompanyUICtrl;
        /// <summary>
        /// Created in StartLoadLayerRes and destroyed in OnStop.
        /// </summary>
        private QuaterexScreenLayer _formationUILayer;
        private QuaterexScreenLayer _accompanyUILayer;

        /// <summary>
        /// Created lazily by the formation button handler. GetBattleTeamCardIdList and
        /// GetBattleGridList depend on it.
        /// </summary>
        private BattleTeamFormationUIController _formationUICtrl;

        private BattleTeamModeRunTimeContext _modeCtx;
        private BattleTeamViewUpdateRunTimeContext _viewUpdateCtx;
        #endregion
    }
}
