/*
 * Loads and saves a configuration object of type T as an XML file through XmlSerializer. Both
 * operations take one static lock, which also guards the serializer cache. Static fields of a
 * generic class exist once per closed type, so the lock and cache are shared by all calls for the
 * same T. relatedTypes are handed to the serializer as extra known types, for example derived
 * classes that appear in the object graph.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace IxreVik.Common
{
    /// <example>
    ///--------------------------------------------------------
    ///[XmlRoot("ServerConfiguration")]
    ///    public class ServerConfiguration : XmlConfigFile&lt;ServerConfiguration&gt;
    ///    {
    ///--------------------------------------------------------
    /// 读配置 ServerConfiguration configFile = ServerConfiguration.LoadFromFile(@"Config.xml");
    /// 
    /// 写配置 ServerConfiguration.SaveToFile(configFile, @"Config.xml");
    /// 
    /// </example>
    /// <typeparam name="T"></typeparam>
    public class XmlConfigFile<T>
    {
        /// <summary>
        /// Serializes loads and saves of the same T, including overlapping reads and writes of one
        /// file, and protects xmlSerializers, which is read and written only while this lock is
        /// held.
        /// </summary>
        static readonly object _configFileLocker = new object();

        /// <summary>
        /// Each entry holds the config type, the related-type array it was built with, and the
        /// serializer.
        /// </summary>
        static List<Tuple<Type, Type[], XmlSerializer>> xmlSerializers = new List<Tuple<Type, Type[], XmlSerializer>>();

        /// <summary>
        /// 从文件中读取配置.
        /// </summary>
        /// <param name="filePath">配置文件路径.</param>
        /// <param name="relatedTypes">关联类型.</param>
        /// <returns>配置对象.</returns>
        public static T LoadFromFile(string filePath, params Type[] relatedTypes)
        {
            T config = default!;

            lock (_configFileLocker)
            {
                var serializer = GetXmlSerializer(typeof(T), relatedTypes);
                // FileMode.Open throws if the file does not exist, and nothing here catches it, so
                // the caller receives the exception.
                using (var reader = new FileStream(filePath, FileMode.Open))
                {
                    config = (T)serializer.Deserialize(reader)!;
                }
            }

            return config;
        }

        /// <summary>
        /// 将配置保存到文件.
        /// </summary>
        /// <param name="config">配置对象.</param>
        /// <param name="filePath">配置文件路径.</param>
        /// <param name="relatedTypes">关联类型.</param>
        public static void SaveToFile(T config, string filePath, params Type[] relatedTypes)
        {
            lock (_configFileLocker)
            {
                var serializer = GetXmlSerializer(typeof(T), relatedTypes);
                StringBuilder sb = new StringBuilder();
                // Writing through Utf8StringWriter makes the XML declaration state utf-8. A plain
                // StringWriter reports UTF-16, and the serializer would write that encoding into
                // the declaration.
                using (var writer = new Utf8StringWriter(sb))
                {
                    serializer.Serialize(writer, config);
                }
                var xmlData = sb.ToString();
                // The text is then written with Encoding.UTF8, so the bytes on disk match the
                // declared encoding.
                System.IO.File.WriteAllText(filePath, xmlData, System.Text.Encoding.UTF8);
            }
        }

        /// <summary>
        /// Cache of XmlSerializers to avoid recreation.
        /// </summary>
        /// <param name="realConfigType">The real configuration type.</param>
        /// <param name="relatedTypes">The related types.</param>
        /// <returns>The XmlSerializer.</returns>
        static XmlSerializer GetXmlSerializer(Type realConfigType, Type[] relatedTypes)
        {
            XmlSerializer serializer;
            // An entry matches when the type is the same and every requested related type is in
            // its array. A serializer cached for {A,B} is reused for {A} or for no related types,
            // but asking for {A,B} after only {A} was cached builds and adds a new one.
            var item = xmlSerializers.Where(x => x.Item1 == realConfigType && relatedTypes.All(y => x.Item2.Contains(y))).FirstOrDefault();
            if (item == null)
            {
                serializer = new XmlSerializer(realConfigType, relatedTypes);
                xmlSerializers.Add(new Tuple<Type, Type[], XmlSerializer>(realConfigType, relatedTypes, serializer));
            }
            else
            {
                serializer = item.Item3;
            }
            return serializer;
        }
    }

    /// <summary>
    /// A StringWriter that reports UTF-8 as its encoding, which XmlSerializer reads when it writes
    /// the declaration.
    /// </summary>
    public class Utf8StringWriter : StringWriter
    {
        public Utf8StringWriter(StringBuilder sb) : base(sb) { }

        public override System.Text.Encoding Encoding
        {
            get { return System.Text.Encoding.UTF8; }
        }
    }

}
