/*
 * Plain error message record: text, inspection and tab labels, the model property it concerns, a
 * parent id and an ambient error id.
 */
namespace Sitemaster.Models
{
    public class ErrorMessage
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public string InspectionType { get; set; }
        public string TabTypeText { get; set; }
        public string ModelProperty { get; set; }
        public int ParentId { get; set; }
        public long AmbientErrorId { get; set; }
    }
}
