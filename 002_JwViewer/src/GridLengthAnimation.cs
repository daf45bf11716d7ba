using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace JwViewer
{
	using JwFile = global::JwFile;

	/// <summary>
	/// GridLengthをアニメーションするクラス
	/// </summary>
	public class GridLengthAnimation : AnimationTimeline
	{
		//=====================================================================
		//  プロパティ
		//=====================================================================
		public GridLength From { get; set; }
		public GridLength To { get; set; }

		//=====================================================================
		//  メソッド
		//=====================================================================
        public override Type TargetPropertyType { get { return typeof(GridLength); } }
        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
		{
			double fromValue = this.From.Value;
			double toValue = this.To.Value;
            double dbProgress = animationClock.CurrentProgress ?? 0.0;

            double newWidth = (toValue - fromValue) * dbProgress + fromValue;
            
            return new GridLength(newWidth, GridUnitType.Pixel);
        }

        protected override Freezable CreateInstanceCore ()
        {
            return new GridLengthAnimation ();
        }
	}
}
