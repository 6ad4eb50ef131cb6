/*
 * Drives one display update at a time through static state. Run stores the box-to-slide map, asks
 * the screen for the display's program and arms a deadlock guard that calls Stop when it fires.
 * The handlers then move the session forward in order: OnProgramReceived renders the box to a PNG
 * and uploads it, OnFileUploaded sends or updates the program, and OnSendScreenDone deletes the
 * previous image when there was one. Every finished path reaches Stop, which clears the guard and
 * the session and asks the queue for the next item. Helpers parse the program XML and work out the
 * next image file name.
 */
namespace PGS325CL.Screen
{
    using PGS325CL.Provider;
    using SDKLibrary;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;

    public class DisplayingSessionManager
    {
        /// <summary>
        /// Supplies the sessions; Stop calls ProcessNext on it to start the next one.
        /// </summary>
        static ProcessQueu<QData> queue;
        static ScreenCommunicator screen;
        static int stepId = 0;
        /// <summary>
        /// The map of the session in progress, null between sessions; OnProgramReceived and
        /// OnFilesListReceived return early when it is null.
        /// </summary>
        static QData currentBoxSlideMap = null;
        static Timeout _timeoutDeadlockGuard;

        public DisplayingSessionManager()
        {
        }
        public static void UseQueue(ProcessQueu<QData> q)
        {
            queue = q;
        }

        public static void UseScreenCommunicator(ScreenCommunicator s)
        {
            screen = s;
        }
        /// <summary>
        /// Starts one session; the map is stored before the null checks so the error log can name
        /// its display and box.
        /// </summary>
        public static void Run(QData map)
        {
            currentBoxSlideMap = map;

            if (queue == null || screen == null)
            {
                SimpleLog.Log("Session: error(0), unable to display on(" + currentBoxSlideMap.box.displayCode + " | " + currentBoxSlideMap.box.boxCode + ")", SimpleLog.Severity.Info, true);
                return;
            }

            int timeout = 6000;
            stepId = 0; // start here

            screen.GetProgram(currentBoxSlideMap.box.displayCode);
            //Initial timeout
            _timeoutDeadlockGuard = Timeout.Set(timeout, p =>
            {
                SimpleLog.Log(String.Format( "Session: deadlock guard timeout of device({0})",p.ToString()), SimpleLog.Severity.Info, true);
                Stop();
                return 0;
            },currentBoxSlideMap.box.displayCode??"");
        }

        /// <summary>
        /// Ends the session from any step or from the guard. It cancels the guard so it cannot fire
        /// into the next session, drops the box's program info and the map, then starts the next
        /// queued item.
        /// </summary>
        public static void Stop()
        {
            if (_timeoutDeadlockGuard != null)
            {
                _timeoutDeadlockGuard.Clear();
                _timeoutDeadlockGuard = null;
            }

            if (currentBoxSlideMap != null)
            {
                SimpleLog.Log("Session: stop(" + currentBoxSlideMap.box.displayCode + " | " + currentBoxSlideMap.box.boxGuid + ").", SimpleLog.Severity.Info, true);
                currentBoxSlideMap.box.info = null;

                currentBoxSlideMap = null;
            }

            stepId = 0; // end here

            ////Go to the next item in queue
            if (queue != null)
            {
                queue.ProcessNext();
            }
        }


        public static void OnProgramReceived(string xml)
        {
            SimpleLog.Log("Session: ProgramReceived.", SimpleLog.Severity.Info, true);

            if (currentBoxSlideMap == null)
            {
                SimpleLog.Log("Session: no map.", SimpleLog.Severity.Info, true);
                return;
            }

            // program was found in the screen or not !
            ProgramInfo info = GetImageFileNameByProgramGuid(xml, currentBoxSlideMap.box.boxGuid);

            // Null comes back for empty XML. An info without imageName comes back when the
            // program, its area, its image or its file is missing. Either way a new program is
            // built.
            if (info == null || string.IsNullOrEmpty(info.imageName))
            {
                info = new ProgramInfo();

                info.isNewProgram = true;
                // The first image name for a new program combines the display code, the box code
                // and suffix 000, e.g. "D1_B7_000.png".
                info.imageName = currentBoxSlideMap.box.displayCode + "_" + currentBoxSlideMap.box.boxCode + "_" + "000" + ".png";
            }
            else
            {
                info.isNewProgram = false;
                // The old name is kept so OnSendScreenDone can delete it once the new image is in
                // place. The new name advances the numeric suffix: "D1_B7_003.bmp" becomes
                // "D1_B7_004.bmp", then "D1_B7_004.png" below.
                info.oldImageName = info.imageName;
                info.imageName = IncrementFileSuffix(info.imageName);
            }

            info.imageName = ChangeExtension(info.imageName, ".png");
            info.programGuid = currentBoxSlideMap.box.boxGuid;
            // GUIDs found in the screen's program are reused so the update targets the same area
            // and image; missing ones get fresh GUIDs.
            info.areaGuid = info.areaGuid ?? Guid.NewGuid().ToString();
            info.imageGuid = info.imageGuid ?? Guid.NewGuid().ToString();

            Bitmap image = Reporter.RenderBox(currentBoxSlideMap.slide.freeSpaces, currentBoxSlideMap.box, 20);

            // Assigned before ImagePath is read, because the path comes from this info object.
            currentBoxSlideMap.box.info = info;

            string imagePath = currentBoxSlideMap.box.info.ImagePath;
            image.Save(imagePath, ImageFormat.Png);
            image.Dispose();

            SimpleLog.Log("Session: Program.Prepared(" + currentBoxSlideMap.box.info.Status + ")", SimpleLog.Severity.Info, true);
            screen.UploadFile(currentBoxSlideMap.box.displayCode, currentBoxSlideMap.box.info.ImagePath);
        }//End of OnProgramReceived

        public static void OnFileUploaded(string fileName)
        {
            SimpleLog.Log("Session: FileUploaded(" + fileName + ")", SimpleLog.Severity.Info, true);
            // New programs are sent and existing ones are updated.
            screen.SendScreen(currentBoxSlideMap.box.info.isNewProgram ? "send" : "update", currentBoxSlideMap.box);
        }

        public static void OnSendScreenDone(string xml)
        {
            SimpleLog.Log("Session: ProgramUpdatedToScreen(" + currentBoxSlideMap.box.displayCode + " | " + currentBoxSlideMap.box.info.programGuid + ")", SimpleLog.Severity.Info, true);

            // No old image means a new program, so there is nothing to delete and the session ends
            // here.
            if (string.IsNullOrEmpty(currentBoxSlideMap.box.info.oldImageName))
            {
                Stop();
                return;
            }

            screen.DeleteFile(currentBoxSlideMap.box.displayCode, currentBoxSlideMap.box.info.oldImageName);
        }

        public static void OnScreenFilesDeleted(ResolveInfo ri)
        {
            SimpleLog.Log("Session: ScreenFileDeleted(" + currentBoxSlideMap.box.displayCode + " | " + currentBoxSlideMap.box.info.oldImageName + ")", SimpleLog.Severity.Info, true);
            Stop();
        }

        static void StopAfter(int msec)
        {
            Timeout.Set(msec, t =>
            {
                Stop();
                return 0;
            }, null);

        }

        public static void OnFilesListReceived(ReadbackFileListInfo info)
        {
            if (currentBoxSlideMap == null)
            {
                return;
            }

            List<string> imageList = new List<string>();

            foreach (FileSession file in info.fileList)
            {
                if (file.type != "image" && file.type != "tempImage")
                {
                    continue;
                }

                // Skips files whose transferred size differs from their full size, and empty
                // files.
                if (file.existSize != file.size || file.size == 0)
                {
                    continue;
                }

                HFileType type = Device.GetHFileType(file.name);
                if (type != HFileType.HFILE_STRING_NATIVEIMAGEFILE)
                {
                    continue;
                }

                string name = file.name;

                if (imageList.IndexOf(name) < 0)
                {
                    imageList.Add(name);
                }
            }
        }//End of OnFilesListReceived

        /// <summary>
        /// It will get the program xml and try to find the program 
        /// within it, if there, it will get the area guid, the image guid
        /// and the image file name.
        /// </summary>
        public static ProgramInfo GetImageFileNameByProgramGuid(string xmlBuffer, string programGuid)
        {
            if (string.IsNullOrEmpty(xmlBuffer))
            {
                return null;
            }

            ProgramInfo info = new ProgramInfo();

            XDocument doc = XDocument.Parse(xmlBuffer);
            // Matches the guid attribute case-insensitively, with or without surrounding braces.
            XElement program = doc.Descendants("program").FirstOrDefault(p =>
            {
                return p.Attribute("guid") != null && (((string)p.Attribute("guid")).Equals(programGuid, StringComparison.OrdinalIgnoreCase) || ((string)p.Attribute("guid")).Equals("{"+programGuid+"}", StringComparison.OrdinalIgnoreCase));
            });
            SimpleLog.Log("Session: XML.lookFor.program(" + programGuid + ")", SimpleLog.Severity.Info, true);

            // Returns an empty info rather than null, so a missing program differs from empty XML
            // only in its unset fields.
            if (program == null)
            {
                return info;
            }
            info.programGuid = programGuid;

            SimpleLog.Log("Session: XML.found(✔).program(" + programGuid + ")", SimpleLog.Severity.Info, true);

            XElement area = program.Descendants("area").FirstOrDefault();
            if (area == null)
            {
                return info;
            }
            // Braces are stripped so these GUIDs have the same bare form as the ones
            // OnProgramReceived generates with Guid.NewGuid.
            string areaGuid = ((string)area.Attribute("guid")).Replace("{", "").Replace("}","");
            info.areaGuid = areaGuid;
            SimpleLog.Log("Session: XML.found(✔).area(" + areaGuid + ")", SimpleLog.Severity.Info, true);

            // The image is searched across the whole program, not only inside the area found
            // above.
            XElement image = program.Descendants("image").FirstOrDefault();
            if (image == null)
            {
                return info;
            }
            string imageGuid = ((string)image.Attribute("guid")).Replace("{", "").Replace("}", "");
            info.imageGuid = imageGuid;
            SimpleLog.Log("Session: XML.found(✔).image(" + imageGuid + ")", SimpleLog.Severity.Info, true);

            XElement imageFile = image.Descendants("file").FirstOrDefault();
            if (imageFile == null)
            {
                return info;
            }
            string imageName = (string)imageFile.Attribute("name");
            info.imageName = imageName;
            SimpleLog.Log("Session: XML.found(✔).imageFile(" + imageName + ")", SimpleLog.Severity.Info, true);

            return info;
        }

        public static string IncrementFileSuffix(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return fileName;
            }

            // Separate extension
            string nameWithoutExt = Path.GetFileNameWithoutExtension(fileName);
            string ext = Path.GetExtension(fileName);

            // Split by underscore
            string[] parts = nameWithoutExt.Split('_');

            // Names need at least three underscore-separated parts, and anything after the third
            // is dropped on rebuild, e.g. "A_B_002_x.png" gives "A_B_003.png".
            if (parts.Length < 3)
                return fileName; // unexpected format

            string prefix = parts[0];   // SSSSSSSSSSSS
            string middle = parts[1];   // MMMMMMMMMMMMMM
            string oldNumStr = parts[2]; // NNN

            // Parse NNN as a number
            if (!int.TryParse(oldNumStr, out int oldNum))
                return fileName;

            // The suffix wraps modulo 16, so 015 becomes 000 and names cycle through sixteen
            // values.
            oldNum++;
            oldNum %= 16;

            // Format: keep the original number of digits
            string newNumStr = oldNum.ToString("D"+oldNumStr.Length);

            // Rebuild
            return prefix + "_" + middle + "_" + newNumStr + ext;
        }

        public static string ChangeExtension(string filePath, string newExtension)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return filePath;
            }

            if (string.IsNullOrWhiteSpace(newExtension))
            {
                return filePath;
            }

            // Ensure extension starts with a dot
            if (!newExtension.StartsWith("."))
            {
                newExtension = "." + newExtension;
            }

            // A bare file name has an empty directory, and Path.Combine with an empty first part
            // returns the name alone, so "D1_B7_004.bmp" gives "D1_B7_004.png".
            string dirPath = Path.GetDirectoryName(filePath);
            string nameWithoutExt = Path.GetFileNameWithoutExtension(filePath);

            return Path.Combine(dirPath, nameWithoutExt + newExtension);
        }
    }
}
