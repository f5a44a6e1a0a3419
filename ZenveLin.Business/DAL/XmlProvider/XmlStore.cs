using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace MWC.DAL.XmlProvider
{
	/// <summary>
	/// A list of records kept in one XML file (XmlSerializer) in the app's files folder, the one
	/// that Environment.SpecialFolder.Personal names.
	/// </summary>
	public class XmlStore<T>
	{
		private readonly string fileName;
		private readonly XmlSerializer serializer = new XmlSerializer(typeof(List<T>));

		public XmlStore(string fileName)
		{
			this.fileName = fileName;
		}

		private string FilePath
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify), fileName); }
		}

		public List<T> Load()
		{
			if (!File.Exists(FilePath))
				return new List<T>();
			using (FileStream stream = File.OpenRead(FilePath))
				return (List<T>)serializer.Deserialize(stream);
		}

		public void Save(List<T> records)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			using (FileStream stream = File.Create(FilePath))
				serializer.Serialize(stream, records);
		}
	}
}
