using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Details of one rework coating product of the record in mBaseController: the product at
    /// SELECTED_INDEX of its product list, shown by a ProductDetailFragment.
    /// </summary>
    [Activity(Label = "ProductsDetailActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProductsDetailActivity : AppCompatActivity
    {
        public const string SELECTED_INDEX = "SELECTED_INDEX";
        public static BaseController mBaseController;
        public ErrorMessageManagement errorMessageManagement;
        private TextView txtErrorView;
        private Button btnDelete;
        private RowBase selectedRow;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_products_detail);
            txtErrorView = FindViewById<TextView>(Resource.Id.txtError);
            btnDelete = FindViewById<Button>(Resource.Id.btnDelete);
            btnDelete.Click += (sender, e) =>
            {
                selectedRow?.DeleteRowData();
                DeletePhotoFromIR(null, 0);
            };
            FindViewById<Button>(Resource.Id.btnGoBack).Click += (sender, e) => Finish();
            var product = mBaseController.sM_IR_InspectionRecords.ProductInfo[Intent.GetIntExtra(SELECTED_INDEX, 0)];
            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.productDetailContainer, new ProductDetailFragment(product, mBaseController)).Commit();
        }

        /// <summary>
        /// A row reports how many of its entries are selected; while any are, Delete is shown and
        /// removes them from that row.
        /// </summary>
        public void DeletePhotoFromIR(RowBase row, int selectedCount)
        {
            selectedRow = selectedCount > 0 ? row : null;
            btnDelete.Visibility = selectedCount > 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        public void ShowErrorView(string message)
        {
            txtErrorView.Text = message;
            txtErrorView.Visibility = ViewStates.Visible;
        }

        public void HideErrorView()
        {
            txtErrorView.Visibility = ViewStates.Gone;
        }
    }
}
