
/*
 * Configures TabLayoutMediator tabs by setting every tab's text to an empty string, whatever its
 * position.
 */
using Android.Content;
using Android.Content.Res;

using Google.Android.Material.Tabs;
using Java.Lang;
using Sitemaster;

namespace Sitemaster.Droid.Utils
{
    public class TabFullFilterConfigurationStrategyForCI : Java.Lang.Object, TabLayoutMediator.ITabConfigurationStrategy
    {
        private string[] tabTtiles;

        private readonly Context context;

        public TabFullFilterConfigurationStrategyForCI(Context context, string[] tabTtiles)
        {
            this.context = context;
            this.tabTtiles = tabTtiles;
        }

        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            // The position is not consulted; each tab gets the same empty text, which clears any
            // title the tab already had.
            tab.SetText("");

        }



    }
}
