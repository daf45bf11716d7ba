/*
 * Animates a GridLength property by blending linearly from From to To as the clock advances. The
 * animation system calls GetCurrentValue on each frame and uses CreateInstanceCore when it clones
 * the timeline.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace JwViewer
{
	/// <summary>
	/// GridLengthをアニメーションするクラス
	/// </summary>
	public class GridLengthAnimation : AnimationTimeline
	{
		//=====================================================================
		//  プロパティ
		//=====================================================================
		// Dependency properties, so that the frozen clone the clock runs on keeps them.
		public static readonly DependencyProperty FromProperty = DependencyProperty.Register("From", typeof(GridLength), typeof(GridLengthAnimation));
		public static readonly DependencyProperty ToProperty = DependencyProperty.Register("To", typeof(GridLength), typeof(GridLengthAnimation));
		public GridLength From { get { return (GridLength)GetValue(FromProperty); } set { SetValue(FromProperty, value); } }
		public GridLength To { get { return (GridLength)GetValue(ToProperty); } set { SetValue(ToProperty, value); } }

		//=====================================================================
		//  メソッド
		//=====================================================================
        public override Type TargetPropertyType { get { return typeof(GridLength); } }
        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
		{
			double fromValue = this.From.Value;
			double toValue = this.To.Value;
            // A clock with no current progress (null) counts as 0, so the value stays at From.
            double dbProgress = animationClock.CurrentProgress ?? 0.0;

            // With From 100, To 300 and progress 0.25, the result is 200 × 0.25 + 100 = 150. The
            // origin and destination arguments are ignored.
            double newWidth = (toValue - fromValue) * dbProgress + fromValue;
            
            // Only the numeric Value of From and To is used, so the result is always in pixels,
            // even when they were Star or Auto lengths.
            return new GridLength(newWidth, GridUnitType.Pixel);
        }

        /// <summary>
        /// Freezable cloning goes through this factory, so copies stay GridLengthAnimation.
        /// </summary>
        protected override Freezable CreateInstanceCore ()
        {
            return new GridLengthAnimation ();
        }
	}
}
