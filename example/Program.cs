/*
 * Runs the weather-forecast plug-in from the command line in place of its host. It loads the
 * German texts, initialises the plug-in and reads the project file named by the first argument if
 * that file exists. Each later argument then picks an entry of one grid field. Finally it prints
 * the fields, saves the project back to that file and prints the saved data and the help page
 * path.
 */
using System;
using System.IO;
using System.Linq;
using de.oblavio_ha.config_framework;
using plugin_weatherforecast;

namespace example
{
    /// <summary>
    /// Does the host's part: loads the plug-in, shows its fields, applies the picks and saves the project.
    /// </summary>
    public class CProgram
    {
        public static int Main(string[] _args)
        {
            // The lang folder and the help topic are both resolved against the plug-in assembly's
            // folder, not the working directory.
            string _dir = Path.GetDirectoryName(typeof(CConfigWeatherForecast).Assembly.Location);
            CQConfig.FW.LoadTexts(Path.Combine(_dir, "lang", "de.xml"));
            CConfigWeatherForecast _plugin = new CConfigWeatherForecast();
            _plugin.Init("de", null, new CPluginImageManager());
            // The first argument must be given: it is read only if the file exists, but it is
            // always written at the end.
            if (File.Exists(_args[0]))
            {
                _plugin.LoadFromArray(File.ReadAllBytes(_args[0]));
            }
            CGridFields _fields = new CGridFields();
            _plugin.OnSelectNode(_fields);
            // Argument i+1 picks field i, so the loop stops at whichever runs out first. For
            // example, "p.xml 2h" sets only the first field. First throws if no entry's text
            // matches the argument exactly.
            for (int _i = 0; _i < _fields.Fields.Count && _i + 1 < _args.Length; _i++)
            {
                CGridFieldList _field = _fields.Fields[_i];
                _field.Value = _field.Entries.First(_entry => _entry.ToString() == _args[_i + 1]);
            }
            foreach (CGridFieldList _field in _fields.Fields)
            {
                Console.WriteLine(_field.Label + ": " + _field.Value + " [" + string.Join(", ", _field.Entries) + "] " + _field.Info);
            }
            byte[] _data;
            _plugin.SaveToArray(out _data);
            // A null result counts as failure and leaves the project file unchanged.
            if (_data == null)
            {
                Console.Error.WriteLine("saving failed");
                return 1;
            }
            File.WriteAllBytes(_args[0], _data);
            Console.WriteLine(new StreamReader(new MemoryStream(_data)).ReadToEnd());
            Console.WriteLine(Path.GetFullPath(Path.Combine(_dir, _plugin.GetHelpTopic())));
            return 0;
        }
    }
}
