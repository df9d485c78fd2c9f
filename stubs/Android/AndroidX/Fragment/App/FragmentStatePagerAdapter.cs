// Stand-in for androidx.fragment.app.FragmentStatePagerAdapter: the old ViewPager's pages as fragments, made by
// GetItem on first show and kept; the shown page's fragment is resumed with its menu visible, the others are held
// started with their menus hidden.
using System.Collections.Generic;
using Android.Views;

namespace AndroidX.Fragment.App
{
    /// <summary>
    /// Pages are switched inside InstantiateItem itself, and each transaction is committed at once
    /// rather than batched until FinishUpdate as in AndroidX.
    /// </summary>
    public abstract class FragmentStatePagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        public const int BehaviorResumeOnlyCurrentFragment = 1;

        readonly FragmentManager manager;
        readonly Dictionary<int, Fragment> pages = new Dictionary<int, Fragment>();

        /// <summary>
        /// The behavior value is ignored, so it always acts as resume-only-current.
        /// </summary>
        protected FragmentStatePagerAdapter(FragmentManager fm, int behavior)
        {
            manager = fm;
        }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            foreach (var kv in pages)
            {
                if (kv.Key != position && kv.Value.MaxState != 3)
                {
                    kv.Value.MaxState = 3;
                    manager.Move(kv.Value);
                    kv.Value.SetMenuVisibility(false);
                }
            }
            if (!pages.TryGetValue(position, out var fragment))
            {
                fragment = GetItem(position);
                pages[position] = fragment;
                fragment.ContainerView = container;
                fragment.MaxState = 4;
                fragment.SetMenuVisibility(true);
                manager.BeginTransaction().Add(container.Id, fragment).CommitNow();
            }
            else
            {
                if (fragment.View != null && fragment.View.Parent == null)
                {
                    container.AddView(fragment.View);
                }
                fragment.MaxState = 4;
                manager.Move(fragment);
                fragment.SetMenuVisibility(true);
            }
            return fragment;
        }
    }
}
