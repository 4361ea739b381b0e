/*
 * Shows the login announcement window. It loads the announcement layer, pushes it onto the scene
 * stack, builds one list row per announcement from the player context and selects a default entry.
 * Loading runs from StartLoadLayerRes through OnLayerLoadFinished to OnLoadResComplete, which
 * finds the view controller, fills it and then unblocks input. Confirming clears the player's
 * announcement flag, pauses the task and calls the callback given to SetupForStart.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using UnityEngine;
using System;

namespace Quaterex.ProjectM.Tasks
{
    public class AnnouncementUITask : UITaskBase
    {
        /// <summary>
        /// Compared without regard to case, so a tag of "New" or "NEW" also marks an item as new.
        /// </summary>
        private const string NewAnnouncementTag = "new";
        private bool showOnceAnnouncement = true;
        /// <summary>
        /// Keyed by announcement ID, so selection can highlight one row and clear the others. A
        /// later item with an ID already present replaces the earlier controller here.
        /// </summary>
        private Dictionary<int, AnnouncementItemUIController> AnnouncementItemUIControllerMap = new Dictionary<int, AnnouncementItemUIController>();
        /// <summary>
        /// Holds the created row objects. A non-empty list tells UpdateDynamicDataToViewImpl that
        /// the rows already exist, so they are built once per task instance.
        /// </summary>
        private List<GameObject> announcementItemCache = new List<GameObject>();

        public AnnouncementUITask()
            : base(typeof(AnnouncementUITask).Name) {}

        private Action _onUICancelled;

        /// <summary>
        /// Call before the task starts. The stored callback runs from OnConfirmButtonClik after the
        /// task pauses, and it may be null.
        /// </summary>
        public void SetupForStart(Action onUICancelled)
        {
            _onUICancelled = onUICancelled;
        }

        protected override bool OnStart()
        {
            Debug.Log("AnnouncementUITask::OnStart");
            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("AnnouncementUITask::OnStop");
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("AnnouncementUITask::OnResume");
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("AnnouncementUITask::OnPause");
            base.OnPause(); 
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return false;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            Debug.Log("AnnouncementUITask::StartLoadLayerRes");

            // Finds or creates the layer by name with a single resource path, then attaches the
            // given callback so it receives the layer's load events.
            SceneManager sm = SceneManager.instance;
            _uiLayer = sm.FindOrCreateLayer(
                 "AnnouncementUI",
                 ScreenLayerType.UI,
                 new string[] { ResourcePathHelper.GetResPath("AnnouncementUI") });

            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("AnnouncementUITask::OnLayerLoadFinished");
            // The handler detaches only when this layer reports LoadOk and the task has not
            // stopped. Other events leave it attached, and every event is still passed to the
            // base.
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk &&
              state != TaskState.Stopped)
            {
                _uiLayer.events -= OnLayerLoadFinished;
            }

            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("AnnouncementUITask::OnLoadResComplete");
            SceneManager sm = SceneManager.instance;
            sm.PushStack(_uiLayer);

            // The lookup runs only while no controller is set, so the confirm handler is
            // subscribed once even if this method runs again. The true argument includes inactive
            // children, and the first match is used.
            if (_announcementUIController == null)
            {
                AnnouncementUIController[] scripts = _uiLayer.GetComponentsInChildren<AnnouncementUIController>(true);
                if (scripts.Length == 0)
                {
                    // A layer without this controller cannot be shown, so loading fails with an
                    // exception naming the missing type.
                    throw new Exception(string.Format("{0} can not find", typeof(AnnouncementUIController).Name));
                }

                _announcementUIController = scripts[0];
                _announcementUIController.EventOnConfirmButtonClik += OnConfirmButtonClik;
            }

            UpdateDynamicDataToView();

            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _announcementUIController.ShowAdvertisement(false);

            // Rows are built only on the first fill. Later calls leave the list and the current
            // selection unchanged.
            if (announcementItemCache.Count <= 0)
            {
                foreach (var item in GameClient.instance.playerContext.proLoginAnnouncementInfo)
                {
                    //announcement
                    GameObject announcementItem = NGUITools.AddChild(_announcementUIController.ScrollViewRoot.gameObject, _announcementUIController.SelectRootPrefab);
                    announcementItem.SetActive(true);

                    AnnouncementItemUIController announcementItemController = announcementItem.GetComponent<AnnouncementItemUIController>();

                    announcementItemController.SetTitleLabel(item.Title);
                    // A null or empty tag hides the tag marker. Otherwise the marker shows only
                    // for the new tag, in any case.
                    if (!string.IsNullOrEmpty(item.Tag))
                    {
                        announcementItemController.SetTagActive(item.Tag.ToLower() == NewAnnouncementTag);
                    }
                    else
                    {
                        announcementItemController.SetTagActive(false);
                    }

                    announcementItemController.SetAnnouncementData(item);
                    announcementItemController.EventOnSelectButtonClik += OnSelectButtonClick;

                    AnnouncementItemUIControllerMap[item.ID] = announcementItemController;
                    announcementItemCache.Add(announcementItem);
                }

                // The default selection is the first item tagged new, or else the first item. For
                // example, tags null, "New", "new" pick the second item. An empty list has no
                // element 0 to fall back on.
                LoginAnnouncementAck.ProLoginAnnouncementInfo defaultLogin = null;
                foreach (var item in GameClient.instance.playerContext.proLoginAnnouncementInfo)
                {
                    if (!string.IsNullOrEmpty(item.Tag) && string.Compare(item.Tag, NewAnnouncementTag, true) == 0)
                    {
                        if (defaultLogin == null)
                        {
                            defaultLogin = item;
                        }
                    }
                }

                if (defaultLogin == null)
                {
                    defaultLogin = GameClient.instance.playerContext.proLoginAnnouncementInfo[0];
                }

                OnSelectButtonClick(defaultLogin);

                _announcementUIController.RepostionAndBarLeftView();
            }
        }

        private void ClearCache()
        {
        }

        private void OnConfirmButtonClik()
        {
            PMCommonUtility.PlaySoundWithID("CancelButton");

            // Clears the player context's canShowAnnouncement flag, then pauses rather than stops
            // the task before calling the callback.
            GameClient.instance.playerContext.canShowAnnouncement = false;
            Pause();
            if (_onUICancelled != null)
                _onUICancelled();
        }

        private void OnSelectButtonClick(LoginAnnouncementAck.ProLoginAnnouncementInfo proLoginAnnouncementInfo)
        {
            Debug.Log("AnnouncementUITask :: OnSelectButtonClick");

            _announcementUIController.SetAnnouncementContent(proLoginAnnouncementInfo.Content);
            _announcementUIController.SetRightTitleLabel(proLoginAnnouncementInfo.Title);
            _announcementUIController.ResetRightUIScrollView();

            // Every row is set to UnSelect first, so only the chosen row ends in Select. An ID
            // that is not in the map makes the dictionary lookup throw KeyNotFoundException.
            foreach (var item in AnnouncementItemUIControllerMap.Values)
            {
                item.UpdateMode("UnSelect");
            }

            AnnouncementItemUIController selectItem = AnnouncementItemUIControllerMap[proLoginAnnouncementInfo.ID];
            selectItem.UpdateMode("Select");
        }

        private void OnAdvertisementClick()
        {
            Application.OpenURL("http://www.game-portal.example/");
        }

        private void OnCloseAdvertisementClick()
        {
            OnConfirmButtonClik();
        }

        protected AnnouncementUIController _announcementUIController
        {
            // The controller is stored in the base's _uiCtrl. The as cast gives null when _uiCtrl
            // is unset or of another type, and that null triggers the lookup in OnLoadResComplete.
            get { return _uiCtrl as AnnouncementUIController; }
            set { _uiCtrl = value; }
        }
    }
}
