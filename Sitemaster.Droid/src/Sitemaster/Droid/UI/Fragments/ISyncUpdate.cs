/*
 * Callback passing an SM_Mob_IndexProjects to an implementer's UpdateView.
 */
using Sitemaster.Models;

namespace Sitemaster.Droid.UI.Fragments
{
    public interface ISyncUpdate
    {
        void UpdateView(SM_Mob_IndexProjects sM_Mob_IndexProjects);
    }
}
