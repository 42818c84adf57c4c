// Stand-in for the home-automation configuration tool's framework: the host's, not this project's.
// It holds only what the plug-in and the example call.
using System;
using System.Collections.Generic;
using System.Xml;

namespace de.oblavio_ha.config_framework
{
    public interface IPlugin
    {
        void Init(string _defaultLang, XmlReader _configXml, CPluginImageManager _images);
        void OnSelectNode(CGridFields _fields);
        void OnItemChanged(CHsBase _item, ItemChangedTypes _type);
        CPluginListItems GetChilds();
        void OnSelectChild(CPluginListItem _child, CGridFields _fields);
        CPluginListItem CreateChild();
        bool DeleteChild(CPluginListItem _child);
        void GetLinks(ref List<CPluginLink> _lst);
        void SaveToArray(out byte[] _data);
        void LoadFromArray(byte[] _data);
        bool Validate(ref List<CPluginErrorItem> _lst);
        void Free();
        bool CanAddChilds();
        bool CanDeleteChilds();
        bool CanMoveChilds();
        void MoveChildUp(CPluginListItem _child);
        void MoveChildDown(CPluginListItem _child);
        void OnGridChanged();
        string GetHelpTopic();
        bool CanDrop(DragDropDestination _destination, CHsBase _item, int _fieldID);
        void DropOverGrid(CHsBase _item, int _fieldID);
        CPluginListItem DropOverList(CHsBase _item);
    }
    public static class CQConfig
    {
        public static CFramework FW = new CFramework();
    }
    public class CFramework
    {
        private Dictionary<string, string> _texts = new Dictionary<string, string>();
        /// <summary>
        /// Loads a texts file: a root element whose child elements each give the text of the key
        /// in their "key" attribute.
        /// </summary>
        public void LoadTexts(string _file)
        {
            XmlDocument _doc = new XmlDocument();
            _doc.Load(_file);
            foreach (XmlElement _text in _doc.DocumentElement.SelectNodes("*"))
            {
                _texts[_text.GetAttribute("key")] = _text.InnerText;
            }
        }
        public string Translate(string _key)
        {
            string _text;
            return _texts.TryGetValue(_key, out _text) ? _text : _key;
        }
        public void LogError(string _text)
        {
            Console.Error.WriteLine(_text);
        }
    }
    public class CGridFields
    {
        public List<CGridFieldList> Fields { get; } = new List<CGridFieldList>();
    }
    /// <summary>
    /// A combo box field of the grid, bound to the property named _property of _owner.
    /// </summary>
    public class CGridFieldList
    {
        private object _owner;
        private string _property;
        public CGridFieldList(int _width, string _label, string _info, object[] _entries, object _owner, string _property)
        {
            Label = _label;
            Info = _info;
            Entries = _entries;
            this._owner = _owner;
            this._property = _property;
        }
        public string Label { get; }
        public string Info { get; }
        public object[] Entries { get; }
        public object Value
        {
            get { return _owner.GetType().GetProperty(_property).GetValue(_owner); }
            set { _owner.GetType().GetProperty(_property).SetValue(_owner, value); }
        }
    }
    public class CPluginListItems
    {
        public bool Sort { get; set; }
    }
    public class CPluginListItem
    {
        public object Tag { get; set; }
    }
    public class CHsBase
    {
    }
    public class CPluginImageManager
    {
    }
    public class CPluginLink
    {
    }
    public class CPluginErrorItem
    {
    }
    public enum ItemChangedTypes
    {
    }
    public enum DragDropDestination
    {
    }
}
