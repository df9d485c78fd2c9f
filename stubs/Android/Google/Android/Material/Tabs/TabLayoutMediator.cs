// Stand-in for com.google.android.material.tabs.TabLayoutMediator: one tab per ViewPager2 page, configured by the
// strategy; a selected tab moves the pager and a page change selects its tab.
using System;
using AndroidX.ViewPager2.Widget;

namespace Google.Android.Material.Tabs
{
    public sealed class TabLayoutMediator : Java.Lang.Object
    {
        readonly TabLayout tabLayout;
        readonly ViewPager2 viewPager;
        readonly ITabConfigurationStrategy strategy;
        bool attached;
        bool populating;

        public TabLayoutMediator(TabLayout tabLayout, ViewPager2 viewPager, ITabConfigurationStrategy tabConfigurationStrategy)
        {
            this.tabLayout = tabLayout;
            this.viewPager = viewPager;
            strategy = tabConfigurationStrategy;
        }

        public void Attach()
        {
            if (attached)
            {
                throw new Java.Lang.IllegalStateException("TabLayoutMediator is already attached");
            }
            if (viewPager.Adapter == null)
            {
                throw new Java.Lang.IllegalStateException("TabLayoutMediator attached before ViewPager2 has an adapter");
            }
            attached = true;
            // Tabs are always rebuilt on a data change here; the library's mediator does so only
            // with autoRefresh, which is on by default.
            viewPager.Adapter.Changed += Populate;
            viewPager.PageSelected += position => tabLayout.Mark(tabLayout.GetTabAt(position));
            tabLayout.TabSelected += (s, e) =>
            {
                if (!populating)
                {
                    // Always a smooth scroll here; the library's mediator takes a smoothScroll
                    // flag, true by default.
                    viewPager.SetCurrentItem(e.Tab.Position, true);
                }
            };
            Populate();
        }

        /// <summary>Makes the tabs again (without selecting), then selects the pager's page.</summary>
        void Populate()
        {
            populating = true;
            tabLayout.RemoveAllTabs();
            int count = viewPager.Adapter.ItemCount;
            for (int i = 0; i < count; i++)
            {
                var tab = tabLayout.NewTab();
                strategy.OnConfigureTab(tab, i);
                tabLayout.AddTab(tab, false);
            }
            if (count > 0)
            {
                tabLayout.SelectTab(tabLayout.GetTabAt(Math.Min(viewPager.CurrentItem, count - 1)));
            }
            populating = false;
        }

        public interface ITabConfigurationStrategy : IDisposable
        {
            void OnConfigureTab(TabLayout.Tab tab, int position);
        }
    }
}
