using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Vallalia.Common.Ui.Utils
{
    /// <summary>
    /// Small animations used as feedback.
    /// </summary>
    public static class Animator
    {
        /// <summary>
        /// Shakes the element sideways for a moment, as a sign that an action is not possible now.
        /// </summary>
        public static void ShakeAnimation(FrameworkElement element)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));

            if (!(element.RenderTransform is TranslateTransform transform) || transform.IsFrozen)
            {
                transform = new TranslateTransform();
                element.RenderTransform = transform;
            }

            var animation = new DoubleAnimationUsingKeyFrames { Duration = TimeSpan.FromMilliseconds(400) };
            double[] offsets = { 0, -10, 10, -8, 8, -4, 4, 0 };
            for (int i = 0; i < offsets.Length; i++)
            {
                animation.KeyFrames.Add(new LinearDoubleKeyFrame(offsets[i], KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(400.0 * i / (offsets.Length - 1)))));
            }

            transform.BeginAnimation(TranslateTransform.XProperty, animation);
        }
    }
}
