/*
 * Fixed float scale factors: 0.5 for hull and 0.4 for tank.
 */
namespace Sitemaster.Droid.UI.Fragments
{
    static class ConstantScaleFactor
    {
        public const float hullScaleFactor = 0.5f;
        public const float tankScaleFactor = 0.4f;
    }
}
