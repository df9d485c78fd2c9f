/*
 * Binds reference codes to a spinner as one text row per code, recycling row views through a
 * holder stored in each view's Tag. The caller's list is kept by reference and read on every
 * Count, GetItem and GetView call, so edits to it appear only after a data-set notification.
 */
using Android.OS;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AutoMapper;
using Sitemaster.Constants;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using SQLite;
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Plain text spinner over reference code Values. Unlike the other spinners, it does not hide
    /// the keyboard or add a border when opened.
    /// </summary>
    public class SpinnerAdapterNotObserved : BaseAdapter
    {
        /// <summary>
        /// Count treats null as empty, but GetItem and GetView index the list directly, so it must
        /// be non-null and the position in range.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> sM_SYS_RefeerenceCodesNot;
        public int selectedPosition;
        /// <summary>
        /// Being private, this constructor forces outside code to supply a list.
        /// </summary>
        private SpinnerAdapterNotObserved()
        {

        }
        public SpinnerAdapterNotObserved(List<SM_SYS_ReferenceCodes> sM_SYS_RefeerenceCodes)
        {
            sM_SYS_RefeerenceCodesNot = sM_SYS_RefeerenceCodes;
        }
        public override int Count
        {
            get
            {
                // A null list gives an empty spinner.
                if (sM_SYS_RefeerenceCodesNot != null)
                {
                    return sM_SYS_RefeerenceCodesNot.Count;
                }
                return 0;
            }
        }
        /// <summary>
        /// The item is the code's Value string, not the code object.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return sM_SYS_RefeerenceCodesNot[position].Value;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // Only a fresh row is inflated; a reused row keeps its holder, so only the text is
            // reset.
            if (view == null)
            {
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.notobservedreason_dropdownitems, parent, false);
                TextView textValue = view.FindViewById<TextView>(Resource.Id.dropdowntextview);
                view.Tag = new ViewHolder() { TextValue = textValue };
            }
            (view.Tag as ViewHolder).TextValue.Text = sM_SYS_RefeerenceCodesNot[position].Value;
            return view;
        }
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return base.GetDropDownView(position, convertView, parent);
        }
    }
}
