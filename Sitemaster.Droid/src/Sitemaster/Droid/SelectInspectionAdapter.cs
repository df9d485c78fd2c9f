/*
 * Lists inspection record names under a leading "Select" row, so the list is one entry longer than
 * the records.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;

namespace Sitemaster.Droid
{
    [Activity(Label = "SelectInspectionAdapter")]
    public class SelectInspectionAdapter : BaseAdapter
    {
        List<InspectionRecordBO> _mInspectionRecordBOs;
        public SelectInspectionAdapter(List<InspectionRecordBO> _InspectionRecordBOs)
        {
            this._mInspectionRecordBOs = _InspectionRecordBOs ;

        }
        public override int Count
        {
            get
            {
                // One extra row for the "Select" entry at position 0.
                return _mInspectionRecordBOs.Count+1;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // The position serves as the item, so callers map it back to a record themselves.
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            

                if (view == null)
                {
                    view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.SelectInspectionRows, parent, false);
                }
                var nametv = view.FindViewById<TextView>(Resource.Id.tv_recordname);
                // Position 0 is the placeholder; position p shows record p-1. Example: with three
                // records, Count is 4, and position 2 shows the record at index 1.
                if (position == 0)
                {
                    nametv.Text = "Select";
                }
                else
                {
                    
                    nametv.Text = _mInspectionRecordBOs[position-1].RecordName;
                }
            
            return view;
        }
    }
}
