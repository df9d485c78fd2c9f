namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// Page counter of the inspection progress pager: the page shown when its tabs were built.
    /// </summary>
    public class HLVHullFragment
    {
        public static int count;
    }
}
