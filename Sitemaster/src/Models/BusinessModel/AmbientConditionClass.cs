/*
 * Pairs an ambient conditions view with an integer index value.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class AmbientConditionClass
    {
        public int indexValue { get; set; }
        public AmbientConditionsBO ambientConditionView { get; set; }
    }
}
