/*
 * Holds an imported image's numeric id, file path and file name.
 */
namespace Sitemaster.Droid
{
    public class ImportImageData
    {
        public int imageID { get; set; }
        public string imagePath { get; set; }
        public string imageName { get; set; }
    }
}
