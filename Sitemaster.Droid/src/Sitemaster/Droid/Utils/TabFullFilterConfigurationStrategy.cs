/*
 * Gives each tab created through TabLayoutMediator the title at its position in tabTitles.
 */
using Android.Content;

using Google.Android.Material.Tabs;

using Java.Lang;

namespace Sitemaster.Droid.Utils
{
    public class TabFullFilterConfigurationStrategy : Java.Lang.Object, TabLayoutMediator.ITabConfigurationStrategy
    {
        private string[] tabTitles;

        private readonly Context context;

        public TabFullFilterConfigurationStrategy(Context context, string[] tabTitles)
        {
            this.context = context;
            this.tabTitles = tabTitles;
        }

        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {

            // Position indexes the array directly, so there must be at least as many titles as
            // tabs, or an IndexOutOfRangeException is thrown.
            tab.SetText(tabTitles[position]);


        }
    }
}
