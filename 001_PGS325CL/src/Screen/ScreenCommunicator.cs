namespace PGS325CL.Screen
{
    using SDKLibrary;
    using System;
    using System.IO;
    using System.Xml.Linq;

    /// <summary>
    /// Talks to the LED screen controllers (a screen's device id is the box's displayCode) and
    /// hands each answer to DisplayingSessionManager's callbacks. The device answers on a worker
    /// thread.
    /// </summary>
    public class ScreenCommunicator
    {
        readonly string rootDir;

        /// <summary>
        /// rootDir is where the devices keep their programs and files; by default the "screens"
        /// folder under Config.appDirectory.
        /// </summary>
        public ScreenCommunicator(string rootDir = null)
        {
            this.rootDir = rootDir ?? Path.Combine(Config.appDirectory, "screens");
        }

        /// <summary>
        /// The screen's device, e.g. to read back its program and files.
        /// </summary>
        public Device DeviceOf(string displayCode)
        {
            return new Device(rootDir, displayCode);
        }

        public void GetProgram(string displayCode)
        {
            SimpleLog.Log("Screen: GetProgram(" + displayCode + ")", SimpleLog.Severity.Info, true);
            DeviceOf(displayCode).GetProgram(xml => Call(() => DisplayingSessionManager.OnProgramReceived(xml)));
        }

        public void UploadFile(string displayCode, string path)
        {
            SimpleLog.Log("Screen: UploadFile(" + displayCode + " | " + path + ")", SimpleLog.Severity.Info, true);
            DeviceOf(displayCode).UploadFile(path, name => Call(() => DisplayingSessionManager.OnFileUploaded(name)));
        }

        /// <summary>
        /// Writes the box's program from box.info: "send" adds it, "update" replaces the program
        /// with the same guid.
        /// </summary>
        public void SendScreen(string method, DisplayBox box)
        {
            ProgramInfo info = box.info;
            XElement program = new XElement("program", new XAttribute("guid", info.programGuid),
                new XElement("area", new XAttribute("guid", info.areaGuid),
                    new XElement("image", new XAttribute("guid", info.imageGuid),
                        new XElement("file", new XAttribute("name", info.imageName)))));
            SimpleLog.Log("Screen: SendScreen(" + method + " | " + box.displayCode + " | " + info.programGuid + ")", SimpleLog.Severity.Info, true);
            DeviceOf(box.displayCode).SendProgram(program.ToString(), method == "update", xml => Call(() => DisplayingSessionManager.OnSendScreenDone(xml)));
        }

        public void DeleteFile(string displayCode, string name)
        {
            SimpleLog.Log("Screen: DeleteFile(" + displayCode + " | " + name + ")", SimpleLog.Severity.Info, true);
            DeviceOf(displayCode).DeleteFile(name, ri => Call(() => DisplayingSessionManager.OnScreenFilesDeleted(ri)));
        }

        /// <summary>
        /// Logs what a callback throws, since nothing else sees it on the worker thread.
        /// </summary>
        static void Call(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                SimpleLog.Log(e);
            }
        }
    }
}
