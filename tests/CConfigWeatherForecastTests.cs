/*
 * Tests the weather-forecast plug-in through the framework stub, joining it as the host does.
 * xUnit builds a new instance for each test, so each test gets a fresh plug-in and field list that
 * the constructor has already filled. Shown flattens the grid into comparable strings, and Pick
 * sets both fields by entry text. The tests cover the displayed texts, picking values, a save and
 * load round trip, rejected data and the help page.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using de.oblavio_ha.config_framework;
using plugin_weatherforecast;
using Xunit;

namespace tests
{
    /// <summary>
    /// Each test joins the plug-in as the host does: texts loaded, Init, OnSelectNode.
    /// </summary>
    public class CConfigWeatherForecastTests
    {
        private static readonly string _dir = Path.GetDirectoryName(typeof(CConfigWeatherForecast).Assembly.Location);
        private CConfigWeatherForecast _plugin = new CConfigWeatherForecast();
        private CGridFields _fields = new CGridFields();

        public CConfigWeatherForecastTests()
        {
            // The texts go into the shared static framework, so each test reloads the same keys
            // over the previous ones. This load must come before OnSelectNode, or the labels would
            // not be German.
            CQConfig.FW.LoadTexts(Path.Combine(_dir, "lang", "de.xml"));
            _plugin.Init("de", null, new CPluginImageManager());
            _plugin.OnSelectNode(_fields);
        }

        private string[] Shown()
        {
            // One string per field, "label|info|value|entries", lets a single assertion check
            // everything the grid shows.
            return _fields.Fields.Select(_field => _field.Label + "|" + _field.Info + "|" + _field.Value + "|" + string.Join(",", _field.Entries)).ToArray();
        }

        private void Pick(string _interval, string _unit)
        {
            // Field 0 is the interval and field 1 is the unit, the order shown in the first test.
            // First throws if no entry has the given text.
            _fields.Fields[0].Value = _fields.Fields[0].Entries.First(_entry => _entry.ToString() == _interval);
            _fields.Fields[1].Value = _fields.Fields[1].Entries.First(_entry => _entry.ToString() == _unit);
        }

        [Fact]
        public void ShowsBothFieldsWithGermanTextsEntriesAndStartValues()
        {
            Assert.Equal(new[]
            {
                "Aktualisierungsintervall|Wie oft die Wetterprognose neu abgerufen wird.|Aus|Aus,30 min,1 h,2 h,6 h,12 h,24 h",
                "Temperatureinheit|Einheit, in der die Temperaturen angezeigt werden.|°C|°C,°F"
            }, Shown());
        }

        [Fact]
        public void PickThroughFieldsSetsIntervalAndUnit()
        {
            Pick("6 h", "°F");
            // The interval is reported in minutes: 6 h gives 6 × 60 = 360.
            Assert.Equal("360", _plugin.Interval.GetInterval());
            Assert.Equal("°F", _plugin.Unit.ToString());
        }

        [Fact]
        public void SavedPicksLoadIntoNewPlugin()
        {
            Pick("2 h", "°F");
            byte[] _data;
            _plugin.SaveToArray(out _data);
            // The interval is stored in minutes (2 h gives 120) and the unit by its text.
            Assert.Contains("<project interval=\"120\" unit=\"°F\" />", Encoding.UTF8.GetString(_data));
            CConfigWeatherForecast _loaded = new CConfigWeatherForecast();
            // The loading plug-in never ran Init or OnSelectNode, so LoadFromArray alone must
            // restore both values.
            _loaded.LoadFromArray(_data);
            Assert.Equal("2 h", _loaded.Interval.ToString());
            Assert.Equal("°F", _loaded.Unit.ToString());
        }

        [Fact]
        public void InvalidIntervalLogsAndKeepsBothValuesAndNullLoadsNothing()
        {
            string[] _before = Shown();
            TextWriter _stderr = Console.Error;
            StringWriter _log = new StringWriter();
            // LogError writes to Console.Error, so the test captures it here. The finally block
            // restores the real stream even if loading throws.
            Console.SetError(_log);
            try
            {
                _plugin.LoadFromArray(Encoding.UTF8.GetBytes("<project interval=\"x\" unit=\"°F\"/>"));
                _plugin.LoadFromArray(null);
            }
            finally
            {
                Console.SetError(_stderr);
            }
            Assert.Contains("Wetterprognose-Projektdaten ungültig", _log.ToString());
            // The valid unit "°F" is not applied either, because the bad interval rejects the
            // whole project. Loading null also changes nothing.
            Assert.Equal(_before, Shown());
        }

        [Fact]
        public void HelpPageExistsBesidePlugin()
        {
            Assert.True(File.Exists(Path.Combine(_dir, _plugin.GetHelpTopic())));
        }
    }
}
