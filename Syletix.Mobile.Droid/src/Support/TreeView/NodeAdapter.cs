/*
 * Supplies the row views for a Syncfusion tree view whose nodes carry ITreeNode<T> content.
 * CreateContentView builds a NodeView, with or without an icon according to the flag given at
 * construction. UpdateContentView then fills that view from the node. It finds the icon and label
 * by child index, which depends on NodeView adding the icon before the label.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syncfusion.Android.TreeView;

namespace Syletix.Mobile.Droid.Support.TreeView
{
    public class NodeAdapter<T> : TreeViewAdapter
        where T : ITreeNode<T>
    {
        private bool _withIcon;

        public NodeAdapter(bool withIcon)
        {
            _withIcon = withIcon;
        }

        protected override View CreateContentView(TreeViewItemInfoBase itemInfo)
        {
            return new NodeView(TreeView.Context, _withIcon);
        }

        protected override void UpdateContentView(View view, TreeViewItemInfoBase itemInfo)
        {
            // The node content's IconName, IconData, Description and Disabled values drive the
            // row.
            var data = itemInfo.Node.Content as ITreeNode<T>;
            if (view is NodeView nodeView)
            {
                ImageView _imageIcon = null;
                ContentLabel _label;
                if (_withIcon)
                {
                    // Child indexes follow NodeView's constructor: the icon is at 0 and the label
                    // at 1 when icons are used, otherwise the label alone is at 0.
                    _imageIcon = nodeView.GetChildAt(0) as ImageView;
                    _label = nodeView.GetChildAt(1) as ContentLabel;
                }
                else
                {
                    _label = nodeView.GetChildAt(0) as ContentLabel;
                }
                if (_imageIcon is not null)
                {
                    // A drawable name takes precedence over raw icon bytes; when both are empty
                    // the image view is cleared.
                    if (!string.IsNullOrEmpty(data.IconName))
                    {
                        // The name is looked up as a drawable in the app's own package on each
                        // bind.
                        _imageIcon.SetImageResource(TreeView.Context.Resources.GetIdentifier(data.IconName, "drawable", TreeView.Context.PackageName));
                    }
                    else
                    if (data.IconData is not null && data.IconData.Length > 0)
                    {
                        var bitmap = Android.Graphics.BitmapFactory.DecodeByteArray(data.IconData, 0, data.IconData.Length);
                        _imageIcon.SetImageBitmap(bitmap);
                    }
                    else
                    {
                        _imageIcon.SetImageDrawable(null);
                    }
                    // Disabled nodes show their icon and label disabled, and both states are set
                    // again on every bind.
                    _imageIcon.Enabled = !data.Disabled;
                }
                if (_label is not null)
                {
                    _label.Text = data.Description;
                    // The montserrat_medium font resource is applied on each bind.
                    _label.Typeface = AndroidX.Core.Content.Resources.ResourcesCompat.GetFont(TreeView.Context, Resource.Font.montserrat_medium);
                    _label.Enabled = !data.Disabled;
                }
            }
        }
    }
}
