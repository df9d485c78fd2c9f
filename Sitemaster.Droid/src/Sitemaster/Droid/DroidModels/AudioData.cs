/*
 * Plain data holder pairing an integer record id with a path string.
 */
namespace Sitemaster.Droid.DroidModels
{
    public class AudioData
    {
        public int recordId { get; set; }
        public string recordPath { get; set; } 
    }
}
