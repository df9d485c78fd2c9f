/*
 * Shows one rework detail row for a product inside a linear layout. OnCreateView inflates the
 * layout and keeps its container, then each OnResume builds a new RowReworkFCSSub from the stored
 * controller and product and adds its view there. GetRowReworkFCSSub exposes the latest row to
 * callers. A fragment made with the empty constructor has no controller, so its layout stays
 * empty.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Models.BusinessModel;
using Fragment = AndroidX.Fragment.App.Fragment;
using Sitemaster.Controllers;

namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// Hosts a single product detail row, rebuilt on every resume.
    /// </summary>
    public class ProductDetailFragment : Fragment
    {
        public ProductDetailFragment()
        {
        }

        /// <summary>
        /// Stores the product and controller that AddViewDetail passes to the row; the empty
        /// constructor leaves both null.
        /// </summary>
        public ProductDetailFragment(BELRANIXProductsInfoBO _BELRANIXProductsInfoBO, BaseController _BaseController)
        {
            _mBELRANIXProductsInfoBO = _BELRANIXProductsInfoBO;
            _mBaseController = _BaseController;
        }

        private LinearLayout _mLayoutDetail;
        private BELRANIXProductsInfoBO? _mBELRANIXProductsInfoBO;
        private BaseController? _mBaseController;
        private View? _mProductDetailView;
        private RowReworkFCSSub? rowReworkFCSSub;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Without a controller there is no has-changed flag to protect, so the layout is
            // inflated directly.
            if (_mBaseController == null)
            {
                _mProductDetailView = inflater.Inflate(Resource.Layout.fragment_productdetail, container, false);
                _mLayoutDetail = _mProductDetailView.FindViewById<LinearLayout>(Resource.Id.pdfDetailActivity);
                return _mProductDetailView;
            }
            // Inflating the view must not change the controller's has-changed flag, so it is saved
            // first and restored after.
            var isadded = _mBaseController.GetHasChangedFromBaseController();
            _mProductDetailView = inflater.Inflate(Resource.Layout.fragment_productdetail, container, false);
            _mLayoutDetail = _mProductDetailView.FindViewById<LinearLayout>(Resource.Id.pdfDetailActivity);
            _mBaseController.UpdateHasChanged(isadded);
            return _mProductDetailView;
        }

        public override void OnResume()
        {
            base.OnResume();
            AddViewDetail();
        }

        public void AddViewDetail()
        {
            // Clears old rows first so repeated resumes do not stack duplicate detail rows.
            _mLayoutDetail.RemoveAllViews();
            // Returns after clearing, so a fragment without a controller shows an empty layout
            // instead of a stale row.
            if (_mBaseController == null)
                return;
            rowReworkFCSSub = new RowReworkFCSSub(Activity, _mBaseController, _mBELRANIXProductsInfoBO);
            rowReworkFCSSub.UpDateView(null);
            _mLayoutDetail.AddView(rowReworkFCSSub.GetView());
        }

        /// <summary>
        /// Returns null until the first resume has run AddViewDetail, and afterwards the row from
        /// the most recent resume.
        /// </summary>
        public RowReworkFCSSub GetRowReworkFCSSub()
        {
            return rowReworkFCSSub;
        }
    }
}
