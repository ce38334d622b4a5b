/*
 * Keeps the converter's two user settings, the MetaTrader folder path and the real-spread flag, as
 * one lazily loaded shared instance. The first read of Instance deserializes MtImportConfig.xml
 * from the application's startup folder, Save writes that same file, and Reload drops the cached
 * object so the next Instance read loads the file again.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace Convert2FXT
{
    public class Config
   {
       private static Config instance;

       #region PERSISTANT FIELDS
       private string _mtPath = "";
       private bool _useRealSpread = true;
       #endregion

       #region PUBLIC FIELDS
       public string MtFolderPath
       { get { return _mtPath; } set { _mtPath = value; } }

       public bool UseRealSpread
       { get { return _useRealSpread; } set { _useRealSpread = value; } }
       #endregion

       /// <summary>
       /// XmlIgnore keeps the static accessor out of the XML, so only the two read/write instance
       /// properties are persisted.
       /// </summary>
       [XmlIgnore]
       public static Config Instance
       {
           get
           {
               // Any failure while opening or deserializing the file, such as a missing file or
               // malformed XML, is swallowed and replaced by defaults: an empty path with real
               // spread on.
               if (instance == null)
               {
                   try
                   {
                       using (FileStream fs = new FileStream(Path.Combine(System.Windows.Forms.Application.StartupPath, "MtImportConfig.xml"), FileMode.Open))
                       {
                           XmlSerializer serializer = new XmlSerializer(typeof(Config));
                           instance = (Config)serializer.Deserialize(fs);
                       }
                   }
                   catch (Exception)
                   {
                       instance = new Config();
                   }
               }

               return instance;
           }
       }
       public Config(){}

       public static void Reload()
       {
           instance = null;
       }

       /// <summary>
       /// Writes the file that Instance reads, so a later Reload picks the saved settings up.
       /// </summary>
       public void Save()
       {
           using (StreamWriter sw = new StreamWriter(Path.Combine(System.Windows.Forms.Application.StartupPath, "MtImportConfig.xml")))
           {
               XmlSerializer serializer = new XmlSerializer(typeof(Config));
               serializer.Serialize(sw, this);
           }
       }
   }
}
