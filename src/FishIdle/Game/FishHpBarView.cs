/*
 * Drives a fish health bar by filling an Image to a given rate. The bar turns red at or below 0.38
 * and back to green above it. It can hide or show every listed Graphic together, and a flag skips
 * work when the bar is already in the requested state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle.Game
{

	public sealed class FishHpBarView : MonoBehaviour
	{
		public Image progressView;

		public Graphic[] renderers;

		public RectTransform trfView;

        public bool displaying { get { return _displaying; } }

        /// <summary>
        /// Starts true, so Display does nothing until Undisplay has run once.
        /// </summary>
        private bool _displaying = true;

		private static Color normColor = new Color(0f, 1.0f, 0.2602f, 1.0f);

		private static Color dangerClor = new Color(1f, 0f, 0f, 1f);

		private bool _dangerColor;

        private void Awake()
		{
			trfView = (RectTransform)transform;
		}
		
		public void SetHpRate(float rate)
		{
			progressView.fillAmount = rate;

			// The flag changes the colour only when the rate crosses 0.38. For example, 0.5 then
			// 0.38 turns the bar red, and 0.39 afterwards turns it green again.
			if (_dangerColor)
			{
				if (rate > 0.38f)
				{
					_dangerColor = false;
					progressView.color = normColor;
				}
			}
			else if (rate <= 0.38f)
			{
				_dangerColor = true;
				progressView.color = dangerClor;
			}
		}
		
		public void	Display()
		{
			if (!_displaying)
			{
				for (int i = 0, length = renderers.Length; i < length; i++)
				{
					renderers[i].enabled = true;
				}
				_displaying = true;
			}
		}
		
		
		public void Undisplay()
		{
			if (_displaying)
			{
				_displaying = false;

				for (int i = 0, length = renderers.Length; i < length; i++)
				{
					renderers[i].enabled = false;
				}
			}
		}
		
	}
}
