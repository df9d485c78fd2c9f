/*
 * Presents a collection of product records as expandable groups, one header per product, each with
 * exactly one child row taken by group position from a RowBase list. Headers are filled directly
 * from the product fields rather than through GetGroup, which returns null. The group count
 * follows the product collection while child rows come from the separate list. The two must
 * therefore line up position by position for a group to open.
 */
using Android.App;
using Android.Views;
using Android.Widget;

using Java.Lang;
using Sitemaster.Controllers;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Droid.UI.Row;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sitemaster.Droid
{
    [Activity(Label = "RowReworkCSAdaptor")]
    public class RowReworkCSAdaptor : BasExpandableAdapter
    {
        Activity _mActivity;
        /// <summary>
        /// Backs GroupCount and every header, and is read by position on each GetGroupView call.
        /// </summary>
        ObservableCollection<BELRANIXProductsInfoBO> _mBELRANIXProductsInfoBO;
        List<RowBase> _mChildView;
        BaseController _mBaseController;
        BasExpandableAdapter _mBasExpandableAdapter;

        public RowReworkCSAdaptor(Activity _activity, BasExpandableAdapter basExpandableAdapter, BaseController baseController, ObservableCollection<BELRANIXProductsInfoBO> _rowNameData)
        {
            _mActivity = _activity;
            _mBaseController = baseController;
            _mBasExpandableAdapter = basExpandableAdapter;
            _mBELRANIXProductsInfoBO = _rowNameData;
            PrepareChildView();
        }

        void PrepareChildView()
        {
            _mChildView = new List<RowBase>();
        }
        /// <summary>
        /// Looks up by group position only; a position past the end of the child list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
          => _mChildView[groupPosition];

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return 1;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            // Returns null because headers read the product collection directly, so callers of
            // GetGroup get no data.
            return null;
        }

        public override int GroupCount
        {
            get { return _mBELRANIXProductsInfoBO.Count; }
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override bool HasStableIds
        {
            get { return false; }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = _mActivity.LayoutInflater.Inflate(Resource.Layout.inspection_row_product_detail_header_layout, null);
            }
            var tvNumber = (TextView)convertView.FindViewById(Resource.Id.tvRowValue);
            var tvRowHeaderName = convertView.FindViewById<TextView>(Resource.Id.tvRowHeaderName);
            var tvRowHeaderTime = convertView.FindViewById<TextView>(Resource.Id.tvRowHeaderTime);


            // Numbers follow the list position, so SC rows leave a gap. For example, products A,
            // SC, B show "#1", a blank, and "#3".
            if (_mBELRANIXProductsInfoBO[groupPosition].CoatType == "SC")
            {
                tvNumber.Text = string.Empty;
            }
            else
            {
                tvNumber.Text = "#"+(groupPosition + 1);
            }
            // Brand family detail and DFT are joined with one space; the time view is reused to
            // show the colour.
            tvRowHeaderName.Text = _mBELRANIXProductsInfoBO[groupPosition].BrandFamilyDetail + " " + _mBELRANIXProductsInfoBO[groupPosition].DFT;
            tvRowHeaderTime.Text = _mBELRANIXProductsInfoBO[groupPosition].Colour;
            ImageView ivExpandedState = (ImageView)convertView.FindViewById(Resource.Id.iv_row_expanded_state);
            if (isExpanded)
            {
                ivExpandedState.SetBackgroundResource(Resource.Mipmap.up);
            }
            else
            {
                ivExpandedState.SetBackgroundResource(Resource.Mipmap.down);
            }
            return convertView;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var childRow = _mChildView[groupPosition];
            convertView = childRow.GetView();
            // Unlike the final inspection adapter, this refreshes the row on every call, whether
            // or not its group is expanded.
            childRow.UpDateView(this);
            return convertView;
        }
    }
}
