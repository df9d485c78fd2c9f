/*
 * One callback, Deleted_IR, that hands implementers a single integer.
 */
namespace Sitemaster.Droid
{
    public interface DeleteIR_Interface
    {
        void Deleted_IR(int indexes);
    }
}
