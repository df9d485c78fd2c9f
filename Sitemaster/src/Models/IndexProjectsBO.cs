/*
 * Adds two read-only values to the project index row, both computed from inherited fields: a sort
 * rank taken from the Role text and a flag for whether LastSynced was ever set.
 */
using SQLite;
using System;

namespace Sitemaster.Models
{
    /// <summary>
    /// Create For Project Report- 644
    /// This is the BO of SM_Mob_IndexProjects
    /// </summary>
    public class IndexProjectsBO : SM_Mob_IndexProjects
    {
        
        public int RoleSortSequence
        {
            get {

                // Matching ignores case but not spacing: "lca, tsm" gives 2, while "LCA,TSM", an
                // empty string or any unlisted text gives 6. Role must not be null, because
                // ToUpper is called on it.
                switch (this.Role.ToUpper())
                {
                    case "LCA":
                        return 1;                        
                    case "LCA, TSM":
                        return 2;
                    case "CO-CA":
                        return 3;
                    case "CO-CA, TSM":
                        return 4;
                    case "TSM":
                        return 5;
                    case "":
                        return 6;
                    default:
                        return 6;
                }
            }
        }

        public bool IsSynced
        {
            get {
                // Year 1 is the year of a DateTime left at its default, so a LastSynced that was
                // never assigned counts as not synced.
                if (LastSynced.Year == 1)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
