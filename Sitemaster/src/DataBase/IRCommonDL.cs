/*
 * Maps the current project's vessel length overall to a hull division count from 1 to 4, using
 * dimensions fetched for the project id held in DataFlowClass.
 */
using SQLite;
using Sitemaster.Utility;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        private Models.SM_Mob_UserDetails sM_Mob_UserDetails;
        public IRCommonDL()
        {
            // Each instance gets its own user details object when constructed.
            sM_Mob_UserDetails = new Models.SM_Mob_UserDetails();
        }
        public static int HullDivNos = 0;
        public static int GetHullDivisionNum()
        {
            var vesselDim = Controllers.HLV_LLVController.GetLOAAndDraught(DataFlowClass.ProjectId);
            // Stays 1 when no dimensions are found for the project.
            int divisionno = 1;

            if (vesselDim != null)
            {
                if (vesselDim.LengthOverall <= 100)
                {
                    divisionno = 1;
                }
                else if (vesselDim.LengthOverall > 100 && vesselDim.LengthOverall <= 250)
                {
                    divisionno = 2;
                }
                else if (vesselDim.LengthOverall > 250 && vesselDim.LengthOverall <= 350)
                {
                    divisionno = 3;
                }
                else
                {
                    // Lengths above 350 give 4; for example, 300 falls in the third band and gives
                    // 3.
                    divisionno = 4;
                }
            }
            return  divisionno;
        }
    }
}
