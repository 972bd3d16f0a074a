/*
 * Pop-up controller for choosing a daily reward chest. The constructor instantiates the view under
 * the UI root, wires the chest and close callbacks, and shows the before-choice advice. Picking a
 * chest takes the rewards from RewardController, utilizes the first one, reveals the chests, stops
 * listening for further picks and switches to the after-choice advice. Closing pops the navigation
 * stack.
 */
using Acme.Rewards.Controllers;
using Zenject;
using UnityEngine;
using Acme.Rewards;
using SmartLocalization;

namespace Torrotro.Gui
{
	public class DailyRewardWindowController : ViewControllerBase
	{
		private const string AdviceBefore = "dailyReward.Window.AdviceBefore";
		private const string AdviceAfter = "dailyReward.Window.AdviceAfter";
		private readonly DailyRewardWindowView _view;
		private readonly RewardController _controller;

		[Inject]
		public DailyRewardWindowController(UIRoot uiRoot, RewardController controller, WindowPrefabs prefabs)
		{
			Root = uiRoot;
			_controller = controller;
			
			_view = Object.Instantiate(prefabs.DailyRewardWindowView);
			// Passing false keeps the prefab's local position, rotation and scale under the root
			// instead of its world placement.
			_view.transform.SetParent(Root.transform, false);

			ViewObject = _view.gameObject;

			_view.Listen(OnChestClick, Close);
			_view.SetAdvice(LanguageManager.Instance.GetTextValue(AdviceBefore));
		}

		public void Close()
		{
			NavigationController.Pop();
			Advertise.AnalyticsManager.Send("daily_reward_opened");
		}

		public override void BeforeHide()
		{
			_view.Dispose();
		}

		private void OnChestClick(int index)
		{
			Advertise.AnalyticsManager.Send("daily_reward_selected");
			Advertise.AnalyticsManager.Send("daily_reward_selected_" + (index + 1));

			var models = _controller.GetRewards();
			// Whichever chest is clicked, models[0] is the reward utilized; the index is passed
			// only to the view and to analytics.
			_controller.Utilize(models[0]);
			_view.Open(index, models);
			_view.ShowClose();
			_view.Unlisten();
			_view.SetAdvice(LanguageManager.Instance.GetTextValue(AdviceAfter));
		}

		public class Factory : Factory<DailyRewardWindowController>
		{
		}
	}
}
