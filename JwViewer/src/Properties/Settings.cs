/*
 * Holds the viewer's persistent settings in one shared instance and loads or saves them as
 * Setting.xml in App.WorkPath, with Exclusive taking a named system mutex around either step. Each
 * opened file also gets its own view-history XML file, named from a URL-safe Base64 form of its
 * path, plus an optional PNG thumbnail beside it. SaveHistory and LoadHistory write and refill
 * View.History through that file. Saving the main settings deletes every .view/.png pair whose
 * path is no longer in the MRU list. Loading sets up MRUManage first, then reads the XML, then
 * points each MRU entry at its thumbnail path.
 */
using ControlLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Xml;

using static ControlLibrary.Libs;

namespace JwViewer.Properties
{
    internal sealed class Settings : ViewModelBase
    {
        /// <summary>
        /// Name of the system-wide mutex in Exclusive; every process opening a mutex with this name
        /// waits on the same lock.
        /// </summary>
        const string SettingKey = "MELVOLIA.JwViewerSetting";
        const string FileName = "Setting.xml";
        /// <summary>
        /// Passed to MRUManage.Initialize in LoadSetting.
        /// </summary>
        const int MRUCount = 20;

        /// <summary>
        /// Created when the type is first used; Default always returns this same object.
        /// </summary>
        private static Settings defaultInstance = new Settings();

        public static Settings Default { get { return defaultInstance; } }

        public string MainWindow { get; set; } = string.Empty;
        public string OutFolder { get; set; } = string.Empty;
        public bool Select { get; set; }
        public bool TraceMode { get; set; }
        public bool HiddenText { get; set; }
        public bool UcodeText { get; set; }

        /// <summary>
        /// Filled from the settings file on load; SaveSetting writes App.VerInfo.Version instead of
        /// this field.
        /// </summary>
        private Version Version = new();
        public MruManage MRUManage { get;
            private set; } = new(true);
        /// <summary>
        /// Grid column and row sizes, stored as Param elements by WriteXmlSize and rebuilt by
        /// ReadXmlSize.
        /// </summary>
        public List<GridLength> Clms { get; set; } = new();
        public List<GridLength> Rows { get; set; } = new();
        public ViewHistory View { get; set; } = new();

        public Color BackColor { get; set; } = Colors.White;
        public bool ImageOrder { get; set; } = true;
        public bool EmbedText { get; set; } = true;

        public Settings()
        {

        }
        /// <summary>
        /// Waits with no timeout, so a second process blocks until the first releases the lock. The
        /// finally block releases it even if loading or saving throws, and the using statement
        /// disposes the handle after that release.
        /// </summary>
        public void Exclusive(bool load)
        {
            using var mutexObject = new Mutex(false, SettingKey);
            mutexObject.WaitOne();
            try
            {
                if (load) LoadSetting();
                else SaveSetting();
            }
            finally
            {
                mutexObject.ReleaseMutex();
            }
        }
        /// <summary>
        /// Any exception is swallowed, so a failed write reports nothing. It also skips the pruning
        /// of stale history files, because that step sits inside the same try.
        /// </summary>
        private void SaveSetting()
        {
            var setting = new XmlWriterSettings();
            setting.Indent = true;
            setting.IndentChars = "    ";
            var path = Path.Combine(App.WorkPath, FileName);
            try
            {
                using (XmlWriter writer = XmlWriter.Create(path, setting))
                {
                    writer.WriteStartElement("Settings");

                    writer.WriteElementString("Version", $"{App.VerInfo.Version}");
                    writer.WriteElementString("MainWindow", MainWindow);
                    writer.WriteElementString("OutFolder", OutFolder);
                    // Color's string form, for example "#FFFFFFFF" for Colors.White, is what
                    // GetSettings hands back to CheckValue.
                    writer.WriteElementString("BackColor", $"{BackColor}");
                    writer.WriteElementString("Select", $"{Select}");
                    writer.WriteElementString("TraceMode", $"{TraceMode}");
                    writer.WriteElementString("ImageOrder", $"{ImageOrder}");
                    writer.WriteElementString("HiddenText", $"{HiddenText}");
                    writer.WriteElementString("EmbedText", $"{EmbedText}");
                    writer.WriteElementString("UcodeText", $"{UcodeText}");

                    // Child elements are written in a fixed order, but GetSettings matches them by
                    // name, so the order does not matter when reading.
                    MRUManage.WriteXmlMRUs(writer, "MRUFiles");

                    WriteXmlSize(writer, "Clms", Clms);
                    WriteXmlSize(writer, "Rows", Rows);

                    writer.WriteEndElement();
                }

                // Both lists hold full paths built from App.WorkPath, so Except can match them as
                // plain strings. Any .view file not derived from a current MRU entry is removed.
                var viewFiles = Directory.GetFiles(App.WorkPath, "*.view");
                var listedFiles = MRUManage.List.Select(mru=>
                { return Path.Combine(App.WorkPath, ViewHistoryName(mru.file)); } ).ToList();
                foreach (var fn in viewFiles.Except(listedFiles).ToList())
                {
                    if (File.Exists(fn)) File.Delete(fn);
                    // Slicing off the last four characters drops "view" but keeps the dot, so
                    // "abc.view" becomes "abc.png".
                    var fp = fn[..^4] + "png";
                    if (File.Exists(fp)) File.Delete(fp);
                }                

            }
            catch
            {

            }
        }
        /// <summary>
        /// Maps a path to a file name through its UTF-8 bytes and Base64, then swaps '+' and '/'
        /// and drops the '=' padding so the name holds only file-name-safe characters. For example,
        /// "ab" gives bytes 0x61 0x62, Base64 "YWI=", and finally "YWI.view". The same path always
        /// yields the same name.
        /// </summary>
        public string ViewHistoryName(string file)
        {
            var data = Convert.ToBase64String(Encoding.UTF8.GetBytes(file))
                .Replace("+", "-")
                .Replace("/", "_")
                .Replace("=", "");
            return data + ".view";
        }
        /// <summary>
        /// Writes View.History for the given file into its .view file. When a host is given, it
        /// also renders a PNG beside that file and registers it as the MRU thumbnail. It returns
        /// false on any exception, including one from the thumbnail step after the XML was already
        /// written.
        /// </summary>
        public bool SaveHistory(string file, VisualHost? host = null)
        {
            var setting = new XmlWriterSettings();
            setting.Indent = true;
            setting.IndentChars = "    ";
            var fn = ViewHistoryName(file);
            var path = Path.Combine(App.WorkPath, fn);
            try
            {
                using (XmlWriter writer = XmlWriter.Create(path, setting))
                {
                    writer.WriteStartElement("Settings");

                    writer.WriteElementString("Version", $"{App.VerInfo.Version}");
                    WriteViewHistory(writer, "ViewHistory", file);

                    writer.WriteEndElement();
                }

                if (host != null)
                {
                    var pn = fn[..^4] + "png";
                    var fp = Path.Combine(App.WorkPath, pn);
                    host.SaveVisualHostAsImage(fp, 256);
                    MRUManage.SetThumbFile(file, fp);
                }

            }
            catch
            {
                return false;
            }
            return true;

        }
        public bool LoadHistory(string file)
        {
            // The history is cleared before reading, so a missing or unreadable file leaves
            // View.History empty and the method returns false.
            View.History.Clear();
            Version Version = new();
            var fn = ViewHistoryName(file);
            var path = Path.Combine(App.WorkPath, fn);
            try
            {
                using XmlReader reader = XmlReader.Create(path);
                while (reader.Read())
                {
                    // The first element is the root; the inner loop then walks its children until
                    // the closing Settings tag.
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Settings") break;

                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                switch (reader.Name)
                                {
                                    case "Version":
                                        Version = CheckValue(reader.ReadString(), Version);
                                        continue;
                                    case "ViewHistory":
                                        ReadViewHistory(reader, reader.Name);
                                        continue;
                                }

                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// MRUManage is set up and its icons added before the file is read, so they exist even when
        /// Setting.xml is missing. On a read failure, properties already parsed keep their new
        /// values, the rest keep their defaults, and thumbnail binding is skipped.
        /// </summary>
        private void LoadSetting()
        {
            MRUManage.Initialize(App.WorkPath, MRUCount, false, null);
            MRUManage.AddIcon(".jww", "pack://application:,,,/Resources/JwFile1.png");
            MRUManage.AddIcon(".jws", "pack://application:,,,/Resources/JwFile2.png");
            MRUManage.AddIcon(".jwc", "pack://application:,,,/Resources/JwFile3.png");
            MRUManage.AddIcon(".jwk", "pack://application:,,,/Resources/JwFile4.png");

            var path = Path.Combine(App.WorkPath, FileName);
            try
            {
                using XmlReader reader = XmlReader.Create(path);
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        GetSettings(reader);
                    }
                }
            }
            catch
            {
                return;
            }
            // A thumbnail path is set for every MRU entry, whether or not its PNG file exists.
            foreach (var mru in MRUManage.List)
            {
                var fn = ViewHistoryName(mru.file);
                var pn = fn[..^4] + "png";
                MRUManage.SetThumbFile(mru.file, Path.Combine(App.WorkPath, pn));
            }

        }
        /// <summary>
        /// Starts with the reader on the root element and stops at its end tag. Each known child is
        /// passed to CheckValue together with the property's current value. Elements not named in
        /// the switch fall through, and the loop reads on into their content.
        /// </summary>
        private void GetSettings(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Settings") break;

                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "Version":
                            Version = CheckValue(reader.ReadString(), Version);
                            continue;
                        case "MainWindow":
                            MainWindow = CheckValue(reader.ReadString(), MainWindow);
                            continue;
                        case "OutFolder":
                            OutFolder = CheckValue(reader.ReadString(), OutFolder);
                            continue;
                        case "BackColor":
                            BackColor = CheckValue(reader.ReadString(), BackColor);
                            continue;
                        case "Select":
                            Select = CheckValue(reader.ReadString(), Select);
                            continue;
                        case "TraceMode":
                            TraceMode = CheckValue(reader.ReadString(), TraceMode);
                            continue;
                        case "ImageOrder":
                            ImageOrder = CheckValue(reader.ReadString(), ImageOrder);
                            continue;
                        case "HiddenText":
                            HiddenText = CheckValue(reader.ReadString(), HiddenText);
                            continue;
                        case "EmbedText":
                            EmbedText = CheckValue(reader.ReadString(), EmbedText);
                            continue;
                        case "UcodeText":
                            UcodeText = CheckValue(reader.ReadString(), UcodeText);
                            continue;
                        case "MRUFiles":
                            MRUManage.ReadXmlMRUs(reader, reader.Name);
                            continue;
                        case "Clms":
                            ReadXmlSize(reader, reader.Name, Clms);
                            continue;
                        case "Rows":
                            ReadXmlSize(reader, reader.Name, Rows);
                            continue;
                    }
                }
            }
        }
        /// <summary>
        /// Each GridLength is written as a Param holding its Value and its GridUnitType as an
        /// integer. For example, a 2* column becomes Value 2 and Type 2, since Star is 2 in
        /// GridUnitType.
        /// </summary>
        private void WriteXmlSize(XmlWriter writer,string key, List<GridLength> list)
        {
            writer.WriteStartElement(key);

            foreach (var item in list)
            {
                writer.WriteStartElement("Param");
                writer.WriteElementString("Value", $"{item.Value}");
                writer.WriteElementString("Type", $"{(int)item.GridUnitType}");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        /// <summary>
        /// An entry is added only when a Type element is read, using the most recent Value, so
        /// Value has to come before Type, as WriteXmlSize writes them. If Value is absent, the
        /// previous entry's value carries over. The Type default of 1 is GridUnitType.Pixel.
        /// </summary>
        private void ReadXmlSize(XmlReader reader, string key, List<GridLength> list)
        {
            list.Clear();
            double val = 0;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == key) break;

                if (reader.NodeType == XmlNodeType.Element)
                {
                    if ("Value" == reader.Name)
                    {
                        val = CheckValue(reader.ReadString(), 0.0);
                    }
                    else if ( "Type" == reader.Name)
                    {
                        int type = CheckValue(reader.ReadString(), 1);
                        list.Add(new GridLength(val,(GridUnitType)type));
                    }
                }
            }
        }
        /// <summary>
        /// Produces ViewHistory &gt; History with a File attribute and one View element for each
        /// history entry.
        /// </summary>
        private void WriteViewHistory(XmlWriter writer, string key,string file)
        {
            writer.WriteStartElement(key);

            writer.WriteStartElement("History");
            writer.WriteAttributeString("File", file);
            foreach (var item in View.History)
            {
                // Writes seven comma-separated fields: four for the rect, then scale, then two for
                // the center. For example, rect 0,0,100,50, scale 2 and center 50,25 give
                // "0,0,100,50,2,50,25", which ReadViewHistory splits back by index 0 through 6.
                writer.WriteElementString("View", $"{item.LogicalBounds},{item.Scale},{item.ViewCenter}");
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        /// <summary>
        /// Appends entries to View.History. The File attribute is read but not compared with the
        /// file that was asked for.
        /// </summary>
        private void ReadViewHistory(XmlReader reader, string key)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == key) break;

                if (reader.NodeType == XmlNodeType.Element && "History" == reader.Name &&
                    reader.NodeType != XmlNodeType.EndElement)
                {
                    var file = reader.GetAttribute("File");
                    bool brk = false;
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "History") break;

                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            try
                            {
                                if (reader.Name == "View")
                                {
                                    // Fewer than seven fields or an unparsable number throws here,
                                    // and the catch marks the whole history as bad.
                                    var dats = reader.ReadString().Split(',');
                                    var rect = Rect.Parse($"{dats[0]},{dats[1]},{dats[2]},{dats[3]}");
                                    var sc = double.Parse(dats[4]);
                                    var pt = Point.Parse(dats[5] + "," + dats[6]);
                                    View.History.Add(new(rect, sc, pt));
                                }
                            }
                            catch (Exception)
                            {
                                brk = true;
                            }
                        }
                    }
                    // Drops every entry read so far rather than keeping part of a history that is
                    // malformed or has no File attribute.
                    if (file == null || brk) View.History.Clear();
                }
            }
        }

    }
}
