/*
 * Plays a chain of story board records starting from a given id, one record per click.
 * SetupForStart fetches the chain from the client config loader and resets the position; the
 * sprites of every record are collected for loading, and once the layer is ready the first record
 * is shown. Each click shows the next record, and a click on the last one stops the task and fires
 * OnStoryEndEvent once.
 */
using System;
using System.Collections.Generic;
using Quaterex;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    public class StoryBoardTask : UITaskBase
    {
        #region public event
        public event Action OnStoryEndEvent;
        #endregion
        /// <summary>
        /// Records to show, in order, from the chain that begins at _startStoryBoardId.
        /// </summary>
        private List<ConfStoryBoard> _storyBoardList;
        /// <summary>
        /// Index of the record on screen; OnStoryBoardClick advances it.
        /// </summary>
        private int _currentStoryBoardIndex;

        public StoryBoardTask() :
            base(typeof(StoryBoardTask).Name)
        {

        }

        /// <summary>
        /// Must run before the task loads, since the sprite collection and first display read the
        /// list.
        /// </summary>
        public void SetupForStart(int _storyBoardId)
        {
            _startStoryBoardId = _storyBoardId;
            _currentStoryBoardIndex = 0;
            // Needs the config loader to be a ClientConfigDataLoader; otherwise the as-cast yields
            // null and this call throws a NullReferenceException.
            _storyBoardList = (LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader).GetStoryBoardListWithStartId(_startStoryBoardId);
        }

        protected override bool OnStart()
        {
            Debug.Log("StoryBoardTask::OnStart");
            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("StoryBoardTask::OnStop");
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("StoryBoardTask::OnResume");
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("StoryBoardTask::OnPause");
            base.OnPause();
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("StoryBoardTask::OnLoadResComplete");

            if (_storyBoardUiCtrl == null)
            {
                StoryBoardUIController[] controllers = _uiLayer.GetComponentsInChildren<StoryBoardUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new Exception("StoryBoardUIController can not find");
                }

                _storyBoardUiCtrl = controllers[0];
                _storyBoardUiCtrl.EventStoryBoardOnClick += OnStoryBoardClick;
            }

            SceneManager sceneManager = SceneManager.instance;
            // GetDepthInStack returns -1 when the layer is not on the stack, so the layer is
            // pushed only once across loads.
            if (sceneManager.GetDepthInStack(_uiLayer) == -1)
            {
                sceneManager.PushStack(_uiLayer);
            }
			
			UpdateDynamicDataToView(string.Empty);

            UnblockUIInput();

            _storyBoardUiCtrl.ShowStoryBoardUI(true);
            // Shows the record at the current index, so the list must not be empty here.
            _storyBoardUiCtrl.ShowStory(_storyBoardList[_currentStoryBoardIndex], _spriteDict);
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            if (_storyBoardList.Count > 0)
            {
                foreach (ConfStoryBoard confInfo in _storyBoardList)
                {
                    // Each distinct non-empty icon name is added once; a name ending in '_' is
                    // still added but logged as an error with the record id.
                    if (!string.IsNullOrEmpty(confInfo.IconSpriteInfo) && !spriteDict.ContainsKey(confInfo.IconSpriteInfo))
                    {
                        spriteDict.Add(confInfo.IconSpriteInfo, new SpriteInfo(confInfo.IconSpriteInfo));
                        if (confInfo.IconSpriteInfo[confInfo.IconSpriteInfo.Length - 1] == '_')
                        {
                            UnityEngine.Debug.LogError("Unvalid iconSprite on record of id = " + confInfo.StoryBoardId);
                        }
                    }
                }
            }
        }
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;
            _uiLayer = sceneManager.FindOrCreateLayer("StoryBoardUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("StoryBoardUI"));			
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("StoryBoardTask::OnLayerLoadFinished");

            base.OnLayerLoadFinished(layerName, eventName, param);
        }
		
		protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        /// <summary>
        /// Nothing to fill here; each record is drawn through ShowStory instead.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
        }

        public void OnStoryBoardClick()
        {
            // Example: with three records, clicks at index 0 and 1 show records 1 and 2; the next
            // click stops the task.
            if (_storyBoardList.Count > _currentStoryBoardIndex + 1)
            {
                _storyBoardUiCtrl.ShowStory(_storyBoardList[++_currentStoryBoardIndex], _spriteDict);
            }
            else
            {
                Stop();
                if (OnStoryEndEvent != null)
                {
                    OnStoryEndEvent();
                    // Cleared after firing, so subscribers are called once and a later run needs
                    // new subscriptions.
                    OnStoryEndEvent = null;
                }
            }
        }

        protected StoryBoardUIController _storyBoardUiCtrl
        {
            get { return _uiCtrl as StoryBoardUIController; }
            set { _uiCtrl = value; }
        }

        protected int _startStoryBoardId { set; get; }
    }
}
