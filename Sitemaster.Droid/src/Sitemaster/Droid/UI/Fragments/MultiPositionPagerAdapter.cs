/*
 * Serves the pages of a ViewPager2 from fragments added in advance. Page i is the i-th fragment
 * added, and the page count is the number added so far. Fragments must be added before the pager
 * asks for them.
 */
using AndroidX.Fragment.App;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Adapter;

namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// Pages of the position pictogram pager, one fragment per position in the order added.
    /// </summary>
    public class MultiPositionPagerAdapter : FragmentStateAdapter
    {
        /// <summary>
        /// Its order is the page order, and a fragment added twice appears as two pages.
        /// </summary>
        private readonly List<Fragment> fragments = new List<Fragment>();

        public MultiPositionPagerAdapter(FragmentManager fragmentManager, Lifecycle lifecycle) : base(fragmentManager, lifecycle)
        {
        }

        public void AddFragment(Fragment fragment)
        {
            fragments.Add(fragment);
        }

        public override Fragment CreateFragment(int position)
        {
            // Returns the instance that was added, not a new one. A position at or beyond the
            // count throws ArgumentOutOfRangeException.
            return fragments[position];
        }

        public override int ItemCount
        {
            get { return fragments.Count; }
        }
    }
}
