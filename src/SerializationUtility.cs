/*
 * Converts objects to and from XML text or files with XmlSerializer. Serializers are built once
 * per type and reused through a locked cache, except in the namespace overload of Obj2XmlStr,
 * which builds a new one on every call. String output is written through a StringWriter into a
 * StringBuilder, and file output is UTF-8. A null object, null xml, null path or missing file
 * gives an empty string, a default value or false instead of being serialized.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using System.Collections;
using System.Globalization;

namespace SerializationUtility
{
	public class SerializationUtility
	{
		public static string Obj2XmlStr(object obj, string nameSpace)
		{
			if(obj==null)
				return string.Empty;
			XmlSerializer x = new XmlSerializer(obj.GetType(), nameSpace);
			
			StringBuilder builder = new StringBuilder();
			StringWriter writer = new StringWriter(builder, CultureInfo.InvariantCulture);

			// Mapping the empty prefix to nameSpace writes it as the default namespace rather than
			// as a prefixed declaration.
			x.Serialize(writer, obj,new XmlSerializerNamespaces(new XmlQualifiedName[] {new XmlQualifiedName("",nameSpace)}));
				return builder.ToString();
		}

		public static string Obj2XmlStr(object obj)
		{
			if(obj==null)
				return string.Empty;
			XmlSerializer x = SerializerCache.GetSerializer(obj.GetType());

			StringBuilder builder = new StringBuilder();
			StringWriter writer = new StringWriter(builder, CultureInfo.InvariantCulture);

			// An empty prefix bound to an empty namespace stops the serializer from adding its
			// default xsi and xsd declarations.
			x.Serialize(writer, obj, new XmlSerializerNamespaces(new XmlQualifiedName[] {new XmlQualifiedName("",string.Empty)}));
				return builder.ToString();
		}

		public static T XmlStr2Obj<T>(string xml)
		{
			if(xml==null)
				return default(T);
			// An empty string is not parsed but becomes a new T, so a T without a parameterless
			// constructor makes this throw.
			if(xml == string.Empty)
				return (T)Activator.CreateInstance(typeof(T)); 
			
			StringReader reader = new StringReader(xml);
			XmlSerializer xmlSerializer = SerializerCache.GetSerializer(typeof(T));
				return (T)xmlSerializer.Deserialize(reader);
		}

		public static T XmlFile2Obj<T>(string path)
		{
			if(path == null)
				return default(T);
			if(!File.Exists(path))
				return default(T);
			// The whole file is read into memory before deserializing.
			byte[] data = File.ReadAllBytes(path);
			MemoryStream ms=new MemoryStream(data);
			XmlSerializer xmlSerializer = SerializerCache.GetSerializer(typeof(T));
				return (T)xmlSerializer.Deserialize(ms);
		}

		public static bool Obj2XmlFile(object obj, string path)
		{
			if(obj==null)
				return false;
			XmlSerializer x = SerializerCache.GetSerializer(obj.GetType());
			// With these settings the file is UTF-8, indented two spaces per level.
			XmlTextWriter writer = new XmlTextWriter(path, Encoding.UTF8); 
			writer.Formatting = Formatting.Indented; 
			writer.Indentation = 2;
			try
			{
				x.Serialize(writer, obj); 
			}
			finally
			{
				writer.Close(); 
			}
			return true;
		}

	}

	internal class SerializerCache
	{
		private static Hashtable hash = new Hashtable();

		public static XmlSerializer GetSerializer(Type type)
		{
			XmlSerializer serializer = null;
			// Holding the lock across lookup and insert keeps two threads from both building and
			// storing a serializer for the same type.
			lock(hash)
			{
				serializer = hash[type] as XmlSerializer;
				if(serializer == null)
				{
					serializer = new XmlSerializer(type);
					hash[type] = serializer;
				}
			}

			return serializer;
		}
	}
}
