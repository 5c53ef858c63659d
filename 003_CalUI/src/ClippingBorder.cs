/*
 * Clips a Border's child to a rounded rectangle sized to the area inside the border lines. This
 * keeps content from drawing over the rounded corners. The clip is rebuilt on every render.
 * Replacing the child writes the outgoing child's saved local clip value back onto it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalUI
{
    // Note: applying this class on a Border causes its border to not scale with the contents of the border.
    // The general solution to how to do this correctly is here: http://windowsclient.net/wpf/wpf35/scaling-border-thickness-wpf35sp1.aspx
    public class ClippingBorder : Border
    {
        private PartiallyRoundedRectangle _clipRect = new PartiallyRoundedRectangle();
        /// <summary>
        /// Holds the incoming child's local Clip value, or DependencyProperty.UnsetValue when it
        /// has none, so it can be restored when that child is replaced.
        /// </summary>
        private object _oldClip;
        protected override void OnRender(DrawingContext dc)
        {
            // The clip is computed before base rendering so it matches the current RenderSize,
            // BorderThickness and CornerRadius.
            OnApplyChildClip();
            base.OnRender(dc);
        }

        public override UIElement Child
        {
            get
            {
                return base.Child;
            }
            set
            {
                if (this.Child != value)
                {
                    if (this.Child != null)
                    {
                        this.Child.SetValue(UIElement.ClipProperty, _oldClip);
                    }
                    if (value != null)
                    {
                        _oldClip = value.ReadLocalValue(UIElement.ClipProperty);
                    }
                    else
                    {
                        _oldClip = null;
                    }

                    base.Child = value;
                }
            }
        }

        protected virtual void OnApplyChildClip()
        {
            UIElement c = this.Child;

            if (c != null)
            {
                // Only the top-left corner radius is used, reduced by half the left thickness and
                // truncated to an integer: a radius of 10 with thickness 3 gives 10 - 1.5 = 8.5,
                // so 8.
                _clipRect.RadiusX = _clipRect.RadiusY = (int)Math.Max(0, CornerRadius.TopLeft - (BorderThickness.Left * .5));

                Rect clipRect = new Rect(this.RenderSize);

                // Both edges of each axis are subtracted and the result is clamped at zero: a
                // 100x40 border with thickness 2 on every side gives a 96x36 clip.
                clipRect.Height = Math.Max(0, clipRect.Height - (BorderThickness.Top + BorderThickness.Bottom));
                clipRect.Width = Math.Max(0, clipRect.Width - (BorderThickness.Left + BorderThickness.Right));

                _clipRect.Height = clipRect.Height;
                _clipRect.Width = clipRect.Width;

                c.Clip = _clipRect.Clip;
            }
        }
    }
}
