/*
 * Lays out one tree row as a horizontal strip: an optional fixed-width icon followed by a text
 * label. Sizes are in density-independent units, with icons 40 dp wide and rows 45 dp high.
 * OnMeasure measures the children with explicit sizes. OnLayout places them itself without calling
 * the base layout. ContentLabel and ImageViewExt report the exact values they are measured with as
 * their measured size, so NodeView's numbers decide their dimensions.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System;

namespace Syletix.Mobile.Droid.Support.TreeView
{
    public class NodeView : LinearLayout
    {
        private ContentLabel _label;
        private ImageViewExt _imageIcon;
        private bool _withIcon;

        public NodeView(Context context, bool withIcon) : base(context)
        {
            Orientation = Orientation.Horizontal;
            _withIcon = withIcon;

            _label = new ContentLabel(context);
            _label.Gravity = GravityFlags.CenterVertical;
            // The icon is added before the label, and NodeAdapter relies on this order to find
            // each child by index.
            if (withIcon)
            {
                _imageIcon = new ImageViewExt(context);
                AddView(_imageIcon);
                AddView(_label);
            }
            else
            {
                AddView(_label);
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var desity = Resources.DisplayMetrics.Density;
            // With density 2, imgSize is 80 px and rowHeight is 90 px.
            var imgSize = (int)(40 * desity);
            var rowHeight = (int)(45 * desity);
            // The absolute difference between the raw width spec value and imgSize is passed
            // straight to the label as its width.
            var labelSize = Math.Abs(widthMeasureSpec - imgSize);

            _label.SetMinimumHeight(rowHeight);
            _label.SetMinimumWidth(labelSize);
            _label.Measure(labelSize, rowHeight);
            if (_withIcon)
            {
                _imageIcon.SetMinimumHeight(rowHeight);
                _imageIcon.SetMinimumWidth(imgSize);
                _imageIcon.Measure(imgSize, rowHeight);
            }
            // The base LinearLayout measure runs last and sets NodeView's own measured size.
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            var desity = Resources.DisplayMetrics.Density;
            var imgSize = (int)(40 * desity);
            var rowHeight = (int)(45 * desity);

            // Positions are set directly. With density 2 and a 1000 px wide row, the icon spans
            // 0–80 and the label 80–900 across, both 90 px tall. Without an icon, the label starts
            // at 0.
            _label.Layout(_withIcon ? imgSize : 0, 0, Width - 100, rowHeight);
            if (_withIcon)
            {
                _imageIcon.Layout(0, 0, imgSize, rowHeight);
            }
        }
    }
    internal class ContentLabel : TextView
    {
        public ContentLabel(Context context) : base(context)
        {
        }
        /// <summary>
        /// After the base TextView measure, reports the incoming spec values unchanged as the
        /// measured size.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            SetMeasuredDimension(widthMeasureSpec, heightMeasureSpec);
        }
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
        }
    }

    internal class ImageViewExt : ImageView
    {
        public ImageViewExt(Context context) : base(context)
        {
            // Icons are scaled down to fit if needed but never enlarged, inside 5 dp of padding
            // (10 px at density 2).
            this.SetScaleType(ImageView.ScaleType.CenterInside);
            int padding = (int)(5 * Resources.DisplayMetrics.Density);
            this.SetPadding(padding, padding, padding, padding);
        }
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            // As with ContentLabel, the incoming spec values become the measured size.
            SetMeasuredDimension(widthMeasureSpec, heightMeasureSpec);
        }
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
        }
    }

}
