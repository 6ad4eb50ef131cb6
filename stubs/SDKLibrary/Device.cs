// Stand-in for the LED screen controller's SDK: a device that keeps each screen's program XML and
// its files in a folder (<root>/<deviceId>/program.xml and <root>/<deviceId>/files/) and answers
// on a worker thread, as the networked device does. Only the members the library calls are here.
namespace SDKLibrary
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Linq;

    public enum HFileType
    {
        HFILE_STRING_NATIVEIMAGEFILE,
        HFILE_STRING_OTHERFILE
    }

    /// <summary>
    /// One file stored on the screen; existSize is what has arrived of size bytes.
    /// </summary>
    public class FileSession
    {
        public string name;
        public string type;
        public long size;
        public long existSize;
    }

    public class ReadbackFileListInfo
    {
        public List<FileSession> fileList = new List<FileSession>();
    }

    /// <summary>
    /// The device's answer to a command that returns no data.
    /// </summary>
    public class ResolveInfo
    {
        public string method;
        public bool success;
        public string message;
    }

    /// <summary>
    /// One screen controller, addressed by its device id.
    /// </summary>
    public class Device
    {
        /// <summary>Simulated network delay before each answer, in ms.</summary>
        const int latency = 20;
        static readonly object locker = new object();

        public string Folder { get; private set; }
        string ProgramPath { get { return Path.Combine(Folder, "program.xml"); } }
        string FilesDir { get { return Path.Combine(Folder, "files"); } }

        public Device(string rootDir, string deviceId)
        {
            Folder = Path.Combine(rootDir, deviceId);
        }

        public static HFileType GetHFileType(string name)
        {
            string ext = (Path.GetExtension(name) ?? "").ToLowerInvariant();
            return new[] { ".png", ".jpg", ".bmp", ".gif" }.Contains(ext) ? HFileType.HFILE_STRING_NATIVEIMAGEFILE : HFileType.HFILE_STRING_OTHERFILE;
        }

        /// <summary>
        /// The screen's program XML as it holds it now, "" when it has none.
        /// </summary>
        public string ReadProgram()
        {
            lock (locker)
            {
                return File.Exists(ProgramPath) ? File.ReadAllText(ProgramPath) : "";
            }
        }

        /// <summary>
        /// The files the screen holds now.
        /// </summary>
        public ReadbackFileListInfo ReadFileList()
        {
            lock (locker)
            {
                ReadbackFileListInfo info = new ReadbackFileListInfo();
                if (Directory.Exists(FilesDir))
                {
                    foreach (string path in Directory.GetFiles(FilesDir).OrderBy(p => p))
                    {
                        long size = new FileInfo(path).Length;
                        string name = Path.GetFileName(path);
                        string type = GetHFileType(name) == HFileType.HFILE_STRING_NATIVEIMAGEFILE ? "image" : "file";
                        info.fileList.Add(new FileSession() { name = name, type = type, size = size, existSize = size });
                    }
                }
                return info;
            }
        }

        public void GetProgram(Action<string> done)
        {
            Answer(() => done(ReadProgram()));
        }

        /// <summary>
        /// Copies the file to the screen and answers with its file name.
        /// </summary>
        public void UploadFile(string path, Action<string> done)
        {
            Answer(() =>
            {
                string name = Path.GetFileName(path);
                lock (locker)
                {
                    Directory.CreateDirectory(FilesDir);
                    File.Copy(path, Path.Combine(FilesDir, name), true);
                }
                done(name);
            });
        }

        /// <summary>
        /// Adds one &lt;program guid&gt; element to the screen, or with replace puts it in place of
        /// the program of the same guid (added when there is none). Answers with the whole
        /// program XML.
        /// </summary>
        public void SendProgram(string programXml, bool replace, Action<string> done)
        {
            Answer(() =>
            {
                string xml;
                lock (locker)
                {
                    XElement program = XElement.Parse(programXml);
                    XDocument doc = File.Exists(ProgramPath) ? XDocument.Load(ProgramPath) : new XDocument(new XElement("screen"));
                    XElement old = replace ? doc.Root.Elements("program").FirstOrDefault(p => (string)p.Attribute("guid") == (string)program.Attribute("guid")) : null;
                    if (old != null)
                    {
                        old.ReplaceWith(program);
                    }
                    else
                    {
                        doc.Root.Add(program);
                    }
                    Directory.CreateDirectory(Folder);
                    doc.Save(ProgramPath);
                    xml = doc.ToString();
                }
                done(xml);
            });
        }

        public void DeleteFile(string name, Action<ResolveInfo> done)
        {
            Answer(() =>
            {
                bool found;
                lock (locker)
                {
                    string path = Path.Combine(FilesDir, name);
                    found = File.Exists(path);
                    if (found)
                    {
                        File.Delete(path);
                    }
                }
                done(new ResolveInfo() { method = "DeleteFile", success = found, message = found ? "deleted " + name : "no file " + name });
            });
        }

        static void Answer(Action reply)
        {
            Task.Run(() =>
            {
                Thread.Sleep(latency);
                reply();
            });
        }
    }
}
