using Android.App;
using Android.Views;

namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// The child row under a group header of the media screen's linked list: a plain container
    /// under the header.
    /// </summary>
    public class RowHull : RowBase
    {
        private View view;

        public RowHull(Activity activity)
        {
            view = activity.LayoutInflater.Inflate(Resource.Layout.row_hull, null);
        }

        public override View GetView()
        {
            return view;
        }

        public override void UpDateView(BasExpandableAdapter basExpandableAdapter)
        {
            this.basExpandableAdapter = basExpandableAdapter;
        }

        public override void DeleteRowData()
        {
        }

        public override void OnBackBtnClick()
        {
        }
    }
}
