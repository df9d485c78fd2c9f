/*
 * Builds validation notes for a recommended immersion date and time by comparing it with dates
 * derived from the last full application time. Two offsets are read through _connection. One comes
 * from the recoat-times object when the selected temperature matches its From or To temperature.
 * The other comes from the product's immersion-temperature rows for that temperature. A reference
 * code decides whether each offset counts in days or hours. Each mismatch adds the text of a FINSS
 * or FINAG reference code to the returned notes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using SQLite;
using Sitemaster.Models;

namespace Sitemaster.DataBase
{
    public partial class FIIRDL : DBHelper
    {
        public Models.BusinessModel.AGValidationNotes GetAGNotes(DateTime lastFullApplicationTime, long selectedTemp, Sitemaster.Models.BusinessModel.RecoatTimesBO minRecoatTimesBo,DateTime recomImmersionDate,TimeSpan recomImmersionTime)
        {
            // Collects note texts in order: the FINSS text first, then the FINAG text, each added
            // at most once.
            List<string> noteslist = new List<string>();
            try
            {
                DateTime? newRecomDate = null;
                DateTime? calImmersionDateTo = null;
                DateTime? calImmersionDateFrom = null;


                 
                string finss = "";
                string finag = "";
                bool invalidFlag = false;
                bool invalidAg = false;

                var notes = new Models.BusinessModel.AGValidationNotes();
               
                // Rebuilds the recommended moment from the date's midnight plus only the hour and
                // minute parts of the time, so seconds are dropped; 14:30:45 gives that date at
                // 14:30.
                DateTime recomDateTime = recomImmersionDate.Date;
                recomDateTime = recomDateTime.AddHours(recomImmersionTime.Hours);
                newRecomDate = recomDateTime.AddMinutes(recomImmersionTime.Minutes);

                //1. calculated immersion date from.
                if (selectedTemp == minRecoatTimesBo.MinImmersionTimeFrom && !string.IsNullOrEmpty(minRecoatTimesBo.MinImmersionFromValueString))
                {
                    // Convert.ToInt64 throws on non-numeric text; the exception reaches the catch
                    // block and is thrown again to the caller.
                    long minImmersionTimeFrom = Convert.ToInt64(minRecoatTimesBo.MinImmersionFromValueString);

                    var minImmersionTimeFromValUnit = minRecoatTimesBo.MinImmersionTimeFromValueUnit;
                    var minImmersionTimeFromValue = _connection.Table<SM_SYS_ReferenceCodes>().Where((a) => a.ReferenceCodeId == minImmersionTimeFromValUnit && a.IsDeleted == false).Select(a => a.ReferenceCode).ToList().FirstOrDefault();

                    // The unit's reference code picks the arithmetic: "Timed" adds whole days,
                    // "Timeh" adds hours, and any other code leaves the From date null so no FINSS
                    // check runs.
                    if (minImmersionTimeFromValue == "Timed")
                    {
                        calImmersionDateFrom = lastFullApplicationTime.AddDays(minImmersionTimeFrom);

                    }
                    else if (minImmersionTimeFromValue == "Timeh")
                    {
                        calImmersionDateFrom = lastFullApplicationTime.AddHours(minImmersionTimeFrom);

                    }
                }
                else if (selectedTemp == minRecoatTimesBo.MinImmersionTimeTo && !string.IsNullOrEmpty(minRecoatTimesBo.MinImmersionToValueString))
                {
                    long minImmersionTimeTo = Convert.ToInt64(minRecoatTimesBo.MinImmersionToValueString);

                    var minImmersionTimeToValUnit = minRecoatTimesBo.MinImmersionTimeToValueUnit;
                    var minImmersionTimeToValue = _connection.Table<SM_SYS_ReferenceCodes>().Where((a) => a.ReferenceCodeId == minImmersionTimeToValUnit && a.IsDeleted == false).Select(a => a.ReferenceCode).ToList().FirstOrDefault();

                    if (minImmersionTimeToValue == "Timed")
                    {
                        calImmersionDateFrom = lastFullApplicationTime.AddDays(minImmersionTimeTo);

                    }
                    else if (minImmersionTimeToValue == "Timeh")
                    {
                        calImmersionDateFrom = lastFullApplicationTime.AddHours(minImmersionTimeTo);

                    }
                }

                //2. calculated immersion date to.
                var mainCoatsId = minRecoatTimesBo.MainSystemCoatsId;
                // Takes the MasterProductId of the first non-deleted product row for the main
                // system coat; with no row it is the default value, and then the temperature query
                // below matches only rows with that product id.
                long? productIdValue = _connection.Table<SM_SS_Products>().Where(a => a.MainSystemCoatId == mainCoatsId && a.IsDeleted == false).ToList().Select(a => a.MasterProductId).FirstOrDefault();

                var minImmersionType = "";

                var minImmersionTypeId = minRecoatTimesBo.MinImmersionType;

                bool IsSerViceImmersionFlag = false;
                minImmersionType = _connection.Table<SM_SYS_ReferenceCodes>().Where((a) => a.ReferenceCodeId == minImmersionTypeId && a.IsDeleted == false).Select(a => a.ReferenceCode).ToList().FirstOrDefault();
                // Any code other than "Service" leaves the flag false, so it is treated the same
                // as "Immersion".
                if (minImmersionType == "Service")
                {
                    IsSerViceImmersionFlag = true;
                }
                else if (minImmersionType == "Immersion")
                {
                    IsSerViceImmersionFlag = false;
                }

                // Loads only the temperature rows for this product with the matching service or
                // immersion flag.
                var tempList = _connection.Table<Models.DBModels.SM_MD_ProductsImmersionTemperature>().Where((a) => a.ProductId == productIdValue && a.isServiceImmersionFlag == IsSerViceImmersionFlag).ToList();
                
                foreach (var temp in tempList)
                {
                    // Only the first row whose temperature equals the selected one is used; the
                    // break after an unknown unit stops the loop and leaves the To date null.
                    if (temp.Temperature == selectedTemp)
                    {
                        long immersionTempValue = Convert.ToInt64(temp.TemperatureValue);

                        var agMinImmersionValUnit = temp.TemperatureUnit;
                        var agMinImmersionValue = _connection.Table<SM_SYS_ReferenceCodes>().Where((a) => a.ReferenceCodeId == agMinImmersionValUnit).Select(a => a.ReferenceCode).ToList().FirstOrDefault();

                        if (agMinImmersionValue == "Timed")
                        {
                            calImmersionDateTo = lastFullApplicationTime.AddDays(immersionTempValue);
                            break;
                        }
                        else if (agMinImmersionValue == "Timeh")
                        {
                            calImmersionDateTo = lastFullApplicationTime.AddHours(immersionTempValue);
                            break;
                        }
                        break;
                    }
                }
                 
               
                if (calImmersionDateFrom != null)
                {
                    // Exact equality is required, so a recommended time either earlier or later
                    // than the derived From date raises FINSS.
                    if (newRecomDate.Value != calImmersionDateFrom.Value)
                    {
                        invalidFlag = true;
                    }
                }
                if (calImmersionDateTo != null)
                {
                    if (newRecomDate.Value != calImmersionDateTo.Value)
                    {
                        invalidAg = true;

                        // Only an early recommendation also returns the derived date. If the last
                        // application is at time T with 7 "Timed", the To date is T plus 7 days. T
                        // plus 5 days sets AgInvalidFlag and that date. T plus 8 days only adds
                        // the FINAG note.
                        if ((newRecomDate.Value) < (calImmersionDateTo.Value))
                        {
                            notes.AgInvalidFlag = true; 
                             notes.AgCalApplicationDate = calImmersionDateTo.Value;
                            
                        }
                    }
                }


                if (invalidFlag == true)
                {
                    // The note text is the Value column of the non-deleted FINSS reference-code
                    // row, not the code itself.
                    finss = _connection.Table<SM_SYS_ReferenceCodes>().Where((d) => d.ReferenceCode == "FINSS" && d.IsDeleted == false).Select(a => a.Value).ToList().FirstOrDefault();
                    noteslist.Add(finss);
                }
                if (invalidAg == true)
                {
                    finag = _connection.Table<SM_SYS_ReferenceCodes>().Where((d) => d.ReferenceCode == "FINAG" && d.IsDeleted == false).Select(a => a.Value).ToList().FirstOrDefault();
                    noteslist.Add(finag);
                }
                notes.AgNotesList = noteslist;
                return notes;
            }
            catch (Exception ex)
            {
                // Passes any failure from the database or the conversions on to the caller instead
                // of returning partial notes.
                throw ex;
            }
        }
    }
}
