using Sitemaster.Models;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Pop-up list of extent values under an extent field; the value picked is put in the
    /// field, whose own text handler stores it.
    /// </summary>
    public class CustomePopupMenuView
    {
        private readonly EditText extentText;
        private readonly List<SM_SYS_ReferenceCodes> extentReferenceCodes;
        private readonly Activity activity;

        public CustomePopupMenuView(EditText extentText, List<SM_SYS_ReferenceCodes> extentReferenceCodes, Activity activity)
        {
            this.extentText = extentText;
            this.extentReferenceCodes = extentReferenceCodes;
            this.activity = activity;
        }

        public void DisplayPopupMenu()
        {
            var popupMenu = new PopupMenu(activity, extentText);
            for (int i = 0; i < extentReferenceCodes.Count; i++)
            {
                popupMenu.Menu.Add(0, i, i, new Java.Lang.String(extentReferenceCodes[i].Value));
            }
            popupMenu.MenuItemClick += (sender, e) => extentText.Text = extentReferenceCodes[e.Item.ItemId].Value;
            popupMenu.Show();
        }
    }
}
