/*
 * Models data-size reporting for sync APIs. SizeApiBO sends a project id with pairs of API name
 * and sync data, whose values carry a last sync date and the API rows. SizeApiWebList and
 * SizeApiWeb receive a SizeDetails for each API, holding a size and a count, under the JSON names
 * given by their attributes. SizeLog and ProgressSizeBO hold speed, timing and progress figures.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class SizeBO
    {
        public SizeBO()
        {
        }
        public long ProjectId { get; set; }
        public string ApiName { get; set; }
        public SizeDetails Size { get; set; }
        public DateTime LastSyncDate { get; set; }
    }
    public class SizeApiWebList
    {
        public SizeApiWebList()
        { }
        /// <summary>
        /// Maps the JSON key ListSizeApi to SizeApiWebs, so the C# name differs from the name on
        /// the wire.
        /// </summary>
        [JsonProperty(PropertyName = "ListSizeApi")]
        public List<SizeApiWeb> SizeApiWebs { get; set; }
        public string APIRegion { get; set; }
    }

    public class SizeApiWeb
    {
        public SizeApiWeb()
        { }
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("projectId")]
        public long ProjectId { get; set; }
        [JsonProperty("ApiName")]
        public string ApiName { get; set; }
        [JsonProperty("Size")]
        public SizeDetails Size { get; set; }
        /// <summary>
        /// Read from the JSON key Syncdate, with a lower-case d.
        /// </summary>
        [JsonProperty(PropertyName = "Syncdate")]
        public DateTime SyncDate { get; set; }
    }
    public class SizeDetails
    {
        /// <summary>
        /// Sets both numbers to zero, the same values the defaults for long and int already give.
        /// </summary>
        public SizeDetails()
        {
            Count = 0;
            Size = 0;
        }
        [JsonProperty("Size")]
        public long Size { get; set; }
        [JsonProperty("Count")]
        public int Count { get; set; }
    }
    public class ApiNameNSyncDate
    {
        public ApiNameNSyncDate()
        { }
        public string Key { get; set; }
        public ApiSyncData Value { get; set; }
    }
    public class ApiSyncData
    {
        public DateTime LastSyncDate { get; set; }
        /// <summary>
        /// Typed as object, so each API's rows are not bound to a model here.
        /// </summary>
        public List<object> ApiData { get; set; }
    }
    public class TankDataForSize
    {
        public long? TankId { get; set; }
        public long LLVId { get; set; }
    }

    public class PhaseSubPhaseBO
    {
        public long PhaseId { get; set; }
        public long? SubPhaseId { get; set; }
        public bool Status { get; set; }
    }
    public class SizeApiBO
    {
        public SizeApiBO()
        { }
        /// <summary>
        /// Serialized under the camel-case keys projectId and apiNamesNSyncdates.
        /// </summary>
        [JsonProperty(PropertyName = "projectId")]
        public long ProjectId { get; set; }
        [JsonProperty(PropertyName = "apiNamesNSyncdates")]
        public List<ApiNameNSyncDate> ApiNamesnSyncDate { get; set; }
    }
    public class SizeLog
    {
        public string ApiName { get; set; }
        public double NetSpeed { get; set; }
        public System.TimeSpan ExecutionTime { get; set; }
    }
    public class ProgressSizeBO
    {
        public ProgressSizeBO()
        { }
        public int ProgressMade { get; set; }
        public TimeSpan TimeLeft { get; set; }
    }
}
