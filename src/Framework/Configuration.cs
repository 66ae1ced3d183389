using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Xml;

namespace Brarira.Framework
{
  /// <summary>
  /// Loads the XML settings file into in-memory sections when constructed. Changes reach the file
  /// only through SaveSettings.
  /// </summary>
  public class Configuration
  {
    // Hashtable of NameValueCollections for stashing config settings in memory.
    private Hashtable _settings;

    public Configuration()
    {
      LoadSettings();
    }

    private NameValueCollection AppSettings
    {
      get { return GetSection("appSettings"); }
    }

    /// <summary>
    /// An unknown section is created empty and kept, so SaveSettings later writes it as an empty
    /// element.
    /// </summary>
    public NameValueCollection GetSection(string sectionName)
    {
      if (!_settings.ContainsKey(sectionName))
        _settings.Add(sectionName, new NameValueCollection());

      return (NameValueCollection)_settings[sectionName];
    }

    public string GetAppSetting(string key, string defaultValue)
    {
      // Does not throw exception if bad key.
      try
      {
        string result = AppSettings[key];
        if (result == null)
          return defaultValue;

        return result;
      }
      catch
      {
        return defaultValue;
      }
    }

    public void SetAppSetting(string key, object value)
    {
      // A null value throws NullReferenceException.
      AppSettings[key] = value.ToString();
    }
    
    public void SaveSettings()
    {
      // Overwrites the whole file as UTF-16. Sections come out in Hashtable order, not the order
      // they were loaded.
      XmlTextWriter xmlTextWriter = new XmlTextWriter(ConfigFileName, Encoding.Unicode);
      xmlTextWriter.Formatting = Formatting.Indented;
      xmlTextWriter.WriteStartDocument();
      xmlTextWriter.WriteStartElement("configuration");

      foreach (string sectionName in _settings.Keys)
      {
        xmlTextWriter.WriteStartElement(sectionName);

        NameValueCollection nameValueCollection = 
          (NameValueCollection)_settings[sectionName];

        foreach (string key in nameValueCollection.AllKeys)
        {
          xmlTextWriter.WriteStartElement("add");
          xmlTextWriter.WriteAttributeString("key", key);
          xmlTextWriter.WriteAttributeString("value", nameValueCollection[key]);
          xmlTextWriter.WriteEndElement();
        }
        xmlTextWriter.WriteEndElement();
      }

      xmlTextWriter.WriteEndElement();
      xmlTextWriter.Close();
    }

    private void LoadSettings()
    {
      // Define a file name for the backup copy.
      string BackupConfigFileName = ConfigFileName + ".old";
      
      try
      {
        // Reset before parsing, so a retry after the backup is restored starts from an empty
        // table.
        _settings = new Hashtable();

        using (FileStream fs = new FileStream(ConfigFileName, FileMode.Open))
        {
          // Load the config file through a text reader that resolves no external resources.
          XmlDocument xmlDocument = new XmlDocument();
          XmlTextReader xmlTextReader = new XmlTextReader(fs);
          // No resolver, so no external DTDs or entities are fetched while loading.
          xmlTextReader.XmlResolver = null;
          xmlDocument.Load(xmlTextReader);
          
          fs.Close();

          // Retrieve the configuration node and iterate through the child section nodes.
          XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("configuration");

          // A file without a configuration element throws here, and the outer catch treats it as
          // corrupt.
          foreach (XmlNode sectionNode in xmlNodeList[0].ChildNodes)
          {
            // Add the section name and nested name-value pair settings.
            _settings.Add(sectionNode.Name, GetSectionSettings(sectionNode.ChildNodes));
          } //foreach
        } //using

        // The backup is copied only after a successful parse, so ".old" holds the last file that
        // loaded.
        try
        {
          // Copy valid configuration file to backup file.
          File.Copy(ConfigFileName, BackupConfigFileName, true);
        } //try
        catch
        {
          // Ignore exceptions - backup file is a bonus, not essential.
        } //catch
      } //try
      catch
      {
        // Configuration file is corrupt - delete it. The name is read once, as reading it again
        // would create a blank file in its place.
        string configFileName = ConfigFileName;
        File.Delete(configFileName);
        
        // The recursion ends because the backup is moved away: a second failure finds no backup
        // and throws.
        if ( File.Exists(BackupConfigFileName) )
        {
          // Restore our back up configuration file.
          File.Move(BackupConfigFileName, configFileName);

          // Recursively call this method to attempt to load the restored file.
          LoadSettings();
        } //if ( File.Exists(BackupConfigFileName) )
        else
          throw new ApplicationException("Config file is corrupt - content lost.");
      }
    }
    
    private NameValueCollection GetSectionSettings(XmlNodeList nodes)
    {
      NameValueCollection nameValueCollection = new NameValueCollection();
      
      // Iterate through the child nodes of the section node.
      foreach (XmlNode node in nodes)
      {
        // Do not attempt to read comment nodes.
        if (!(node is XmlComment))
        {
          XmlAttributeCollection attributes = node.Attributes;

          // Elements without attributes are skipped. One missing "key" or "value" throws, which
          // marks the file corrupt. A repeated key joins its values with commas.
          if (attributes.Count > 0)
          {
            // Add the "key" and "value" attributes to name-value pair collection
            nameValueCollection.Add(attributes["key"].Value, attributes["value"].Value);
          }
        }
      }
      
      return nameValueCollection;
    }

    private string ConfigFileName
    {
      get
      {
        // Program directory plus the assembly file name plus ".config", for example "App.exe"
        // gives "App.exe.config".
        String configName = Path.Combine(Program.Location, Path.GetFileName(Program.Assembly.GetName().CodeBase)) + ".config";

        if (!File.Exists(configName))
        {
          // See if their is a .config file available instead of .exe.config file.
          string altConfigName = configName.Replace(".exe.config", ".config");

          if (File.Exists(altConfigName))
          {
            // An existing "App.config" is renamed to "App.exe.config".
            File.Move(altConfigName, configName);
          }
          else
          {
            // Create the basic configuration file prototype.
            XmlTextWriter xmlTextWriter = new XmlTextWriter(configName, Encoding.ASCII);
            xmlTextWriter.Formatting = Formatting.Indented;
            xmlTextWriter.WriteStartDocument();
            xmlTextWriter.WriteStartElement("configuration");
            xmlTextWriter.WriteStartElement("appSettings");
            xmlTextWriter.Close();
          }
        }

        return configName;
      }
    }
  }
}
