/*
 * Wraps UITaskBase's start and resume with a loading indicator. Start shows the indicator and
 * defers the base start by one tick. A resume that needs a dynamic reload shows it and defers
 * input blocking and the reload by three ticks. The indicator is hidden just before load
 * completion updates the view.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;



namespace Quaterex.ProjectM.Tasks
{
	public abstract class UITaskBaseWithLoading : UITaskBase
	{
		public UITaskBaseWithLoading(string name) : base(name) { }

		protected override bool OnStart()
		{
			UITaskManager.Instance.ShowLoading(true);
			ExecAfterTicks(
				() => { base.OnStart(); }, 1
			);
			// Returns true at once even though the real start runs a tick later.
			return true;
		}

		protected override bool OnResume()
		{
			if (IsNeedUpdateDynamicDataCache())
			{
				UpdateDynamicDataCache();
			}

			if (IsNeedReloadDynamicRes())
			{
				UITaskManager.Instance.ShowLoading(true);
				ExecAfterTicks(
					() =>
					{
						BlockUIInput();
						StartLoadDynamicRes(OnDynamicResLoadFinished);
					}
				, 3);
			}
			else
			{
				SceneManager.instance.PushStack(_uiLayer);
				UpdateDynamicDataToView(_storedUpdateViewParam);
			}
			return true;
		}

		protected override void PreOnLoadResComplete()
		{
			UITaskManager.Instance.ShowLoading(false);
		}
	}
}
