// Stand-in for Syncfusion's tree view for Xamarin.Android (Syncfusion.Xamarin.SfTreeView.Android).
using System;
using System.Collections;
using Android.Views;
using Syncfusion.TreeView.Engine;

namespace Syncfusion.TreeView.Engine
{
    public class TreeViewNode
    {
        public object Content { get; set; }
    }
}

namespace Syncfusion.Android.TreeView
{
    public class SfTreeView : ViewGroup
    {
        public event EventHandler<ItemHoldingEventArgs> ItemHolding;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public TreeViewAdapter Adapter { get; set; }
        public string ChildPropertyName { get; set; }
        public IEnumerable ItemsSource { get; set; }
    }

    public class TreeViewAdapter
    {
        public SfTreeView TreeView { get; }

        protected virtual View CreateContentView(TreeViewItemInfoBase itemInfo) => null;

        protected virtual void UpdateContentView(View view, TreeViewItemInfoBase itemInfo)
        {
        }
    }

    public class TreeViewItemInfoBase
    {
        public TreeViewNode Node { get; set; }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public TreeViewNode Node { get; }
    }

    public class ItemHoldingEventArgs : EventArgs
    {
        public TreeViewNode Node { get; }
    }
}
