/*
 * Adds a mode string and three optional runtime contexts to the loading UI task. Each context is
 * cleared at a fixed point: the mode and pre-pause contexts when the mode changes, the pre-pause
 * context on pause, and the view-update context after every view update.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;



namespace Quaterex.ProjectM.Tasks
{
	public abstract class PipePoweredUITaskBase : UITaskBaseWithLoading
	{
		protected PipePoweredUITaskBase(string name) : base(name)
		{
		}

		protected string Mode { get; set; }

		protected ITaskRunTimeContext TaskCtx { get; set; }
		protected ITaskRunTimeContext ModeCtx { get; set; }
		protected ITaskRunTimeContext ModeBeforePauseCtx { get; set; }
		protected ITaskRunTimeContext ViewUpdateCtx { get; set; }

		protected interface ITaskRunTimeContext
		{
			void Clear();
		}

		protected virtual void SwitchMode(string mode)
		{
			// An unchanged mode, including both values being null, is a no-op; the pre-pause
			// context is cleared only when a mode context also exists.
			if (string.Compare(mode, Mode) != 0)
			{
				if (ModeCtx != null)
				{
					if (ModeBeforePauseCtx != null)
					{
						ModeBeforePauseCtx.Clear();
					}
					ModeCtx.Clear();
				}
				Mode = mode;
			}
		}

		protected override void OnPause()
		{
			if (ModeBeforePauseCtx != null)
			{
				ModeBeforePauseCtx.Clear();
			}
			base.OnPause();
		}

		protected override void UpdateDynamicDataToViewImpl(string param = "")
		{
			base.UpdateDynamicDataToViewImpl(param);
			if (ViewUpdateCtx != null)
			{
				ViewUpdateCtx.Clear();
			}
		}
	}
}
