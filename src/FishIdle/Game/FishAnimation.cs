/*
 * Wraps fish animation speed behind a virtual property. The base class and FishAnimationNone keep
 * speed as a plain stored value. FishAnimationUnity forwards speed to an Animator instead.
 */
using UnityEngine;


namespace FishIdle.Game
{
	public class FishAnimation
	{
		public virtual float speed { get; set; }
	}

	public class FishAnimationNone : FishAnimation
	{
	}

	public class FishAnimationUnity : FishAnimation
	{
		public void Init(Animator animator)
		{
			_animator = animator;
			_currTrigger = null;
		}

		/// <summary>
		/// Reads and writes go straight to the Animator, so Init must have been called with a
		/// non-null Animator first.
		/// </summary>
		public override float speed
		{
			get { return _animator.speed; }
			set { _animator.speed = value; }
		}

		private string _currTrigger;

		private Animator _animator;
	}
}
