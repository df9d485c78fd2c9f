namespace Sitemaster.Models.BusinessModel
{
  /// <summary>
  /// TaskSequence is int here but long in BELRANIXTankIRlist. Copying from there needs an explicit cast,
  /// which truncates out-of-range values.
  /// </summary>
  public  class BELRANIXProgressCalculationList
    {
        public long LLVImageId { get; set; }
        public long SSISystemPositionId { get; set; }
        public long TankNo { get; set; }
        public long TaskTypeCode { get; set; }
        public int TaskSequence { get; set; }
        public string TaskTypeName { get; set; }
        public string CssClassCode { get; set; }
        public decimal InspectionProgresss { get; set; }
    }
}
