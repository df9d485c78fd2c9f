/*
 * Turns an extent entered as text into fields of a business object. If the text equals the Value
 * of an entry in the reference-code list, that entry's ReferenceCodeId is stored; otherwise the
 * text is read as a decimal and stored in a separate numeric field. The search uses an ordinal,
 * case-sensitive comparison and stops at the first match. Each overload changes the object it is
 * given and returns that same object. The overloads differ in how they treat empty input and text
 * that is not a number.
 */
using System;
using System.Collections.Generic;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.Utils
{
    public class ReferenceCodeCheck
    {
        /// <summary>
        /// ExtentCode and NoFoulingExtentType are cleared first, so empty input returns the object
        /// with both null. A null value throws on the Equals call.
        /// </summary>
        public InspectionFindingsBO CheckExtentInArray(InspectionFindingsBO inspectionFindingsBO, string value, List<SM_SYS_ReferenceCodes> Extent)
        {
            bool Check = false;
            int index = 0;
            inspectionFindingsBO.ExtentCode = null;
            inspectionFindingsBO.NoFoulingExtentType = null;

            if (value.Equals(""))
            {
                return inspectionFindingsBO;
            }

            for (int k = 0; k < Extent.Count; k++)
            {
                // Example: with an entry whose Value is "A", the value "A" sets ExtentCode to that
                // entry's ReferenceCodeId. The value "12.5" matches nothing and is stored as 12.5
                // in NoFoulingExtentType.
                if (Extent[k].Value.Equals(value))
                {
                    Check = true;
                    index = k;
                    break;
                }
                else
                {
                    Check = false;
                }
            }

            if (Check)
            {
                inspectionFindingsBO.ExtentCode = Extent[index].ReferenceCodeId;
                inspectionFindingsBO.NoFoulingExtentType = null;
            }
            else
            {
                try
                {
                    // decimal.Parse uses the current culture, so whether "12,5" or "12.5" parses
                    // depends on the device settings. A failed parse leaves the field null.
                    inspectionFindingsBO.NoFoulingExtentType = decimal.Parse(value);
                }
                catch
                {
                    inspectionFindingsBO.NoFoulingExtentType = null;
                }
            }
            return inspectionFindingsBO;
        }

        //craeted to find step extent
        public StepExtentBO CheckStepExtentInArray(StepExtentBO stepExtentBO, string value, List<SM_SYS_ReferenceCodes> Extent)
        {
            bool Check = false;
            int index = 0;
            stepExtentBO.ActualExtent = null;
            stepExtentBO.OtherExtent = null;

            // Unlike the other overloads, this one treats null the same as empty, and
            // IsActualExtentNullOrEmpty records which path was taken.
            if (String.IsNullOrEmpty(value))
            {
                stepExtentBO.IsActualExtentNullOrEmpty = true;
                return stepExtentBO;
            }
            else
            {
                stepExtentBO.IsActualExtentNullOrEmpty = false;
            }
            for (int k = 0; k < Extent.Count; k++)
            {
                if (Extent[k].Value.Equals(value))
                {
                    Check = true;
                    index = k;
                    break;
                }
                else
                {
                    Check = false;
                }
            }

            if (Check)
            {
                stepExtentBO.ActualExtent = Extent[index].ReferenceCodeId;
                stepExtentBO.OtherExtent = null;
            }
            else
            {
                decimal exten;
                // TryParse leaves 0 on failure, so unreadable text stores 0 in OtherExtent, where
                // the other overloads store null.
                decimal.TryParse(value,out exten);
                stepExtentBO.OtherExtent = exten;

            }
            return stepExtentBO;
        }

        //craeted to find step extent
        public BELRANIXProductsInfoBO CheckStepExtentInArray(BELRANIXProductsInfoBO belraNixProductsInfoBO, string value, List<SM_SYS_ReferenceCodes> Extent)
        {
            bool Check = false;
            int index = 0;
            belraNixProductsInfoBO.ActualExtent = null;
            belraNixProductsInfoBO.OtherExtent = null;

            // Handled the same way as the InspectionFindingsBO overload, but a match writes
            // ActualExtent and a number writes OtherExtent.
            if (value.Equals(""))
            {
                return belraNixProductsInfoBO;
            }

            for (int k = 0; k < Extent.Count; k++)
            {
                if (Extent[k].Value.Equals(value))
                {
                    Check = true;
                    index = k;
                    break;
                }
                else
                {
                    Check = false;
                }
            }

            if (Check)
            {
                belraNixProductsInfoBO.ActualExtent = Extent[index].ReferenceCodeId;
                belraNixProductsInfoBO.OtherExtent = null;
            }
            else
            {
                try
                {
                    belraNixProductsInfoBO.OtherExtent = decimal.Parse(value);
                }
                catch
                {
                    belraNixProductsInfoBO.OtherExtent = null;
                }
            }
            return belraNixProductsInfoBO;
        }
        /// <summary>
        /// This overload does not clear ExtentId and OtherExtent up front; each branch sets them
        /// itself. ExtentText is set to the empty input on the empty path, cleared on the number
        /// path, and left as it was on a match.
        /// </summary>
        public BELRANIXSurfacePrepMethodBO CheckStepExtentInArray(BELRANIXSurfacePrepMethodBO belraNixProductsInfoBO, string value, List<SM_SYS_ReferenceCodes> Extent)
        {
            bool Check = false;
            int index = 0;

            if (value.Equals(""))
            {
                belraNixProductsInfoBO.ExtentId = null;
                belraNixProductsInfoBO.OtherExtent = null;
                belraNixProductsInfoBO.ExtentText = value;
                return belraNixProductsInfoBO;
            }

            for (int k = 0; k < Extent.Count; k++)
            {
                if (Extent[k].Value.Equals(value))
                {
                    Check = true;
                    index = k;
                    break;
                }
                else
                {
                    Check = false;
                }
            }

            if (Check)
            {
                belraNixProductsInfoBO.ExtentId = Extent[index].ReferenceCodeId;
                belraNixProductsInfoBO.OtherExtent = null;
            }
            else
            {
                try
                {
                    belraNixProductsInfoBO.ExtentId = null;
                    belraNixProductsInfoBO.ExtentText = string.Empty;
                    belraNixProductsInfoBO.OtherExtent = decimal.Parse(value);
                }
                catch
                {
                    belraNixProductsInfoBO.OtherExtent = null;
                }
            }
            return belraNixProductsInfoBO;
        }

    }
}
