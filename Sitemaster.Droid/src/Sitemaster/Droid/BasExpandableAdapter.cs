namespace Sitemaster.Droid
{
    /// <summary>
    /// Base of the record screens' expandable list adapters; the rows get it back in UpDateView.
    /// </summary>
    public abstract class BasExpandableAdapter : BaseExpandableListAdapter
    {
    }
}
