/*
 * Feeds a spinner with the Value text of business-model reference codes held in the adapter's own
 * list. The list starts as a copy of the constructor's list and UpdateReferneceData replaces its
 * contents in place. Rows are reused through a holder kept in the view's Tag, and drop-down rows
 * are left to the base adapter.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AutoMapper;
using Sitemaster.Constants;
using Sitemaster.Models.BusinessModel;
using SQLite;
using System;
using System.Collections.Generic;
using Android.App;

namespace Sitemaster.Droid
{
    public class SpinnerReferenceAdaptor : BaseAdapter
    {
        /// <summary>
        /// Owned by the adapter; the caller's list is copied in, never kept.
        /// </summary>
        private List<ReferenceCodesBO> _mSM_SYS_RefeerenceCodes;
        public int selectedPosition;
        /// <summary>
        /// Stored by UpdateReferneceData; nothing in this class reads it.
        /// </summary>
        private string _mTextData;
        SpinnerReferenceAdaptor()
        {

        }
        public SpinnerReferenceAdaptor(List<ReferenceCodesBO> sM_SYS_RefeerenceCodes)
        {
            _mSM_SYS_RefeerenceCodes = new List<ReferenceCodesBO>();
            _mSM_SYS_RefeerenceCodes.AddRange(sM_SYS_RefeerenceCodes);

        }
        /// <summary>
        /// Clears and refills the list in place; the spinner is not refreshed here, so callers need
        /// to notify it themselves.
        /// </summary>
        public void UpdateReferneceData(List<ReferenceCodesBO> sM_SYS_RefeerenceCodes, string textData)
        {
            _mTextData = textData;
            _mSM_SYS_RefeerenceCodes.Clear();
            _mSM_SYS_RefeerenceCodes.AddRange(sM_SYS_RefeerenceCodes);
        }
        /// <summary>
        /// Returns 0 when no list is set.
        /// </summary>
        public override int Count
        {
            get
            {
                if (_mSM_SYS_RefeerenceCodes != null)
                {
                    return _mSM_SYS_RefeerenceCodes.Count;
                }
                return 0;
            }
        }
        public override Java.Lang.Object GetItem(int position)
        {
            return _mSM_SYS_RefeerenceCodes[position].Value;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Inflates and tags a row only when no recycled view is offered, then writes the Value for
        /// the position.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.notobservedreason_dropdownitems, parent, false);
                TextView textValue = view.FindViewById<TextView>(Resource.Id.dropdowntextview);
                view.Tag = new ViewHolder() { TextValue = textValue };
            }
            (view.Tag as ViewHolder).TextValue.Text = _mSM_SYS_RefeerenceCodes[position].Value;
            return view;
        }
        /// <summary>
        /// Defers to BaseAdapter, which builds drop-down rows with GetView, so they look the same
        /// as the closed spinner row.
        /// </summary>
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return base.GetDropDownView(position, convertView, parent);
        }
       
    }
}
