/*
 * One parameterless callback, SetCoreAssessmentOnSwitchChange, for implementers to provide.
 */
namespace Sitemaster.Droid.UI.Row
{
    public interface ICoreAssessment
    {
        void SetCoreAssessmentOnSwitchChange();
    }
}
