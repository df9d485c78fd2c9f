/*
 * Lays out one immersion-time child row for each immersed position into a LinearLayout and appends
 * the names of non-immersed positions to the parent row's text. The constructor deep-copies the
 * position list through a JSON round trip, so the children edit the copy and not the caller's
 * list. PrepareImmersionView fills the date, hour and minute field lists in the order the immersed
 * positions appear, and PopulateCopiedValue relies on that order, so it must run after
 * PrepareImmersionView. _mActualImmersionFI is indexed in step with the position list and must be
 * at least as long.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

using static Android.Views.ViewGroup;
using static System.Net.Mime.MediaTypeNames;



namespace Sitemaster.Droid
{
    [Activity(Label = "RowMultiImmersionTimeAdapter")]
    public class RowMultiImmersionTimeAdapter
    {
        private Activity _mActivity;
        public List<MultiPositionBO> _mMultiPositionList = new List<MultiPositionBO>();
        private List<ActualImmersionFI> _mActualImmersionFI;
        private List<RowBase> childView;
        private LinearLayout _mLayoutMultiPosImmersion;
        public List<TextView> _allpositionDateField = new List<TextView>();
        public List<EditText> _allHourEdit= new List<EditText>();
        public List<EditText> _allMinuteEdit = new List<EditText>();
        public CheckBox copyToallCB;
        RowImmersionAndServiceTime _rowImmersion;
        public RowMultiImmersionTimeAdapter(Activity _activity, List<MultiPositionBO> mMultiPositionList, List<ActualImmersionFI> _ActualImmersionFI, RowImmersionAndServiceTime rowImmersion)
        {
            _mActivity = _activity;
            _mActualImmersionFI = _ActualImmersionFI;
            string serialized = Newtonsoft.Json.JsonConvert.SerializeObject(mMultiPositionList);
            _mMultiPositionList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MultiPositionBO>>(serialized);
            _rowImmersion = rowImmersion;
        }

        public void CheckBoxEnableDisable()
        {
            _rowImmersion.CbEnabledDisabled();
        }
       
        public void PrepareImmersionView(LinearLayout _LayoutMultiPosImmersion)
        {
            _mLayoutMultiPosImmersion = _LayoutMultiPosImmersion;
            // Clearing the layout and the three field lists lets the view be rebuilt from scratch,
            // keeping list slots aligned with the newly created child rows.
            _mLayoutMultiPosImmersion.RemoveAllViews();
            _allHourEdit.Clear();
            _allMinuteEdit.Clear();
            _allpositionDateField.Clear();

            if (childView == null)
            {
                childView = new List<RowBase>();
            }
            childView.Clear();
            // Counts the non-immersed names already written so that ", " goes only between names.
            // For example, immersed A followed by non-immersed B and C appends "B, C".
            int nonImmersedPosCount = 0;
            for (int index = 0; index < _mMultiPositionList.Count; index++)
            {
                // Only immersed positions get a child row, so field list index j differs from
                // position index when non-immersed positions come first.
                if (_mActualImmersionFI[index].ConditionImmersed)
                {
                    RowMultiZoneImmersionServiceTime multiZoneImmersionServiceTime = new RowMultiZoneImmersionServiceTime(_mActivity, _mActualImmersionFI, _mMultiPositionList, index, _rowImmersion);
                    childView.Add(multiZoneImmersionServiceTime);
                    _allpositionDateField.Add(multiZoneImmersionServiceTime._mTxtActualImmersion);
                    _allHourEdit.Add(multiZoneImmersionServiceTime._mEdtHour);
                    _allMinuteEdit.Add(multiZoneImmersionServiceTime._mEdtMin);
                }
                else if (_rowImmersion?.txtNonImmersedPos != null)
                {
                    _rowImmersion.txtNonImmersedPos.Visibility = ViewStates.Visible;

                    if (nonImmersedPosCount > 0)
                    {
                        _rowImmersion.txtNonImmersedPos.Text += string.Format(", ");
                    }

                    _rowImmersion.txtNonImmersedPos.Text += _mMultiPositionList[index].PositionName;
                    nonImmersedPosCount++;
                }
            }
            foreach (RowBase rowServiceTime in childView)
            {
                _mLayoutMultiPosImmersion.AddView(rowServiceTime.GetView());
            }
        }
        public void PopulateCopiedValue()
        {
            // j advances only on immersed positions, mapping position index to field index. For
            // example, immersed flags true, false, true send position 2 to field 1.
            int j = 0;
            for (int i = 0; i < _mMultiPositionList.Count; i++)
            {
                if (_mActualImmersionFI[i].ConditionImmersed)
                {
                    _allpositionDateField[j].Text = Convert.ToDateTime(_mMultiPositionList[i].ActualImmersionDate).ToString(ResourceConstants.DateFormat);
                    // ActualImmersionTime.Value throws when it has no value, so every immersed
                    // position needs a time before this runs.
                    PopulateRecomendedTime(_mMultiPositionList[i].ActualImmersionTime.Value, j);
                    j++;
                }
            }
        }
        /// <summary>
        /// Writes the time as two-digit text. For example, 7 hours 5 minutes gives "07" and "05".
        /// TimeSpan.Hours excludes whole days, so 1 day 3 hours shows "03".
        /// </summary>
        void PopulateRecomendedTime(TimeSpan timeSpan, int position)
        {
            string hour = timeSpan.Hours.ToString();
            string minute = timeSpan.Minutes.ToString();
            if (hour.Length < 2)
            {
                hour = "0" + hour;
            }
            if (minute.Length < 2)
            {
                minute = "0" + minute;
            }
            _allHourEdit[position].Text = hour;
            _allMinuteEdit[position].Text = minute;
        }
    }
}
