/*
 * Adapter that shows the Value of each reference code as one text row taken from the
 * TemplateImperfections layout. GetView always returns a TextView. On a first call it is the text
 * view found in the freshly inflated layout. With a recycled view, that view is cast to TextView
 * and relabelled.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Sitemaster.Models;
using System.Collections.Generic;

namespace Sitemaster.Droid.UI.Adaptors
{
    public class FoulingTypeAdapter : BaseAdapter
    {

        Context context;
        /// <summary>
        /// Replaced by the constructor's list. Count reads it directly, so that list must not be
        /// null.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> lstReferenceCode = new List<SM_SYS_ReferenceCodes>();


        public FoulingTypeAdapter(Context c, List<SM_SYS_ReferenceCodes> _lstReferenceCode)
        {
            context = c;
            lstReferenceCode = _lstReferenceCode;
        }

        public override int Count { get { return lstReferenceCode.Count; } }

        public override Java.Lang.Object GetItem(int position)
        {
            // Items are not exposed here: every position yields null and id 0, so a selected item
            // has to be read from lstReferenceCode by index.
            return null;
        }

        public override long GetItemId(int position)
        {
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A new layout is inflated on every call. When a view comes back it is reused,
            // and its text is set for the current row.
            View view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.TemplateImperfections, parent, false);
            TextView txtview = view.FindViewById<TextView>(Resource.Id.txtFoulingType);
            if (convertView == null)
            {  
                txtview.Text = lstReferenceCode[position].Value;
            }
            else
            {
                // Assumes any recycled view is a TextView, which holds for views this method
                // returned earlier.
                txtview = (TextView)convertView;
                txtview.Text = lstReferenceCode[position].Value;
            }

            return txtview;
        }
    }
}
