/*
 * Shows where a card fragment, equipment fragment, kongfu fragment or item can be obtained, and
 * lets the player open a listed source as a PVE instance level. One of the four SetupForStart
 * overloads records the subject, a mode string, the UI tasks underneath and the return flow.
 * UpdateDynamicDataCacheImpl then copies the matching drop lists out of the player context and
 * derives one picture path per entry. CollectAllSpriteForLoadDynamicRes turns those paths into
 * sprites to load, OnLoadResComplete pushes the layer and binds the controller, and
 * UpdateDynamicDataToViewImpl fills the header and the source list. Clicking a source pauses this
 * task and its source tasks, then starts PveInstanceLevelsTask with the stored return actions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Sits on top of the UI tasks that launched it. Those tasks are paused together with this one
    /// only when a drop source is opened; the close button pauses this task alone.
    /// </summary>
    public class LookForDropUITask : UITaskBase
    {
        /// <summary>
        /// Set while a clicked source plays its click effect. Both click handlers return early
        /// while it is true, so a second tap cannot start another level task or close the screen
        /// mid-effect.
        /// </summary>
        bool IsWaitingForPVCTaskFinish { get { return boc; } set { boc = value; } }
        /// <summary>
        /// Each SetupForStart overload fills one of these four fields, and _mode decides which one
        /// the cache and view steps read.
        /// </summary>
        private ClientCardFragmentInfo _cardFragmentInfo;
        private ClientEquipFragmentInfo _equipFragmentInfo;
        private ClientKongfuFragmentInfo _kongfuFragmentInfo;
        private ClientItemInfo _itemInfo;

        /// <summary>
        /// Icon of the subject itself, recomputed on every cache update; it stays null when _mode
        /// matches no case.
        /// </summary>
        private string _fragmentIconPath;
        /// <summary>
        /// Holds CardFragment, EquipFragment, KongfuFragment or Item. Both switches compare against
        /// these exact strings, so a new mode needs a case in each switch.
        /// </summary>
        private string _mode;

        //查看完来源信息之后需要返回的界面流程
        private System.Action _returnAction;
        /// <summary>
        /// Passed unchanged to PveInstanceLevelsTask together with _returnAction; it is null unless
        /// the caller supplies one.
        /// </summary>
        private string _specialReturnAction;

        //是否需要打开掉落详情界面
        private bool _needShowDropDetail;

        //需要查看的来源信息
        private List<FragmentDropInfo> _dropInfoList = new List<FragmentDropInfo>();
        /// <summary>
        /// Kept parallel to _dropInfoList: entry i is the picture path of drop source i, and the
        /// view relies on that order when pairing icons with sources.
        /// </summary>
        private List<string> _dropInfoSpriteList = new List<string>();

        /// <summary>
        /// UI tasks beneath this one, paused along with it when a source is opened. SetupForStart
        /// appends to this list rather than replacing it.
        /// </summary>
        private List<UITaskBase> _srcUITask = new List<UITaskBase>();

        public LookForDropUITask()
            : base(typeof(LookForDropUITask).Name)
        {
        }

        /// <summary>
        /// Card-fragment setup. UpdateDynamicDataCacheImpl dereferences _cardFragmentInfo in this
        /// mode, so this must be called before the data cache is built. needShowDropDetail is
        /// handed on to the controller's list update.
        /// </summary>
        public void SetupForStart(ClientCardFragmentInfo cardfragment, UITaskBase srcUITask, Action returnAction,string specialReturnAction = null, bool needShowDropDetail = true)
        {
            _cardFragmentInfo = cardfragment;
            _srcUITask.Add(srcUITask);

            _mode = "CardFragment";

            _returnAction = returnAction;
            _specialReturnAction = specialReturnAction;

            _needShowDropDetail = needShowDropDetail;
        }

        /// <summary>
        /// Item setup takes an array of source tasks and appends all of them; a null array would
        /// throw in the foreach.
        /// </summary>
        public void SetupForStart(ClientItemInfo itemInfo, UITaskBase[] srcUITask, Action returnAction, string specialReturnAction = null, bool needShowDropDetail = true)
        {
            _itemInfo = itemInfo;
            foreach(var task in srcUITask)
            {
                _srcUITask.Add(task);
            }

            _mode = "Item";

            _returnAction = returnAction;
            _specialReturnAction = specialReturnAction;

            _needShowDropDetail = needShowDropDetail;
        }

        /// <summary>
        /// Equipment-fragment setup; in this mode the source list combines fragment drops and
        /// whole-equipment drops for the same EquipId.
        /// </summary>
        public void SetupForStart(ClientEquipFragmentInfo equipFragment,  UITaskBase srcUITask, Action returnAction, string specialReturnAction = null, bool needShowDropDetail = true)
        {
            _equipFragmentInfo = equipFragment;
            _srcUITask.Add(srcUITask);
            _mode = "EquipFragment";

            _returnAction = returnAction;
            _specialReturnAction = specialReturnAction;

            _needShowDropDetail = needShowDropDetail;
        }

        /// <summary>
        /// Kongfu-fragment setup; like the equipment mode, it lists fragment drops followed by
        /// whole-kongfu drops for the same KongfuId.
        /// </summary>
        public void SetupForStart(ClientKongfuFragmentInfo kongfuFragment, UITaskBase srcUITask, Action returnAction, string specialReturnAction = null, bool needShowDropDetail = true)
        {
            _kongfuFragmentInfo = kongfuFragment;
            _srcUITask.Add(srcUITask);
            _mode = "KongfuFragment";
            _returnAction = returnAction;
            _specialReturnAction = specialReturnAction;

            _needShowDropDetail = needShowDropDetail;
        }

        /// <summary>
        /// Pauses each recorded source task first, then this task, so the whole stack under the
        /// level screen is paused before PveInstanceLevelsTask starts.
        /// </summary>
        protected void PauseWithSrcUITask()
        {
            foreach(var task in _srcUITask)
            {
                task.Pause();
            }

            Pause();
        }

        /// <summary>
        /// Finds or creates the LookForDropUIPrefab UI layer and subscribes the supplied callback
        /// to its events, so the base class hears when the layer finishes loading.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager SenceMgr = SceneManager.instance;
            _uiLayer = SenceMgr.FindOrCreateLayer("LookForDropUIPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("LookForDropUIPrefab"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Rebuilt on every pass because IsNeedUpdateDynamicDataCache returns true. Both lists and
        /// the icon path are reset first, so a reused task does not show sources from an earlier
        /// subject. Example: an equipment fragment with 2 entries in EquipFragmentDropDict and 1 in
        /// EquipDropDict yields 3 drop entries and 3 picture paths, with the fragment drops first.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
            _dropInfoList.Clear();
            _dropInfoSpriteList.Clear();

            _fragmentIconPath = null;

            switch (_mode)
            {
                case "CardFragment":
                    //将相应效的DropItemList添加
                    if(GameClient.instance.playerContext.CardFragmentDropDict.ContainsKey(_cardFragmentInfo.CardId))
                    {
                        // ContainsKey guards the indexer, so an id with no recorded drops leaves
                        // the list empty but still sets the icon path.
                        _dropInfoList.AddRange(GameClient.instance.playerContext.CardFragmentDropDict[_cardFragmentInfo.CardId]);
                    }

                    _fragmentIconPath = _cardFragmentInfo.confCardPictureInfo.IconRes;
                    break;
                case "EquipFragment":
                    if(GameClient.instance.playerContext.EquipFragmentDropDict.ContainsKey(_equipFragmentInfo.EquipId))
                    {
                        _dropInfoList.AddRange(GameClient.instance.playerContext.EquipFragmentDropDict[_equipFragmentInfo.EquipId]);
                    }

                    if(GameClient.instance.playerContext.EquipDropDict.ContainsKey(_equipFragmentInfo.EquipId))
                    {
                        // Whole-equipment drops are appended after the fragment drops, so they
                        // follow them in the shown list.
                        _dropInfoList.AddRange(GameClient.instance.playerContext.EquipDropDict[_equipFragmentInfo.EquipId]);
                    }

                    _fragmentIconPath = _equipFragmentInfo.ConfEquipInfo.IconRes;
                    break;
                case "KongfuFragment":
                    //将相应效的DropItemList添加
                    if(GameClient.instance.playerContext.KongfuFragmentDropDict.ContainsKey(_kongfuFragmentInfo.KongfuId))
                    {
                        _dropInfoList.AddRange(GameClient.instance.playerContext.KongfuFragmentDropDict[_kongfuFragmentInfo.KongfuId]);
                    }

                    if(GameClient.instance.playerContext.KongfuDropDict.ContainsKey(_kongfuFragmentInfo.KongfuId))
                    {
                        _dropInfoList.AddRange(GameClient.instance.playerContext.KongfuDropDict[_kongfuFragmentInfo.KongfuId]);
                    }

                    _fragmentIconPath = _kongfuFragmentInfo.ConfKongfuInfo.IconRes;
                    break;
                case "Item":
                    // Items are looked up by the config ID of confItem, and their icon comes from
                    // confItem.Icon rather than an IconRes field.
                    if(GameClient.instance.playerContext.ItemDropDict.ContainsKey(_itemInfo.confItem.ID))
                    {
                        _dropInfoList.AddRange(GameClient.instance.playerContext.ItemDropDict[_itemInfo.confItem.ID]);
                    }
                    _fragmentIconPath = _itemInfo.confItem.Icon;
                    break;
                // An unknown mode leaves both lists empty and the icon path null, so the view
                // shows no header and an empty list.
                default:
                    break;
            }

            // One path is added per drop entry, even an empty one, to keep the two lists
            // index-aligned.
            foreach (var fragInfo in _dropInfoList)
            {
                _dropInfoSpriteList.Add(fragInfo.GetPveInstancePicturePath()); //碎片掉落的Icon
            }
        }

        /// <summary>
        /// The subject icon is added with Add and no duplicate check, so spriteDict must not
        /// already hold that key. Drop pictures are skipped when empty or already present, which
        /// also covers a drop picture equal to the subject icon.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            //当前卡片碎片的icon
            if (!string.IsNullOrEmpty(_fragmentIconPath))
            {
                spriteDict.Add(_fragmentIconPath, new SpriteInfo(_fragmentIconPath));
            }

            //这里直接使用DropList带入ItemList生成来源内容
            foreach (string picturePath in _dropInfoSpriteList)
            {
                // Several sources can share one instance picture; the ContainsKey check loads it
                // once and keeps Add from throwing on the duplicate key.
                if (!string.IsNullOrEmpty(picturePath) && !spriteDict.ContainsKey(picturePath))
                {
                    spriteDict.Add(picturePath, new SpriteInfo(picturePath));
                }
            }
        }

        /// <summary>
        /// Runs once the layer and sprites are loaded. The layer is pushed onto the scene stack at
        /// this point, before the controller is looked up and the view is filled.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("LookForDropUITask::OnLoadResComplete");

            SceneManager SenceMgr = SceneManager.instance;
            //渲染该UITask的真正逻辑是在UISystem.FixedUpdate里的，所以载入场景渲染，才真正应该PushStack
            SenceMgr.PushStack(_uiLayer);

            if (_baseController == null)
            {
                // The true argument includes inactive children, so a hidden controller is still
                // found; the first match is taken.
                LookForDropUIController[] p = _uiLayer.GetComponentsInChildren<LookForDropUIController>(true);
                if (p.Length == 0)
                {
                    throw new Exception("LookForDropUIController can not find");
                }
                _baseController = p[0];
                // The controller is looked up only while _baseController is null, so the close
                // handler is attached a single time even when resources reload.
                _baseController.eventOnCloseButtonClick += OnCloseButtonClick;
            }

            // The view update comes after the controller is bound, because
            // UpdateDynamicDataToViewImpl dereferences _baseController; input is unblocked only
            // after that.
            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // When nothing was loaded for the path the icon is passed as null. A null
            // _fragmentIconPath is checked before ContainsKey, which would throw on it; a mode
            // that matched no case reaches this line with a null key.
            SpriteInfo fragmentIcon = !string.IsNullOrEmpty(_fragmentIconPath) && _spriteDict.ContainsKey(_fragmentIconPath) ? _spriteDict[_fragmentIconPath] : null;

            // The three fragment modes show the name plus the localized Fragment suffix, and
            // current count against the count needed to combine.
            switch (_mode)
            {
                case "CardFragment":
                    string name = _cardFragmentInfo.CardName + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Fragment").Value;
                    int currCount = (int)_cardFragmentInfo.CurrCount;
                    int requireCount = (int)_cardFragmentInfo.confCardInfo.FragmentCount;
                    _baseController.SetDropItemBaseInfo(fragmentIcon, name, currCount, requireCount);
                    break;
                case "EquipFragment":
                    string equip_name = _equipFragmentInfo.ConfEquipInfo.Name + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Fragment").Value;
                    int equip_currCount = (int)_equipFragmentInfo.CurrCount;
                    int equip_requireCount = (int)_equipFragmentInfo.ConfEquipInfo.CombineCount;
                    _baseController.SetDropItemBaseInfo(fragmentIcon, equip_name, equip_currCount, equip_requireCount);

                    break;
                case "KongfuFragment":
                    string kongfu_name = _kongfuFragmentInfo.ConfKongfuInfo.Name + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Fragment").Value;
                    int kongfu_currCount = _kongfuFragmentInfo.CurrCount;
                    int kongfu_requireCount = (int)_kongfuFragmentInfo.ConfKongfuInfo.CombineCount;
                    _baseController.SetDropItemBaseInfo(fragmentIcon, kongfu_name, kongfu_currCount, kongfu_requireCount);
                    break;
                case "Item":
                    string item_name = _itemInfo.confItem.Name;
                    int item_count = (int)_itemInfo.Count;
                    // Items have no combine target, so the required count is 0 and the puzzle icon
                    // is hidden.
                    _baseController.SetDropItemBaseInfo(fragmentIcon, item_name, item_count, 0);
                    _baseController.SetPuzzleIconVisible(false);
                    break;
                default:
                    break;
            }

            //处理ItemList
            List<SpriteInfo> icons = new List<SpriteInfo>();
            // Builds icons in the same order as _dropInfoList; a path with no loaded sprite
            // becomes null, so index i still matches drop source i.
            foreach (string picturePath in _dropInfoSpriteList)
            {
                if(_spriteDict.ContainsKey(picturePath))
                    icons.Add(_spriteDict[picturePath]);
                else
                    icons.Add(null);
            }
            _baseController.UpdateDropItemPveInstanceList(_dropInfoList, icons, _needShowDropDetail);
            _baseController.RegDropItemClickEvent(OnDropItemPveInstanceClick);
        }

        /// <summary>
        /// Returning true here and in IsNeedUpdateDynamicDataCache makes the base class rebuild the
        /// drop lists and reload their sprites instead of reusing earlier ones.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        /// <summary>
        /// Typed view of the base _uiCtrl; it reads null when _uiCtrl is unset or of another type,
        /// which OnLoadResComplete uses to detect the first load.
        /// </summary>
        private LookForDropUIController _baseController
        {
            get { return _uiCtrl as LookForDropUIController; }
            set { _uiCtrl = value; }
        }

        /// <summary>
        /// Ignored while a source click is pending; otherwise only this task is paused, and the
        /// source tasks keep their state.
        /// </summary>
        private void OnCloseButtonClick()
        {
            if (IsWaitingForPVCTaskFinish) return;

            PMCommonUtility.PlaySoundWithID("CancelButton");
            Pause();
        }

        /// <summary>
        /// The pending flag is set before the click effect, so taps during the effect are dropped.
        /// When the effect's callback fires, the flag is cleared, this task and its sources are
        /// paused, and PveInstanceLevelsTask is started with the clicked entry's instance id, level
        /// id, difficulty and both return actions.
        /// </summary>
        private void OnDropItemPveInstanceClick(LookForDropItemUIController sender)
        {
            if (IsWaitingForPVCTaskFinish) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            IsWaitingForPVCTaskFinish = true;

            sender.SetClickedEffect(new EventDelegate.Callback(() => 
            {
                IsWaitingForPVCTaskFinish = false;

                PauseWithSrcUITask();

                UITaskManager.Instance.StartUITask<PveInstanceLevelsTask>(typeof(PveInstanceLevelsTask).Name,
                    (task) =>
                    {
                        //_returnAction是PVC返回之后的流程
                        task.SetupForStart(sender.PveInstanceId, sender.PveLevelId, sender.DifficultyInfo, _returnAction, _specialReturnAction);
                    });
            }));
        }
    }
}
