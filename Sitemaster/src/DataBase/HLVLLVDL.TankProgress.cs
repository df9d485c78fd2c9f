/*
 * Computes progress figures for tank positions in a project through the shared _connection.
 * GetLatesttSiteSpecs finds the newest revision and sequence of each site spec.
 * CalculateProgressforTanksHLVLLV then feeds those ids into its schedule query. For each position
 * row that the tank query returns, it fills in the site spec names, the schedule progress, the
 * feedback and creating companies, and four document-pack progress pairs (R, C, CD, RIC), each a
 * done/total sum. A second pass sets the inspection point sort order, and
 * UtilDL.GetOrderedTankList orders the rows before they are returned.
 */
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using Sitemaster.Models;
using SQLiteNetExtensions.Extensions;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {

        /// <summary>
        /// This method return latest Sitespecs of a project
        /// </summary>
        public static List<long> GetLatesttSiteSpecs(long projectId)
        {
            // Both reads filter on the same project, so every row checked in the loop below has a
            // group in list. The result can hold more than one id per group when several rows
            // share the highest revision and sequence. It is empty when the project has no rows.
            try
            {
                List<long> latestSiteSpecs = new List<long>();
                // A row is kept only if it holds the highest revision of its group and the highest
                // sequence among that group's rows of that revision. For example, rows
                // (rev 1, seq 5) and (rev 2, seq 3) keep the (rev 2, seq 3) row.
                var list = _connection.Table<SM_SS_SiteSpecMenu>().Where((a) => a.ProjectId == projectId)
                     .GroupBy((x) => x.SiteSpecMainId)
                     .Select((a) => new { SiteSpecMainId = a.Key, RevisionNumber = a.Max((c) => c.RevisionNumber), SequenceNumber = a.Where((c) => c.RevisionNumber == a.Max((x) => x.RevisionNumber)).Max((c) => c.SequenceNumber) }).ToList();

                // The table is read a second time to recover SiteSpecId, which the grouped
                // projection above does not carry.
                foreach (SM_SS_SiteSpecMenu ss in _connection.Table<SM_SS_SiteSpecMenu>().Where((a) => a.ProjectId == projectId).ToList())
                {
                    // A row must match its group on all three values. For example, if group 7 has
                    // a best of (rev 2, seq 3), a row with (rev 2, seq 1) fails the sequence check
                    // and is skipped.
                    if (list.Any((x) => (x.SiteSpecMainId == ss.SiteSpecMainId && x.RevisionNumber == ss.RevisionNumber && x.SequenceNumber == ss.SequenceNumber)))
                    {
                            latestSiteSpecs.Add(ss.SiteSpecId);
                            
                        
                    }
                }
                return latestSiteSpecs;

            }
            catch (Exception Ex)
            {
                // Any failure in either read is rethrown, so the caller receives the exception
                // rather than a partial list.
                throw Ex;
            }
        }

        /// <summary>
        /// Returns an empty list when the gating query yields null or no tank rows come back.
        /// Otherwise each Applicablebo row is filled in place and the ordered result is returned.
        /// Only the first entry of positionList selects the position for the first tank query.
        /// </summary>
        public async static Task<List<BELRANIXProgressBO>> CalculateProgressforTanksHLVLLV(long projectId, long posGroup, List<long?> positionList, long IRSysPosId)
        {
            List<BELRANIXProgressBO> tankList = new List<BELRANIXProgressBO>();

            // These ids are computed once and joined into the IN list of the schedule query for
            // every tank.
            List<long> latestSSPP = GetLatesttSiteSpecs(projectId);

            // Groups the non-deleted site spec rows of the project by main id and revision and
            // takes the top sequence of each group. projectId is inserted at {0} through
            // string.Format.
            string siteSpecSQLorder = @"SELECT S.SM_SiteSpecMainID SiteSpecMainId,	 s.RevisionNumber RevisionNumber,	 MAX(s.SequenceNumber) SequenceNumber
FROM SM_SS_SiteSpecMenu S
WHERE S.IsDeleted != 1 AND S.ProjectId = {0}
GROUP BY S.SiteSpecMainId,s.RevisionNumber";


            // Only the null check on this result is used; its rows are not kept.
            if (_connection.Query<Applicablebo>(string.Format(siteSpecSQLorder, projectId)) != null)
            {

                // Placeholders: {1} is the project, {2} the position group and {3} the position
                // id. TOP 1 limits this first query to one row. The same text is reused below with
                // TOP 1 removed.
                string sqlForTankList = @"SELECT DISTINCT TOP 1
                    w.[SM_IRsysPosID]s1,
                    w.[SM_positionActualID]
                FROM  
                    SM_IRsysPositionMenu  w
                INNER JOIN 
                    SM_position m ON w.SM_positionActualID = m.SM_PositionActualID
                INNER JOIN
	                SM_SS_PackagesRipPonts ss ON ss.BriefingExplanation = m.PositionName AND m.SM_Project = ss.ProjectID
                INNER JOIN 
                    SM_SS_SiteSpecMenu
                    su
                    ON su.SM_SiteSpecID = ss.SM_SS_SiteSpecId                     
                Left JOIN 
                    SM_SS_PackagesRipPontsInspectionPoint ON ss.PackageRipPointId =SM_SS_PackagesRipPontsInspectionPoint.PackageRipPointId
                WHERE
                    w.SM_irSysPosGategoryID= {2} AND
                    ( w.SM_PositionActualID = {3} ) 
                    AND m.SM_Project = {1} 
                    AND ss.IsDeleted !=1
                    AND ss.ProjectId={1}
                    AND m.IsDeleted!=1 AND ss.PackageId=m.PackageId AND ss.InspectionPointId=m.InspectionPointId";





                // When positionList is null or empty, 0 is passed as the position id, and
                // otherwise its first element is passed. The ternary checks for null first, so the
                // null-conditional index never sees a null list.
                var tanksAssignedto = _connection.Query<Applicablebo>(string.Format(sqlForTankList, GetDBHelper().GetUserDetails().EmployeeId, projectId, posGroup, (positionList == null || positionList.Count <= 0) ? 0 : positionList? [0]));

                if (positionList != null && positionList.Count > 0) {

                    // GetRange builds a new list holding the entries after the first, so the
                    // caller's list is not changed. With one entry, the result is an empty list.
                    positionList = positionList.GetRange(1, positionList.Count - 1);

                    // The appended rows come from the same query with the one-row limit removed
                    // and with position id 0, and they follow the first query's row.
                    tanksAssignedto.AddRange(_connection.Query<Applicablebo>(string.Format(sqlForTankList.Replace("TOP 1", ""), GetDBHelper().GetUserDetails().EmployeeId, projectId, posGroup, 0)));

                }


                // Everything below, including the ordering call, runs only on a non-null result;
                // otherwise the empty list created at the start is returned.
                if (tanksAssignedto != null)
                {
                    // Each row is changed in place. Its queries use only its PositionActualID, ID,
                    // PackageId and SiteId, the method arguments and latestSSPP, so one item's
                    // results do not depend on another's.
                    foreach (var item in tanksAssignedto)
                    {
                        // ASsignIring tank specs 
                        string sqlForSiteSpec = _connection.ExecuteScalar<string>(@" SELECT DISTINCT
                    SM_SS_SiteSpecMenu.SiteSpecName +',' 
                from
                     SM_IRsysPositionMenu 
                JOIN
                    SM_SS_PackagesRipPonts ss ON SM_IRsysPositionMenu.bRejAllHoldPointBeforeVeri
                JOIN  SM_SS_SiteSpecMenu
                    ON SM_SS_SiteSpecMenu.SM_SiteSpecID = ss.SM_SS_SiteSpecId
                WHERE ss.SM_PositionActualID= " + item.PositionActualID + @"
                    AND SM_IRsysPositionMenu.SM_IRsysPosID=" + item.ID + @"
                    AND ss.IsDeleted !=1 AND SM_IRsysPositionMenu.IsDeleted != 1 AND SM_IRsysPositionMenu.bRejAllHoldPointBeforeVeri>0 FOR XML PATH ('')");


                        // The scalar holds the names of matching non-deleted site specs for this
                        // IR position row and position, each followed by a comma. A null or empty
                        // result clears SiteSpecVerNum, and the second pass later turns that into
                        // an empty string.
                        if (!string.IsNullOrEmpty(sqlForSiteSpec))
                        {
                            item.SiteSpecVerNum = NormaliseSSVerision(sqlForSiteSpec);
                        }
                        else
                        {
                            item.SiteSpecVerNum = null;
                        }

                        // Total is the irSchedule sum over non-deleted IR position rows of this
                        // position, group and project whose position name and section match an
                        // inspection point of this position in one of the latest site specs. Done
                        // counts only rows with ReceivedID > 0. Rows whose IR has feedback 'R' or
                        // 'C' are excluded. Placeholders: {0} group, {1} project, {2} position.
                        // Example: rows of 2, 3 and 5 with only the 5 received give a total of 10
                        // and a done of 5.
                        string sqlForSchedulecalculator = @"SELECT 
		                        SUM(w.irSchedule) ProgressTotal,  
		                        SUM(CASE WHEN  ge.ReceivedID >0 THEN w.irSchedule ELSE 0 END)ProgressDone
                           FROM  SM_IRsysPositionMenu  w
                           INNER JOIN 
                                               (SELECT DISTINCT 
				                                currentInsPoint.InspectionPointName ,
				                                pbox.PositionName 
			                                FROM 
				                                SM_SS_SiteSpecMenu
			                                INNER JOIN
				                                SM_SS_PackagesRipPonts ON SM_SS_PackagesRipPonts.SM_SS_SiteSpecID = SM_SS_SiteSpecMenu.SM_SiteSpecID
			                                INNER JOIN
			                                SM_SS_PackagesRipPontsInspectionPoint Tank_InspectionPoints ON Tank_InspectionPoints.PackageRipPointId = SM_SS_PackagesRipPonts.PackageRipPointId
			                                INNER JOIN
				                                SM_InspectionPoint currentInsPoint ON currentInsPoint.InsPointId = SM_SS_PackagesRipPonts.InspectionPointId	
			                                INNER JOIN
				                                SM_RipPackage pbox ON pbox.PackageId = SM_SS_PackagesRipPonts.PackageId
			                                WHERE 
				                                SM_SS_PackagesRipPonts.IsDeleted != 1
				                                AND SM_SS_SiteSpecMenu.IsDeleted != 1
			                                and SM_SS_PackagesRipPonts.SM_PositionActualID= " + item.PositionActualID + @"  
                            AND SM_SS_SiteSpecMenu.SM_SS_SiteSpecMenuID IN (" + string.Join(",", latestSSPP) + @")) ap
		                                ON (w.PositionName=ap.PositionName AND w.section = ap.InspectionPointName )
                           LEFT JOIN  
                                    SM_IR IRMain ON    IRMain.IRSysPosID =  w.SM_irSysPosID
                           LEFT JOIN  
                                    SM_GemsPMReciving ge ON ge.WP_GEMSNIW = w.spGemssIWP AND ge.IsDeleted !=1
                            WHERE
                                     (w.SM_PositionActualID = {2}) 
                                 AND (w.SM_irSysPosGategoryID = {0}) 
                                 AND (w.SM_ProjectID = {1}) 
                                 AND w.IsDeleted != 1
                                 AND (ge.IsDeleted IS NULL or ge.IsDeleted !=1) 
                                 AND (IRMain.IRSysPosID is NULL or  (IRMain.irFeedBack != 'R' AND IRMain.irFeedBack != 'C'))";

                        // The aggregate returns a single row, so only sch[0] is read below.
                        var sch = _connection.Query<BELRANIXSchedulecalculatrorbo>(string.Format(sqlForSchedulecalculator, posGroup, projectId, item.PositionActualID));

                        // A null or empty result falls back to 0 for both schedule figures.
                        if (sch != null && sch.Count > 0)
                        {
                            // This is for Scehdule percentage calcuation
                            item.ProgressDone = sch[0].ProgressDone;
                            item.ProgressTotal = sch[0].ProgressTotal;
                            
                        }
                        else
                        {
                            item.ProgressDone = 0;
                            item.ProgressTotal = 0;
                        }

                        // Reads 'first|second' company text for the IR joined to the company of
                        // its first person in charge. The item ID is bound to the ? marker rather
                        // than formatted into the text.
                        string sqlForFeedbackinfo = @"SELECT FirstCompany + '|'+SecondCompany 
          		                              FROM SM_IR
            		                           JOIN SM_Company ON SM_Company.CompanyId = SM_IR.CompanyIDofFirstPInCharge 
            		                          WHERE SM_IR.irSysPosID = ?";

                        // QueryScalars returns one string per matching IR row; only the first is
                        // used.
                        var list = _connection.QueryScalars<string>(sqlForFeedbackinfo.ToString(), item.ID);

                        if (list.Count > 0 && !string.IsNullOrEmpty(list[0]))
                        {
                            // The text is split on '|', and part 0 becomes FeedBackCompanyName.
                            // For example, 'X|Y' gives X and Y, while 'X| ' or 'X|' leaves
                            // CreatedCompanyName as it was.
                            item.FeedBackCompanyName = list[0].Split('|')[0];

                            if (list[0].Split('|').Length > 1)
                            {
                                // A second part that is empty or a single space is ignored, so an
                                // earlier CreatedCompanyName value is kept.
                                if (!string.IsNullOrEmpty(list[0].Split('|')[1]) && list[0].Split('|')[1] != " ")
                                {
                                    item.CreatedCompanyName = list[0].Split('|')[1];
                                }
                            }
                        }

                        // Total is the irProcess sum over non-deleted IR position rows of this
                        // position, group and project that have a matching SM_position row. Done
                        // adds only rows whose IR has feedback 'R', type 'PreShippingIR' or the
                        // default type bound to the ? marker, and a non-deleted doc pack in one of
                        // the listed statuses. The format order here is {0} group, {1} position,
                        // {2} project, unlike the schedule query.
                        string sqlForProgR = @"SELECT 
		                        SUM(ir.irProcess) ProgressTotal,  
		                        SUM(CASE WHEN docpack.IRSysPosID is not NULL THEN ir.irProcess ELSE 0 END)ProgressDone
                               FROM   
		                        SM_IRsysPositionMenu ir
                            INNER JOIN  
                                SM_position ON SM_position.SM_PositionActualID =  ir.SM_positionActualID
                            LEFT JOIN  (SELECT DISTINCT
		                         m.IRSysPosID
	                              FROM 
		                        SM_IR m  LEFT JOIN 
                                     SM_IRDocPack pack
		                        ON
		                        m.IRNo = pack.IRNo
		                        LEFT JOIN  
                                     SM_DocPack p
		                        ON 
		                              p.DocPackNo = pack.DocPackNo
		 WHERE 
			m.IsDeleted != 1
			AND
			 (pack.IsDeleted IS NULL OR pack.IsDeleted != 1)
			AND 
			 (p.IsDeleted IS NULL OR p.IsDeleted != 1)
			AND
			 (m.Type = 'PreShippingIR' OR m.Type= ? ) 
		AND 
			(m.irFeedBack = 'R')
		AND
			 m.IRNo NOT IN  (SELECT IRNo from SM_IRDocPack  WHERE   IsDeleted  =  1)
		AND 
			p.DocPackNo NOT IN (SELECT DocPackNo FROM SM_DocPack WHERE IsDeleted = 1)
		AND
		 (p.StatusID = '10001'
		 OR p.StatusID = '10002'
		 OR p.StatusID = '10004'
		 OR p.StatusID = '10005'
		 OR p.StatusID = '10010'
		 OR p.StatusID = '10013'
		 OR p.StatusID = '10016'
		 OR p.StatusID = '10006'
		 OR p.StatusID = '10007'
		 OR p.StatusID = '10011'
		 OR p.StatusID = '10014'
		 OR p.StatusID = '10017')
		 ) docpack  ON docpack.IRSysPosID = ir.IRSysPosID
                               WHERE
                                    (ir.SM_PositionActualID = {1})
                                AND
                                     (ir.SM_irSysPosGategoryID = {0})
                                AND 
                                     (ir.SM_ProjectID = {2}) 
                                AND 
                                     ir.IsDeleted != 1";

                        // "'R'" Doc Pack 

                        var progR = _connection.Query<BELRANIXSchedulecalculatrorbo>(string.Format(sqlForProgR, posGroup, item.PositionActualID, projectId), GetDefaultType(item.PackageId, item.SiteId, item.PositionActualID));
                        if (progR != null && progR.Count > 0)
                        {
                            // Example: IR position rows with irProcess 4 and 6, where only the 6
                            // row's IR has a qualifying R doc pack, give ProgressTotalR 10 and
                            // ProgressDoneR 6.
                            item.ProgressDoneR = progR[0].ProgressDone;
                            item.ProgressTotalR = progR[0].ProgressTotal;
                        }
                        else
                        {
                            // A null or empty result falls back to 0 for both R figures.
                            item.ProgressDoneR = 0;
                            item.ProgressTotalR = 0;
                        }

                        // This has the same shape as the R query, but the done side takes IRs with
                        // feedback 'C' or 'RIC' and applies no type filter, so the call below
                        // passes no extra parameter.
                        string sqlForProgC = @"SELECT 
			                SUM(ir.irProcess) ProgressTotal,  
			                SUM(CASE WHEN docpack.IRSysPosID is not NULL THEN ir.irProcess ELSE 0 END)ProgressDone
	                           FROM   
		                        SM_IRsysPositionMenu ir
                            INNER JOIN  
                                SM_position ON SM_position.SM_PositionActualID =  ir.SM_positionActualID
                            LEFT JOIN 
                        (SELECT DISTINCT 
		m.IRSysPosID
	FROM SM_IR m
		LEFT JOIN SM_IRDocPack pack
		ON
		m.IRNo = pack.IRNo
		LEFT JOIN  SM_DocPack p
		ON p.DocPackNo = pack.DocPackNo
		
	WHERE
		m.IsDeleted!=1
		AND
		 (pack.IsDeleted IS NULL OR pack.IsDeleted!=1)
		AND 
		 (p.IsDeleted IS NULL OR p.IsDeleted!=1)
		AND
			(m.irFeedBack = 'C'  OR m.irFeedBack = 'RIC')
		AND
		 m.IRNo NOT IN (SELECT IRNo from SM_IRDocPack WHERE IsDeleted=1)
		AND p.DocPackNo NOT IN (SELECT DocPackNo from SM_DocPack WHERE IsDeleted=1)
		 AND (p.StatusID = '10001'
		 OR p.StatusID = '10002'
		 OR p.StatusID = '10004'
		 OR p.StatusID = '10005'
		 OR p.StatusID = '10010'
		 OR p.StatusID = '10013'
		 OR p.StatusID = '10016'
		OR p.StatusID = '10006'
		 OR p.StatusID = '10007'
		 OR p.StatusID = '10011'
		 OR p.StatusID = '10014'
		 OR p.StatusID = '10017')
		 
		 ) docpack  ON docpack.IRSysPosID = ir.IRSysPosID
       WHERE 
                                     (ir.SM_PositionActualID = {1}) AND
                                     (ir.SM_irSysPosGategoryID = {0}) AND
                                     (ir.SM_ProjectID ={2}) AND
                                     ir.IsDeleted!=1";

                        // 'C' Doc Pack 
                        var progC = _connection.Query<BELRANIXSchedulecalculatrorbo>(string.Format(sqlForProgC, posGroup, item.PositionActualID, projectId));

                        // A null or empty result falls back to 0 for both C figures.
                        if (progC != null && progC.Count > 0)
                        {
                            item.ProgressDoneC = progC[0].ProgressDone;
                            item.ProgressTotalC = progC[0].ProgressTotal;
                        }
                        else
                        {
                            item.ProgressDoneC = 0;
                            item.ProgressTotalC = 0;
                        }


                        // On the done side, IRs must have feedback 'C' or 'CD' and a doc pack in
                        // one of only three status codes. There is no type filter, and the
                        // placeholder order matches the R and C queries.
                        string sqlForProgCD = @"SELECT 
		                        SUM(ir.irProcess) ProgressTotal,  
		                        SUM(CASE WHEN docpack.IRSysPosID is not NULL THEN ir.irProcess ELSE 0 END)ProgressDone
                               FROM   
		                        SM_IRsysPositionMenu ir
                            INNER JOIN  
                                SM_position ON SM_position.SM_PositionActualID =  ir.SM_positionActualID
                            LEFT JOIN 
                                        (SELECT DISTINCT 
		m.IRSysPosID
	FROM SM_IR m
		LEFT JOIN SM_IRDocPack pack
		ON
		m.IRNo = pack.IRNo
		LEFT JOIN  SM_DocPack p
		ON p.DocPackNo = pack.DocPackNo
		
	WHERE
		m.IsDeleted!=1
		AND
		 (pack.IsDeleted IS NULL OR pack.IsDeleted!=1)
		AND 
		 (p.IsDeleted IS NULL OR p.IsDeleted!=1)
		AND
			(m.irFeedBack = 'C' OR  m.irFeedBack = 'CD')
		AND
		 m.IRNo NOT IN (SELECT IRNo from SM_IRDocPack WHERE IsDeleted=1)
		AND p.DocPackNo NOT IN (SELECT DocPackNo from SM_DocPack WHERE IsDeleted=1)

		 AND (p.StatusID = '10012' OR p.StatusID = '10005' OR P .StatusID = '10017')) docpack  ON docpack.IRSysPosID = ir.IRSysPosID
                               WHERE
                                    (ir.SM_PositionActualID = {1}) AND  
                                     (ir.SM_irSysPosGategoryID = {0}) AND
                                     (ir.SM_ProjectID ={2}) AND 
                                     ir.IsDeleted!=1";


                        // As with the C query, no ? parameter is needed, so only the formatted
                        // text is passed.
                        var progCD = _connection.Query<BELRANIXSchedulecalculatrorbo>(string.Format(sqlForProgCD, posGroup, item.PositionActualID, projectId));
                        // A null or empty result falls back to 0 for both CD figures.
                        if (progCD != null && progCD.Count > 0)
                        {
                            item.ProgressDoneCD = progCD[0].ProgressDone;
                            item.ProgressTotalCD = progCD[0].ProgressTotal;
                        }
                        else
                        {
                            item.ProgressDoneCD = 0;
                            item.ProgressTotalCD = 0;
                        }

                        // Both ? placeholders take the same default type, so it is passed twice
                        // below. Besides the deletion filters, rows match either the 'RIC' feedback
                        // with the first group of statuses, or feedback 'R', 'RIC' or 'C' with the
                        // second group of statuses, both of that type.
                        string sqlForProgRIC = @"SELECT 
		                        SUM(ir.irProcess) ProgressTotal,  
		                        SUM(CASE WHEN docpack.IRSysPosID is not NULL THEN ir.irProcess ELSE 0 END)ProgressDone
                               FROM   
		                            SM_IRsysPositionMenu ir
                                INNER JOIN  
                                    SM_position ON SM_position.SM_PositionActualID =  ir.SM_positionActualID
                                LEFT JOIN 
                                (SELECT DISTINCT 
		m.IRSysPosID
	FROM SM_IR m
		LEFT JOIN SM_IRDocPack pack
		ON
		m.IRNo = pack.IRNo
		LEFT JOIN  SM_DocPack p
		ON p.DocPackNo = pack.DocPackNo
		
	WHERE
		m.IsDeleted!=1
		AND
		 (pack.IsDeleted IS NULL OR pack.IsDeleted!=1)
		AND 
		 (p.IsDeleted IS NULL OR p.IsDeleted!=1)
		AND m.IRNo NOT IN (SELECT IRNo from SM_IRDocPack WHERE IsDeleted=1)
		AND p.DocPackNo NOT IN (SELECT DocPackNo from SM_DocPack WHERE IsDeleted=1)
		AND (((m.Type = 'PreShippingIR' OR m.Type=?) AND (m.irFeedBack = 'RIC') 
		 AND (p.StatusID = '10001'
		 OR p.StatusID = '10002'
		 OR p.StatusID = '10004'
		 OR p.StatusID = '10005'
		 OR p.StatusID = '10010'
		 OR p.StatusID = '10013'
		 OR p.StatusID = '10016')) OR ((m.Type = 'PreShippingIR' OR m.Type=?) AND (m.irFeedBack = 'R' OR m.irFeedBack='RIC' OR m.irFeedBack = 'C')
		AND p.StatusID in ('10006','10007','10011','10014','10017')))) docpack  ON docpack.IRSysPosID = ir.IRSysPosID
	                               WHERE
                                     (ir.SM_PositionActualID = {1}) AND
                                     (ir.SM_irSysPosGategoryID = {0}) AND 
                                     (ir.SM_ProjectID ={2}) AND ir.IsDeleted!=1";

                        // 'RIC' Doc Pack 
                        string defaultType = GetDefaultType(item.PackageId, item.SiteId, item.PositionActualID);
                        // The R query above calls GetDefaultType inline with the same three item
                        // values, so both queries filter on the same type.
                        var progRIC = _connection.Query<BELRANIXSchedulecalculatrorbo>(string.Format(sqlForProgRIC, posGroup, item.PositionActualID, projectId), defaultType, defaultType);

                        // A null or empty result falls back to 0 for both RIC figures.
                        if (progRIC != null && progRIC.Count > 0)
                        {
                            item.ProgressDoneRIC = progRIC[0].ProgressDone;
                            item.ProgressTotalRIC = progRIC[0].ProgressTotal;
                        }
                        else
                        {
                            item.ProgressDoneRIC = 0;
                            item.ProgressTotalRIC = 0;
                        }
                    }


                    // This second pass starts only after every item has all its progress figures,
                    // so the ordering call below receives complete rows.
                    foreach (var item in tanksAssignedto)
                    {
                        // The order defaults to 0. It stays 0 when InspectionPointOrder is blank,
                        // or when anything in the try block throws, for example a null
                        // PositionName, because the catch ignores the exception.
                        item.SortedInspectionPointOrder = 0;
                        // Null or whitespace versions become an empty string, so after this pass
                        // no item carries a null SiteSpecVerNum.
                        item.SiteSpecVerNum = string.IsNullOrWhiteSpace(item.SiteSpecVerNum) == true ? "" : item.SiteSpecVerNum;
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(item.InspectionPointOrder))
                            {
                                // Both strings are lowercased before the lookup, so it compares
                                // them without regard to case.
                                item.SortedInspectionPointOrder = GetInspectionPointOrder(item.InspectionPointOrder.ToLower(), item.PositionName.ToLower());
                            }
                        }
                        catch (Exception Ex)
                        {

                        }
                    }
                    // GetOrderedTankList receives the filled rows, and its result replaces the
                    // empty list.
                    tankList = DataBase.UtilDL.GetOrderedTankList(tanksAssignedto);
                }
            }

            // The list is empty when the gating query returned null or when no tank rows came
            // back.
            return tankList;
        }

        
    }
}
