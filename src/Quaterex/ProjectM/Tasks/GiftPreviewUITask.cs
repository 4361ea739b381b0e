/*
 * Shows a read-only preview of the items in a gift and closes on the close button. SetupForStart
 * must supply the item list before the task starts, because both sprite collection and the view
 * walk it. Loading finds or creates the GiftPreviewUI layer and gathers one sprite per distinct
 * icon path. It then binds the controller once, pushes the layer if it is not already stacked, and
 * fills the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using SceneManager = Quaterex.ProjectM.Core.SceneManager;

namespace Quaterex.ProjectM.Tasks
{
    public class GiftPreviewUITask : UITaskBase
    {
        private List<ProDropItemInfo> _itemList;

        public GiftPreviewUITask()
            : base(typeof(GiftPreviewUITask).Name)
        {
        }

        /// <summary>
        /// The as-cast returns null until a GiftPreviewUIController is assigned, and that null
        /// drives the one-time lookup in OnLoadResComplete.
        /// </summary>
        protected GiftPreviewUIController _giftPreviewUIController
        {
            get
            {
                return _uiCtrl as GiftPreviewUIController;
            }

            set
            {
                _uiCtrl = value;
            }
        }

        public void SetupForStart(List<ProDropItemInfo> itemList)
        {
            _itemList = itemList;
        }


        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            Debug.Log("GiftPreviewUITask :: StartLoadLayerRes");
            var sceneMgr = SceneManager.instance;
            _uiLayer = sceneMgr.FindOrCreateLayer("GiftPreviewUI", ScreenLayerType.UI,
                new[] { ResourcePathHelper.GetResPath("GiftPreviewUI") });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // Icons come from each item's Type, cast to ItemType, and its Id. Empty paths are
            // skipped, and items that share a path add one entry: items with paths P, P and Q
            // yield two SpriteInfo entries.
            foreach (var item in _itemList)
            {
                var spritePath = default(string);
                var spriteName = default(string);
                var result = false;
                PlayerContext.GetDetailFromItemIdAndType((ItemType)item.Type, item.Id, out spritePath, out spriteName,
                    ref result);
                if (!string.IsNullOrEmpty(spritePath))
                {
                    if (spriteDict.ContainsKey(spritePath) == false)
                    {
                        //在链表中找不到相应的Path就添加进去
                        var oneSpInfo = new SpriteInfo(spritePath);
                        spriteDict.Add(spritePath, oneSpInfo);
                    }
                }
            }
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("GiftPreviewUITask :: OnLayerLoadFinished");

            // After a successful load of this task's own layer while the task is not stopped, the
            // handler detaches itself, so later layer events no longer reach it; the base handler
            // still runs for every event.
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk &&
                state != TaskState.Stopped)
            {
                _uiLayer.events -= OnLayerLoadFinished;
            }

            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("GiftPreviewUITask :: OnLoadResComplete");

            if (_giftPreviewUIController == null)
            {
                var components = _uiLayer.GetComponentsInChildren<GiftPreviewUIController>(true);
                if (components.Length == 0)
                {
                    throw new Exception("GetItemUIController can not find");
                }
                _giftPreviewUIController = components[0];
                _giftPreviewUIController.EventOnCloseButtonClik += OnCloseButtonClick;
            }
            // A depth of -1 means the layer is not on the scene stack, so it is pushed only once
            // even if loading completes again.
            if (SceneManager.instance.GetDepthInStack(_uiLayer) == -1)
            {
                SceneManager.instance.PushStack(_uiLayer);
            }
            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // Clearing first drops entries left from a previous list before the new one is laid
            // out.
            _giftPreviewUIController.ClearContext();
            _giftPreviewUIController.InitWithList(_itemList, _spriteDict);
            _giftPreviewUIController.SetGetItemUIEffect();
        }

        private void OnCloseButtonClick()
        {
            PMCommonUtility.PlaySoundWithID("CancelButton");
            Pause();
        }
    }
}
