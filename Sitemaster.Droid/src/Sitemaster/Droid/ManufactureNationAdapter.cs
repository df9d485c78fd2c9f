/*
 * Feeds a spinner-style list of factory sites, showing each SiteCode, and narrows that list by a
 * text held on the adapter. Callers load the data and text through UpdateReferneceData. Filtering
 * through the IFilterable Filter ignores the constraint and does its work in PublishResults. There
 * CustomFilter keeps the sites whose SiteCode contains the upper-cased text, replaces the
 * adapter's list and notifies observers.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Sitemaster.Models;
using Sitemaster.Constants;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid
{
    [Activity(Label = "ManufactureNationAdapter")]
    public class ManufactureNationAdapter : BaseAdapter, IFilterable
    {
        private List<SM_FactorySitesMaster> _mSM_FactorySitesMaster;
        private CustomFilter _mCustomFilter;
        string _mTextData;
        Filter IFilterable.Filter
        {
            get
            {
                return _mCustomFilter;
            }
        }

        private ManufactureNationAdapter()
        {

        }

        public ManufactureNationAdapter(List<SM_FactorySitesMaster> sM_FactorySiteMaster)
        {
            // Copies the incoming entries into a new list, so the Clear in UpdateReferneceData
            // leaves the caller's list untouched.
            this._mSM_FactorySitesMaster = new List<SM_FactorySitesMaster>();
            this._mSM_FactorySitesMaster.AddRange(sM_FactorySiteMaster);
            this._mCustomFilter = new CustomFilter(this);
        }

        /// <summary>
        /// Sets the text for the next filter pass and replaces the current list's contents in
        /// place; PublishResults reads _mTextData, so this call must come before filtering.
        /// </summary>
        public void UpdateReferneceData(List<SM_FactorySitesMaster> sM_SYS_RefeerenceCodes, string textData)
        {
            _mTextData = textData;
            this._mSM_FactorySitesMaster.Clear();
            _mSM_FactorySitesMaster.AddRange(sM_SYS_RefeerenceCodes);
        }

        public override int Count
        {
            get
            {
                if (_mSM_FactorySitesMaster != null)
                {
                    return _mSM_FactorySitesMaster.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// The item handed to callers is the entry's SiteCode string, not the entry itself.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return _mSM_FactorySitesMaster[position].SiteCode;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            TextView textView;
            // A row is inflated only when no recycled view is passed in; its TextView is kept in a
            // ViewHolder on the Tag so reused views skip the lookup.
            if (view is null)
            {
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.ManufactureNationShipSpinnerItem, parent, false);
                textView = view.FindViewById<TextView>(Resource.Id.shipnames);
                view.Tag = new ViewHolder { TextValue = textView };
            }
            (view.Tag as ViewHolder).TextValue.Text = _mSM_FactorySitesMaster[position].SiteCode;
            return view;
        }

        private class CustomFilter : Filter
        {
            ManufactureNationAdapter _mSpinnerAdaptor;
            public CustomFilter(ManufactureNationAdapter adaptor)
            {
                _mSpinnerAdaptor = adaptor;
            }

            /// <summary>
            /// Returns empty results; the filtering itself happens in PublishResults.
            /// </summary>
            protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                return new FilterResults();
            }

            protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
            {
                // The text is upper-cased and then matched with a case-sensitive Contains, so "ab"
                // becomes "AB" and matches a SiteCode "XAB1" but not "xab1".
                var filteredData = FilterList(_mSpinnerAdaptor._mTextData.ToUpper());
                _mSpinnerAdaptor._mSM_FactorySitesMaster = filteredData;
                _mSpinnerAdaptor.NotifyDataSetChanged();
            }

            /// <summary>
            /// Filters the adapter's current list, not the original input, so each pass can only
            /// narrow what an earlier one left; a null or empty text returns a copy of the current
            /// list.
            /// </summary>
            public List<SM_FactorySitesMaster> FilterList(string text)
            {
                var unfilteredList = new List<SM_FactorySitesMaster>();

                if (text is null || text.Length == 0)
                {
                    unfilteredList.AddRange(_mSpinnerAdaptor._mSM_FactorySitesMaster);
                    return unfilteredList;
                }

                foreach (SM_FactorySitesMaster reference_data in _mSpinnerAdaptor._mSM_FactorySitesMaster)
                {
                    if (reference_data.SiteCode.Contains(text))
                    {
                        unfilteredList.Add(reference_data);
                    }
                }
                return unfilteredList;
            }

        }
    }
}
