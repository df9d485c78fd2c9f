/*
 * Fills in the missing values of one ambient-conditions record (dew point, relative humidity, and
 * the gap between steel temperature and dew point) from whichever readings it already holds. It
 * also marks each immersion record as immersed or not, and adds recoat and full-system application
 * details to the immersed ones. Both methods change the objects they are given and return those
 * same objects.
 */
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class FIIRDL : DBHelper
    {
        public static AmbientConditionsBO CalculateAmbientConditions(AmbientConditionsBO param, bool dewpointCalcFlag)
        {
            try
            {
                // The computed branch runs only when humidity is present and the flag is set. With
                // the flag clear and both dew point and steel temperature present, the stored dew
                // point is used as it is. Every other case, including a null humidity, falls
                // through to the wet-bulb branch.
                if (param.RelHumidity != null && dewpointCalcFlag != false)
                {
                    decimal? RH = param.RelHumidity; decimal? DB = param.DryBulbTemp; decimal? WB = param.WetBulbTemp;

                    // A negative humidity has no logarithm, so the dew point is set to 0.
                    if (RH < 0) { param.DewPoint = 0; }
                    else
                    {
                        // Dew point = 237.3·H/(1−H), where H = (ln(RH/100) +
                        // 17.27·DB/(237.3+DB))/17.27. For RH 100 and DB 20: A=0, H≈0.07773,
                        // M≈18.445/0.92227≈20, so the dew point equals the dry-bulb temperature.
                        var A = Convert.ToDecimal(Math.Log(Convert.ToDouble(RH / 100)));
                        var B = Convert.ToDecimal(17.27);
                        var C = B * DB;
                        var D = Convert.ToDecimal(237.3);
                        var E = D + DB;
                        var F = A + (C / E);
                        var G = Convert.ToDecimal(17.27);
                        var H = F / G;
                        var J = Convert.ToDecimal(237.3);
                        var K = H * J;
                        var L = 1 - H;
                        var M = K / L;

                        param.DewPoint = M;
                    }
                    // Math.Round with no digits rounds to a whole degree, with midpoints going to
                    // the even number. DeltaTemp is then taken from this rounded value.
                    param.DewPoint = Convert.ToDecimal(Math.Round(Convert.ToDouble(param.DewPoint)));
                    if (param.SteelTemp != null)
                    {
                        param.DeltaTemp = (param.SteelTemp - param.DewPoint);
                    }
                 
                }

                else if (param.DewPoint != null && param.SteelTemp != null && dewpointCalcFlag == false)
                {
                    param.DeltaTemp = (param.SteelTemp - param.DewPoint);
                }
                else
                {
                    var tw = param.WetBulbTemp;
                    var t = param.DryBulbTemp;
                    var C0 = Convert.ToDecimal(0.66875);
                    var c = Convert.ToDecimal(17.502);
                    var c1 = Convert.ToDecimal(240.97);
                    var c2 = Convert.ToDecimal(.00115);

                    // fsl and fsm apply 6.112·exp(17.502·t/(240.97+t)) to the dry-bulb and
                    // wet-bulb temperatures. A null temperature becomes 0 through
                    // GetValueOrDefault.
                    var fsl = (Convert.ToDouble(6.112) * Math.Exp(Convert.ToDouble((c * t).GetValueOrDefault() / (c1 + t).GetValueOrDefault())));
                    var fsm = (Convert.ToDouble(6.112) * Math.Exp(Convert.ToDouble((c * tw).GetValueOrDefault() / (c1 + tw).GetValueOrDefault())));
                    // ew subtracts from fsm a term that grows with the gap between dry bulb and
                    // wet bulb.
                    decimal? fws = C0 * (1 + (c2 * tw).GetValueOrDefault()) * (t - tw); decimal? ew = Convert.ToDecimal(fsm) - fws;

                    // Humidity is ew as a percentage of fsl. With equal dry and wet bulbs, fws is
                    // 0 and ew equals fsl, so RH is 100.
                    var RH = (ew * 100) / Convert.ToDecimal(fsl);
                    if (RH < 0) { param.DewPoint = 0; }
                    else
                    {
                        var A = Convert.ToDecimal(Math.Log(Convert.ToDouble(RH / 100)));
                        var B = Convert.ToDecimal(17.27);
                        var C = B * t;
                        var D = Convert.ToDecimal(237.3);
                        var E = D + t; var F = A + (C / E);
                        var G = Convert.ToDecimal(17.27);
                        var H = F / G; var J = Convert.ToDecimal(237.3);
                        var K = H * J; var L = 1 - H; var M = K / L; param.DewPoint = M;
                    }

                    // The derived humidity is stored to one decimal place, even when it is
                    // negative and the dew point was forced to 0.
                    param.RelHumidity = Convert.ToDecimal(Math.Round(Convert.ToDouble(RH),1));
                    param.DewPoint = Convert.ToDecimal(Math.Round(Convert.ToDouble(param.DewPoint)));
                    if (param.SteelTemp != null)
                    {
                        param.DeltaTemp = (param.SteelTemp - param.DewPoint);
                    }

                }

                return param;

            }
            catch (Exception ex) { throw ex; }
        }

        public static List<ActualImmersionFI> RetrieveDataForActualImmersion(List<ActualImmersionFI> objImmersionData)
        {
            // The project id comes from the first record and is applied to every record in the
            // list.
            long projectId = objImmersionData.Select(a => a.ProjectId).FirstOrDefault();
            foreach (ActualImmersionFI data in objImmersionData)
            {
                data.ConditionImmersed = GetImmersionPosition(data.IRSysPosId);
                // Non-immersed records keep their existing recoat and application-date values.
                if (data.ConditionImmersed)
                {
                    data.recoatTimeDetails = getminImmersionSections(projectId, data.IRSysPosId);
                    data.FullApplicationSystemDate = RetrieveFullSystemApplicationData(data.IRSysPosId, projectId, data.ZoneList, data.inspectionRecordsId);
                }


            }
            return objImmersionData;
        }
    }
}
