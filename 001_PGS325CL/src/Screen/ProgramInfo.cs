namespace PGS325CL.Screen
{
    using System.IO;

    /// <summary>
    /// What a display session knows about one box's program on the screen: the image file it
    /// shows (and the one it replaces), whether the program is new, and the program, area and
    /// image guids.
    /// </summary>
    public class ProgramInfo
    {
        public string imageName;
        public string oldImageName;
        public bool isNewProgram;
        public string programGuid;
        public string areaGuid;
        public string imageGuid;

        /// <summary>
        /// Where the rendered image is saved before upload: the "images" folder under
        /// Config.appDirectory (created when missing) and imageName.
        /// </summary>
        public string ImagePath
        {
            get
            {
                string dir = Path.Combine(Config.appDirectory, "images");
                Directory.CreateDirectory(dir);
                return Path.Combine(dir, imageName);
            }
        }

        /// <summary>
        /// One line for the log.
        /// </summary>
        public string Status
        {
            get
            {
                return string.Format("{0}, image {1}, old {2}, program {3}", isNewProgram ? "new" : "update", imageName, oldImageName ?? "-", programGuid);
            }
        }
    }
}
