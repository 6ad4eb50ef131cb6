namespace PGS325CL
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// A building map project (JSON): its maps, each a plan image with the bays drawn on it.
    /// </summary>
    public class MapProject
    {
        public List<Map> maps = new List<Map>();

        /// <summary>
        /// Reads the project file; each map's gifPath, relative to the file's folder, becomes a
        /// full path. A missing or unreadable file gives null.
        /// </summary>
        public static MapProject OpenProject(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                SimpleLog.Log($"Map project not found({path}).", SimpleLog.Severity.Warning);
                return null;
            }

            try
            {
                var proj = JsonConvert.DeserializeObject<MapProject>(File.ReadAllText(path));
                if (proj == null)
                    return null;

                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                proj.maps = proj.maps ?? new List<Map>();
                foreach (var map in proj.maps)
                {
                    map.gifPath = Path.GetFullPath(Path.Combine(dir, map.gifPath ?? ""));
                    map.slots = map.slots ?? new List<MapLocation>();
                }
                return proj;
            }
            catch (Exception e)
            {
                SimpleLog.Log(e);
                return null;
            }
        }
    }

    /// <summary>
    /// One plan image and its bays.
    /// </summary>
    public class Map
    {
        public string gifPath;
        public List<MapLocation> slots = new List<MapLocation>();

        public MapLocation GetSlotByKey(string key)
        {
            return slots.FirstOrDefault(s => s.key == key);
        }
    }

    /// <summary>
    /// A bay on the plan: its sensor key, its polygon ([x, y] points) and its last state.
    /// </summary>
    public class MapLocation
    {
        private static readonly Pen occupiedPen = new Pen(Color.Red, 2);
        private static readonly Pen freePen = new Pen(Color.Green, 2);
        private static readonly Pen offlinePen = new Pen(Color.Gray, 2);
        private static readonly Brush occupiedBrush = new SolidBrush(Color.FromArgb(128, Color.Red));
        private static readonly Brush freeBrush = new SolidBrush(Color.FromArgb(128, Color.Green));
        private static readonly Brush offlineBrush = new SolidBrush(Color.FromArgb(128, Color.Gray));

        private GraphicsPath _path;

        public string key;
        public List<float[]> points = new List<float[]>();
        public bool isOnline;
        public bool isOccupied;

        /// <summary>The polygon as a closed path, built on first use.</summary>
        [JsonIgnore]
        public GraphicsPath path
        {
            get
            {
                if (_path == null)
                {
                    var p = new GraphicsPath();
                    if (points.Count > 1)
                        p.AddPolygon(points.Select(pt => new PointF(pt[0], pt[1])).ToArray());
                    _path = p;
                }
                return _path;
            }
        }

        /// <summary>Red when occupied, green when free, grey when offline.</summary>
        [JsonIgnore]
        public Pen StatePen
        {
            get { return !isOnline ? offlinePen : isOccupied ? occupiedPen : freePen; }
        }

        /// <summary>Semi-transparent red, green or grey, as StatePen.</summary>
        [JsonIgnore]
        public Brush StateBrush
        {
            get { return !isOnline ? offlineBrush : isOccupied ? occupiedBrush : freeBrush; }
        }
    }
}
