/*
 * Holds batch codes and site ids for up to three components, labelled A, B and C, under one batch
 * id, with a component number for each.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class IRBatchSummaryDetailsBO
    {
        public long BatchId { get;set; }
        public long? SiteIdA { get;set; }
        public string BatchCodeA { get;set; }
        public long? SiteIdB { get;set; }
        public string BatchCodeB { get;set; }
        public long? SiteIdC { get;set; }
        public string BatchCodeC { get;set; }
        public int compNoA { get; set; }
        public int compNoB { get; set; }
        public int compNoC { get; set; }
    }
}
