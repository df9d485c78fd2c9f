using AndroidX.Fragment.App;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Adapter;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Pages of a tabbed ViewPager2, one fragment per tab in the order added. The tab titles reach
    /// the TabLayout through TabFullFilterConfigurationStrategy.
    /// </summary>
    public class AdapterClass : FragmentStateAdapter
    {
        private readonly List<Fragment> fragments = new List<Fragment>();

        public AdapterClass(FragmentManager fragmentManager, Lifecycle lifecycle) : base(fragmentManager, lifecycle)
        {
        }

        public void AddFragment(Fragment fragment, string title)
        {
            fragments.Add(fragment);
        }

        /// <summary>
        /// The fragment added at the position; the same instance on every call.
        /// </summary>
        public override Fragment CreateFragment(int position)
        {
            return fragments[position];
        }

        public override int ItemCount
        {
            get { return fragments.Count; }
        }

        /// <summary>
        /// Position of the first tab whose fragment is of the given type, -1 if none is.
        /// </summary>
        public int GetPosition(Type tabType)
        {
            return fragments.FindIndex(fragment => fragment.GetType() == tabType);
        }
    }
}
