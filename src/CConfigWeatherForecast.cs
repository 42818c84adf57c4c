/*
 * Holds the weather forecast plugin's project settings, an update interval and a temperature unit,
 * and exposes them as two list fields in the configuration grid. Init fills the choice lists and
 * builds both grid fields, which OnSelectNode then adds to a node's field set. SaveToArray stores
 * the current choices as attributes of one XML element, and LoadFromArray rebuilds them from those
 * bytes. The interval travels as a minute count and gets its label back on load. The remaining
 * interface members report no children, links or drop targets.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using de.oblavio_ha.config_framework;

namespace plugin_weatherforecast
{
    /// <summary>
    /// Pairs a display label with a minute count; ToString supplies the label and GetInterval the
    /// number as text.
    /// </summary>
    public class CComboInterval
    {
        private string _interval = "1 h";
        private int _minutes = 60;
        /// <summary>
        /// Sets only the label, so the minute count keeps its default: new CComboInterval("2
        /// h").GetInterval() returns "60".
        /// </summary>
        public CComboInterval(string _val)
        {
            _interval = _val;
        }
        public CComboInterval(int _val)
        {
            _minutes = _val;
            // Maps the supported minute counts to labels, e.g. 360 becomes "6 h"; zero takes its
            // label from the translation table.
            switch (_val)
            {
                case 0: _interval = CQConfig.FW.Translate("#interval_off"); break;
                case 30: _interval = "30 min"; break;
                case 60: _interval = "1 h"; break;
                case 120: _interval = "2 h"; break;
                case 360: _interval = "6 h"; break;
                case 720: _interval = "12 h"; break;
                case 1440: _interval = "24 h"; break;
            }
        }
        public override string ToString()
        {
            return _interval;
        }
        /// <summary>
        /// Returns minutes rather than the label, which is what SaveToArray stores and
        /// LoadFromArray parses back.
        /// </summary>
        public string GetInterval()
        {
            return _minutes.ToString();
        }
    }
    /// <summary>
    /// Wraps a unit symbol so it can be shown through ToString.
    /// </summary>
    public class CComboUnit
    {
        private string _unit = "°C";
        public CComboUnit(string _val)
        {
            _unit = _val;
        }
        public override string ToString()
        {
            return _unit;
        }
    }
    public class CConfigWeatherForecast : IPlugin
    {

        /// <summary>
        /// Starts at zero minutes with the translated off label until LoadFromArray or the Interval
        /// setter replaces it.
        /// </summary>
        private CComboInterval _Interval = new CComboInterval(0);
        private CComboUnit _Unit = new CComboUnit("°C");
        private List<CComboInterval> _IntervalList = new List<CComboInterval>();
        private List<CComboUnit> _UnitList = new List<CComboUnit>();

        private CPluginImageManager _ImageManager;
        private CGridFieldList myInterval;
        private CGridFieldList myUnit;
        public CComboInterval Interval
        {
            get { return _Interval; }
            set { _Interval = value; }
        }
        public CComboUnit Unit
        {
            get { return _Unit; }
            set { _Unit = value; }
        }
        #region IPlugin Member
        public void Init(string _defaultLang, System.Xml.XmlReader _configXml, CPluginImageManager _images)
        {
            try
            {
                _ImageManager = _images;
                // The order of these Add calls sets the order of the arrays passed to the grid
                // fields.
                _UnitList.Add(new CComboUnit("°C"));
                _UnitList.Add(new CComboUnit("°F"));
                _IntervalList.Add(new CComboInterval(0));
                _IntervalList.Add(new CComboInterval(30));
                _IntervalList.Add(new CComboInterval(60));
                _IntervalList.Add(new CComboInterval(120));
                _IntervalList.Add(new CComboInterval(360));
                _IntervalList.Add(new CComboInterval(720));
                _IntervalList.Add(new CComboInterval(1440));
                // The last argument names the public Interval property, paired with this instance
                // as the object that holds it.
                myInterval = new CGridFieldList(300, CQConfig.FW.Translate("#interval"), CQConfig.FW.Translate("#info_interval"), _IntervalList.ToArray(), this, "Interval");
                myUnit = new CGridFieldList(300, CQConfig.FW.Translate("#unit"), CQConfig.FW.Translate("#info_unit"), _UnitList.ToArray(), this, "Unit");
            }
            catch (Exception )
            {
            }
        }
        /// <summary>
        /// Reuses the two field objects built in Init on every node selection rather than creating
        /// new ones.
        /// </summary>
        public void OnSelectNode(CGridFields _fields)
        {
            _fields.Fields.Add(myInterval);
            _fields.Fields.Add(myUnit);
        }
        public void OnItemChanged(CHsBase _item, ItemChangedTypes _type)
        {
            if (_item != null)
            {
            }
        }
        public CPluginListItems GetChilds()
        {
            // Returns an empty list with sorting off, as the plugin keeps no child items.
            CPluginListItems _lst = new CPluginListItems();
            _lst.Sort = false;
            return _lst;
        }
        public void OnSelectChild(CPluginListItem _child, CGridFields _fields)
        {
        }
        public CPluginListItem CreateChild()
        {
            return null;
        }
        public bool DeleteChild(CPluginListItem _child)
        {
            // Both branches return false, so this method reports every delete request as refused.
            if (_child == null || _child.Tag == null)
                return false;
            return false;
        }
        public void GetLinks(ref List<CPluginLink> _lst)
        {
        }
        /// <summary>
        /// Writes one "project" element; with 360 minutes and °F it carries interval="360" and
        /// unit="°F".
        /// </summary>
        public void SaveToArray(out byte[] _data)
        {
            MemoryStream _ms = new MemoryStream();
            XmlWriter _xml = XmlWriter.Create(_ms);
            try
            {
                _xml.WriteStartElement("project");
                _xml.WriteAttributeString("interval", Interval.GetInterval());
                _xml.WriteAttributeString("unit", Unit.ToString());
                _xml.WriteEndElement();
                // Flushing and closing push the writer's buffered output into the stream before
                // ToArray copies it.
                _xml.Flush();
                _xml.Close();
                _data = _ms.ToArray();
            }
            catch (Exception)
            {
                // On a write failure the caller gets null instead of partial bytes.
                _data = null;
            }
        }
        public void LoadFromArray(byte[] _data)
        {
            // Null data leaves the current settings as they are.
            if (_data != null)
            {
                XmlReader _xml = XmlReader.Create(new MemoryStream(_data));
                try
                {
                    // Moves onto the root element so GetAttribute reads its attributes.
                    _xml.MoveToContent();
                    // Passing the parsed minutes through the int constructor restores the label,
                    // so "720" comes back as "12 h"; if parsing throws, both previous settings
                    // stay in place.
                    Interval = new CComboInterval(int.Parse(_xml.GetAttribute("interval")));
                    Unit = new CComboUnit(_xml.GetAttribute("unit"));
                }
                catch
                {
                    // Failures are only logged; the method does not rethrow.
                    CQConfig.FW.LogError("Wetterprognose-Projektdaten ungültig");
                }
                _xml.Close();
            }
        }
        public bool Validate(ref List<CPluginErrorItem> _lst)
        {
            return true;
        }
        public void Free()
        {
        }
        /// <summary>
        /// With the two methods below, tells the host that children cannot be added, deleted or
        /// moved.
        /// </summary>
        public bool CanAddChilds()
        {
            return false;
        }
        public bool CanDeleteChilds()
        {
            return false;
        }
        public bool CanMoveChilds()
        {
            return false;
        }
        public void MoveChildUp(CPluginListItem _child)
        {
        }
        public void MoveChildDown(CPluginListItem _child)
        {
        }
        public void OnGridChanged()
        {
        }
        public string GetHelpTopic()
        {
            // Relative path of this plugin's help page.
            return @"html/index.htm";
        }
        public bool CanDrop(DragDropDestination _destination, CHsBase _item, int _fieldID)
        {
            return false;
        }
        public void DropOverGrid(CHsBase _item, int _fieldID)
        {
        }
        public CPluginListItem DropOverList(CHsBase _item)
        {
            return null;
        }
        #endregion
    }
}
