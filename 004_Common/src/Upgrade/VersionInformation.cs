/*
 * Holds a release description (id, name, version, date, a list of files with size and hash, and a
 * list of typed actions) and moves it to and from XML with a signature check. ToString and
 * WriteToFile write the same element layout and add a Secure element computed from the joined
 * field text. The string constructor and ReadFromFile parse that layout, rebuild the same text,
 * and fill the object only when the result equals the stored Secure value. FromFile runs
 * ReadFromFile on a blank instance from the private constructor and turns any failure into null.
 * The Secure text and the readers' fixed child order tie writers and readers together, so a change
 * on one side must be mirrored on the other.
 */
using System;
using System.Runtime.CompilerServices;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Common;
namespace Common.Upgrade
{
	#region VersionInformation
	/// <summary>
	/// The two lists are exposed only as array copies through Packages and Actions, and the parsers
	/// replace them outright rather than adding to them.
	/// </summary>
	public class VersionInformation
	{
		#region Public Property

		/// <summary>
		/// One listed file with its name, size and hash, set only through the constructor; the
		/// parsers reject an entry whose size is not above zero or whose name or hash is missing.
		/// </summary>
		public struct Package
		{
			public Package(string name, int size, string hash)
			{
				_name = name;
				_size = size;
				_hash = hash;
			}
			public string Hash
			{
				get { return _hash; }
			}
			public int Size
			{
				get { return _size; }
			}
			public string Name
			{
				get { return _name; }
			}

			#region Private Member
			private string _name;
			private int _size;
			private string _hash;
			#endregion
		}
		/// <summary>
		/// Stored in XML as the integer value, so Execute is 0, Copy 1 and Delete 2; reordering
		/// members changes both the written Type numbers and the signed text.
		/// </summary>
		public enum ActionType
		{
			Execute,
			Copy,
			Delete,
		}
		/// <summary>
		/// One step with its kind and a single string parameter; the parsers accept any
		/// non-negative Type number and cast it, so a value above 2 becomes an ActionType with no
		/// named member.
		/// </summary>
		public struct Action
		{
			#region public member
			public Action(ActionType type, string para)
			{
				this._type = type;
				this._para = para;
			}
			public string Para
			{
				get { return _para; }
			}
			public ActionType Type
			{
				get { return _type; }
			}
			#endregion

			#region private member
			private ActionType _type;
			private string _para;
			#endregion
		}
		#endregion

		#region public member
		#region Class member
		/// <summary>
		/// Used by FromFile to get an empty instance whose fields ReadFromFile then fills.
		/// </summary>
		private VersionInformation()
		{
		}
		// Constructor
		public VersionInformation(int id, string name, string version, DateTime date, Package[] packages, Action[] actions)
		{
			// A null package array throws, while a null or empty action array just leaves the
			// action list empty; the Clear calls act on the field lists created at construction.
			if (Utility.IsNull(packages))
			{
				throw new System.ArgumentException("packages can not be null.", "packages");
			}
            
			this._id = id;
			this._name = name;
			this._version = version;
			this._date = date;
			this._packageList.Clear();
			this._packageList.AddRange(packages);
			this._actionList.Clear();
			if (Utility.IsNotNull(actions) && actions.Length > 0)
			{
				this._actionList.AddRange(actions);
			}
		}
		/// <summary>
		/// Parses an XML string in fragment mode and collects every field into locals. It copies
		/// them into the object only once the Secure value matches and the date parses. An invalid
		/// file entry, action, signature or date throws.
		/// </summary>
		public VersionInformation(string xml)
		{
			using (System.Xml.XmlTextReader r = new System.Xml.XmlTextReader(xml, System.Xml.XmlNodeType.Element, null))
			{
				int id = -1;
				string name = null;
				string version = null;
				string dataStr = null;
				List<Package> packageList = new List<Package>();
				List<Action> actionList = new List<Action>();
				string secure = null;
				// With no resolver the reader does not fetch external resources. Skipping
				// whitespace matters because the chained Read calls below expect the next node to
				// be the next element or text, and indented output would otherwise put whitespace
				// nodes between them.
				r.XmlResolver = null;
				r.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
				while (r.Read())
				{
					if (r.NodeType == System.Xml.XmlNodeType.Element)
					{
						switch (r.Name)
						{
							case "ID":
								// int.TryParse sets its out value to 0 on failure, so id is reset
								// to -1; a missing text node leaves id at its initial -1.
								if (r.Read() && r.NodeType == System.Xml.XmlNodeType.Text && int.TryParse(r.Value, out id) == false)
								{
									id = -1;
								}
								break;

							case "Name":
								if (r.Read() && r.NodeType == System.Xml.XmlNodeType.Text)
								{
									name = r.Value;
								}
								break;

							case "Version":
								if (r.Read() && r.NodeType == System.Xml.XmlNodeType.Text)
								{
									version = r.Value;
								}
								break;

							case "Date":
								if (r.Read() && r.NodeType == System.Xml.XmlNodeType.Text)
								{
									dataStr = r.Value;
								}
								break;

							case "PackageList":
								// A self-closing PackageList has no end element, so entering the
								// loop would consume the rest of the document looking for one.
								if (r.IsEmptyElement)
								{
									break;
								}
								// Reads until the PackageList end tag; nodes that are not
								// elements, such as end tags of finished entries, fall through and
								// are skipped.
								while (r.Read())
								{
									if (r.NodeType == System.Xml.XmlNodeType.EndElement && r.Name == "PackageList")
									{
										break;
									}
									else if (r.NodeType == System.Xml.XmlNodeType.Element)
									{
										string fileName = null;
										int fileSize = -1;
										string fileHash = null;
										// Children must come in the order Name, Size, Hash, each
										// with text. After Name's text, the first Read lands on
										// Name's end tag and the second on Size, which is why each
										// later step reads twice. A missing or reordered child
										// leaves a local unset and leads to the exception below.
										if (r.Name == "File"
											&& r.Read()
											&& r.NodeType == System.Xml.XmlNodeType.Element && r.Name == "Name"
											&& r.Read()
											&& r.NodeType == System.Xml.XmlNodeType.Text)
										{
											fileName = r.Value;
											if (r.Read()
											&& r.Read()
											&& r.NodeType == System.Xml.XmlNodeType.Element && r.Name == "Size"
											&& r.Read()
											&& r.NodeType == System.Xml.XmlNodeType.Text)
											{
												if (int.TryParse(r.Value, out fileSize) == false)
												{
													fileSize = -1;
												}
												if (r.Read()
												&& r.Read()
												&& r.NodeType == System.Xml.XmlNodeType.Element && r.Name == "Hash"
												&& r.Read()
												&& r.NodeType == System.Xml.XmlNodeType.Text)
												{
													fileHash = r.Value;
												}
											}
										}
										// A size of 0, a non-numeric size (reset to -1), or an
										// absent name or hash all throw, so one bad entry rejects
										// the whole description.
										if (fileSize > 0 && Utility.IsNotNull(fileName) && Utility.IsNotNull(fileHash))
										{
											packageList.Add(new Package(fileName, fileSize, fileHash));
										}
										else
										{
											throw new Exception("Invalid package file, name=" + fileName + ", size=" + fileSize.ToString() + ", hash=" + fileHash);
										}
									}
								}
								break;

							case "ActionList":
								// Same guard as for PackageList: a self-closing ActionList has no
								// end tag to stop the loop.
								if (r.IsEmptyElement == false)
								{
									while (r.Read())
									{
										if (r.NodeType == System.Xml.XmlNodeType.EndElement && r.Name == "ActionList")
										{
											break;
										}
										else if (r.NodeType == System.Xml.XmlNodeType.Element)
										{
											int type = -1;
											string para = null;
											// Same fixed order as file entries: Type then Para,
											// each holding text, with the double Read stepping
											// over Type's end tag to Para.
											if (r.Name == "Action"
											 && r.Read()
											 && r.NodeType == System.Xml.XmlNodeType.Element && r.Name == "Type"
											 && r.Read()
											 && r.NodeType == System.Xml.XmlNodeType.Text)
											{
												if (int.TryParse(r.Value, out type) == false)
												{
													type = -1;
												}
												if (r.Read()
											 && r.Read()
											 && r.NodeType == System.Xml.XmlNodeType.Element && r.Name == "Para"
											 && r.Read()
											 && r.NodeType == System.Xml.XmlNodeType.Text)
												{
													para = r.Value;
												}
											}
											// An empty Para element yields no text node, so para
											// stays null and this throws too.
											if (type >= 0 && Utility.IsNotNull(para))
											{
												actionList.Add(new Action((ActionType)type, para));
											}
											else
											{
												throw new Exception("Invalid action, type=" + type.ToString() + ", para=" + para);
											}
										}
									}
								}
								break;

							case "Secure":
								if (r.Read() && r.NodeType == System.Xml.XmlNodeType.Text)
								{
									secure = r.Value;
								}
								break;
						}
					}
				}

				// Rebuilds the signed text exactly as the writers do: id, name, version and the
				// raw date string, then name, size and hash for each file, then type number and
				// parameter for each action, with no separators. For id 3, name "App", version
				// "1.0", date text D, file "a.dll" of size 120 with hash "H" and a Copy action on
				// "x", the text is "3App1.0Da.dll120H1x".
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				builder.Append(id.ToString() + name + version + dataStr);
				foreach (Package item in packageList)
				{
					builder.Append(item.Name + item.Size.ToString() + item.Hash);
				}
				foreach (Action item in actionList)
				{
					builder.Append((int)item.Type + item.Para);
				}

				// The expected value is DesEncrypt of the text, with DesEncrypt of that same text
				// passed as the second argument; it must equal the Secure element's text exactly.
				if (Utility.DesEncrypt(builder.ToString(), Utility.DesEncrypt(builder.ToString())) == secure)
				{
					// The date is parsed only after the signature matches, and the signed text
					// uses the raw date string, so the parsed DateTime plays no part in
					// verification.
					if (DateTime.TryParse(dataStr, out this._date) == false)
					{
						throw new Exception("Invalid date format.");
					}

					this._id = id;
					this._name = name;
					this._version = version;
					this._packageList = packageList;
					this._actionList = actionList;
				}
				else
				{
					throw new Exception("Invalid secure information.");
				}
			}
		}
		#endregion

		#region Property member
		public int ID
		{
			get { return this._id; }
		}
		public string Name
		{
			get { return this._name; }
		}
		public string Version
		{
			get { return this._version; }
		}
		public DateTime Date
		{
			// Builds a new DateTime from the parts down to seconds, so fractions of a second are
			// dropped and Kind is Unspecified.
			get { return new DateTime(this._date.Year, this._date.Month, this._date.Day, this._date.Hour, this._date.Minute, this._date.Second); }
		}
		public Package[] Packages
		{
			// ToArray hands out a copy, so changing the returned array does not change this
			// object.
			get { return this._packageList.ToArray(); }
		}
		public Action[] Actions
		{
			get { return this._actionList.ToArray(); }
		}
		#endregion

		#region Function member

		/// <summary>
		/// Serializes to indented UTF-16 XML in memory with no XML declaration, then decodes the
		/// bytes back to a string with the same encoding.
		/// </summary>
		public override string ToString()
		{
			using (MemoryStream memStream = new MemoryStream())
			using (System.Xml.XmlTextWriter w = new System.Xml.XmlTextWriter(memStream, System.Text.Encoding.Unicode))
			{
				w.Formatting = System.Xml.Formatting.Indented;
				w.WriteStartElement("VersionInfo");
				w.WriteStartElement("ID");
				w.WriteValue(this._id);
				w.WriteEndElement();
				w.WriteStartElement("Name");
				w.WriteValue(this._name);
				w.WriteEndElement();
				w.WriteStartElement("Version");
				w.WriteValue(this._version);
				w.WriteEndElement();
				w.WriteStartElement("Date");
				// This date text is the same string fed into the Secure text below; readers sign
				// the raw text they read, so verification does not depend on re-parsing it.
				w.WriteValue(this._date.ToString());
				w.WriteEndElement();
				w.WriteStartElement("PackageList ");
				foreach (Package item in this._packageList)
				{
					w.WriteStartElement("File");
					w.WriteStartElement("Name");
					w.WriteValue(item.Name);
					w.WriteEndElement();
					w.WriteStartElement("Size");
					w.WriteValue(item.Size);
					w.WriteEndElement();
					w.WriteStartElement("Hash");
					w.WriteValue(item.Hash);
					w.WriteEndElement();
					w.WriteEndElement();
				}
				w.WriteEndElement();
				w.WriteStartElement("ActionList ");
				foreach (Action item in this._actionList)
				{
					w.WriteStartElement("Action");
					w.WriteStartElement("Type");
					// Type is written as its integer, matching what the parsers read with
					// int.TryParse and what the Secure text contains.
					w.WriteValue(((int)item.Type).ToString());
					w.WriteEndElement();
					w.WriteStartElement("Para");
					w.WriteValue(item.Para);
					w.WriteEndElement();
					w.WriteEndElement();
				}
				w.WriteEndElement();
				w.WriteStartElement("Secure");
				{
					System.Text.StringBuilder builder = new System.Text.StringBuilder();
					// Must stay identical to the text built in the parsers, including
					// _date.ToString() for the date, or every written description will fail
					// verification on read.
					builder.Append(this._id.ToString() + this._name + this._version + this._date.ToString());
					foreach (Package item in this._packageList)
					{
						builder.Append(item.Name + item.Size.ToString() + item.Hash);
					}
					foreach (Action item in this._actionList)
					{
						builder.Append((int)item.Type + item.Para);
					}
					w.WriteValue(Utility.DesEncrypt(builder.ToString(), Utility.DesEncrypt(builder.ToString())));
				}
				w.WriteEndElement();
				w.WriteEndElement();
				// Flushing the writer pushes buffered XML into the stream before its bytes are
				// copied out.
				w.Flush();
				memStream.Flush();
				return Utility.Bytes2String(memStream.ToArray(), System.Text.Encoding.Unicode);
			}
		}

		/// <summary>
		/// Writes the same layout as ToString directly to a file, adding an XML declaration marked
		/// standalone; the writer creates or overwrites the file.
		/// </summary>
		public void WriteToFile(string fileName)
		{
			using (System.Xml.XmlTextWriter w = new System.Xml.XmlTextWriter(fileName, System.Text.Encoding.Unicode))
			{
				w.Formatting = System.Xml.Formatting.Indented;
				w.WriteStartDocument(true);
				w.WriteStartElement("VersionInfo");
				w.WriteStartElement("ID");
				w.WriteValue(this._id);
				w.WriteEndElement();
				w.WriteStartElement("Name");
				w.WriteValue(this._name);
				w.WriteEndElement();
				w.WriteStartElement("Version");
				w.WriteValue(this._version);
				w.WriteEndElement();
				w.WriteStartElement("Date");
				w.WriteValue(this._date.ToString());
				w.WriteEndElement();
				w.WriteStartElement("PackageList ");
				foreach (Package item in this._packageList)
				{
					w.WriteStartElement("File");
					w.WriteStartElement("Name");
					w.WriteValue(item.Name);
					w.WriteEndElement();
					w.WriteStartElement("Size");
					w.WriteValue(item.Size);
					w.WriteEndElement();
					w.WriteStartElement("Hash");
					w.WriteValue(item.Hash);
					w.WriteEndElement();
					w.WriteEndElement();
				}
				w.WriteEndElement();
				w.WriteStartElement("ActionList ");
				foreach (Action item in this._actionList)
				{
					w.WriteStartElement("Action");
					w.WriteStartElement("Type");
					w.WriteValue(((int)item.Type).ToString());
					w.WriteEndElement();
					w.WriteStartElement("Para");
					w.WriteValue(item.Para);
					w.WriteEndElement();
					w.WriteEndElement();
				}
				w.WriteEndElement();
				w.WriteStartElement("Secure");
				{
					System.Text.StringBuilder builder = new System.Text.StringBuilder();
					builder.Append(this._id.ToString() + this._name + this._version + this._date.ToString());
					foreach (Package item in this._packageList)
					{
						builder.Append(item.Name + item.Size.ToString() + item.Hash);
					}
					foreach (Action item in this._actionList)
					{
						builder.Append((int)item.Type + item.Para);
					}
					w.WriteValue(Utility.DesEncrypt(builder.ToString(), Utility.DesEncrypt(builder.ToString())));
				}
				w.WriteEndElement();
				w.WriteEndElement();
				w.WriteEndDocument();
				w.Flush();
			}
		}
		/// <summary>
		/// Same parsing and verification as the string constructor, reading from a file path;
		/// fields are replaced only after the Secure value matches.
		/// </summary>
		public void ReadFromFile(string filePath)
		{
			using (System.Xml.XmlTextReader r = new System.Xml.XmlTextReader(filePath))
			{
				int id = -1;
				string name = null;
				string version = null;
				string dataStr = null;
				List<Package> packageList = new List<Package>();
				List<Action> actionList = new List<Action>();
				string secure = null;
				r.XmlResolver = null;
				r.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
				while (r.Read())
				{
					if (r.NodeType == System.Xml.XmlNodeType.Element)
					{
						switch (r.Name)
						{
							case "ID":
								if (r.Read() && r.NodeType == System.Xml.XmlNodeType.Text && int.TryParse(r.Value, out id) == false)
								{
									id = -1;
								}
								break;

							case "Name":
								if (r.Read() && r.NodeType == System.Xml.XmlNodeType.Text)
								{
									name = r.Value;
								}
								break;

							case "Version":
								if (r.Read() && r.NodeType == System.Xml.XmlNodeType.Text)
								{
									version = r.Value;
								}
								break;

							case "Date":
								if (r.Read() && r.NodeType == System.Xml.XmlNodeType.Text)
								{
									dataStr = r.Value;
								}
								break;

							case "PackageList":
								if (r.IsEmptyElement)
								{
									break;
								}
								while (r.Read())
								{
									if (r.NodeType == System.Xml.XmlNodeType.EndElement && r.Name == "PackageList")
									{
										break;
									}
									else if (r.NodeType == System.Xml.XmlNodeType.Element)
									{
										string fileName = null;
										int fileSize = -1;
										string fileHash = null;
										if (r.Name == "File"
											&& r.Read()
											&& r.NodeType == System.Xml.XmlNodeType.Element && r.Name == "Name"
											&& r.Read()
											&& r.NodeType == System.Xml.XmlNodeType.Text)
										{
											fileName = r.Value;
											if (r.Read()
											&& r.Read()
											&& r.NodeType == System.Xml.XmlNodeType.Element && r.Name == "Size"
											&& r.Read()
											&& r.NodeType == System.Xml.XmlNodeType.Text)
											{
												if (int.TryParse(r.Value, out fileSize) == false)
												{
													fileSize = -1;
												}
												if (r.Read()
												&& r.Read()
												&& r.NodeType == System.Xml.XmlNodeType.Element && r.Name == "Hash"
												&& r.Read()
												&& r.NodeType == System.Xml.XmlNodeType.Text)
												{
													fileHash = r.Value;
												}
											}
										}
										if (fileSize > 0 && Utility.IsNotNull(fileName) && Utility.IsNotNull(fileHash))
										{
											packageList.Add(new Package(fileName, fileSize, fileHash));
										}
										else
										{
											throw new Exception("Invalid package file, name=" + fileName + ", size=" + fileSize.ToString() + ", hash=" + fileHash);
										}
									}
								}
								break;

							case "ActionList":
								if (r.IsEmptyElement == false)
								{
									while (r.Read())
									{
										if (r.NodeType == System.Xml.XmlNodeType.EndElement && r.Name == "ActionList")
										{
											break;
										}
										else if (r.NodeType == System.Xml.XmlNodeType.Element)
										{
											int type = -1;
											string para = null;
											if (r.Name == "Action"
											 && r.Read()
											 && r.NodeType == System.Xml.XmlNodeType.Element && r.Name == "Type"
											 && r.Read()
											 && r.NodeType == System.Xml.XmlNodeType.Text)
											{
												if (int.TryParse(r.Value, out type) == false)
												{
													type = -1;
												}
												if (r.Read()
											 && r.Read()
											 && r.NodeType == System.Xml.XmlNodeType.Element && r.Name == "Para"
											 && r.Read()
											 && r.NodeType == System.Xml.XmlNodeType.Text)
												{
													para = r.Value;
												}
											}
											if (type >= 0 && Utility.IsNotNull(para))
											{
												actionList.Add(new Action((ActionType)type, para));
											}
											else
											{
												throw new Exception("Invalid action, type=" + type.ToString() + ", para=" + para);
											}
										}
									}
								}
								break;

							case "Secure":
								if (r.Read() && r.NodeType == System.Xml.XmlNodeType.Text)
								{
									secure = r.Value;
								}
								break;
						}
					}
				}

				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				builder.Append(id.ToString() + name + version + dataStr);
				foreach (Package item in packageList)
				{
					builder.Append(item.Name + item.Size.ToString() + item.Hash);
				}
				foreach (Action item in actionList)
				{
					builder.Append((int)item.Type + item.Para);
				}

				// Same check as in the string constructor; the file must carry the Secure value
				// computed by a writer from identical field text.
				if (Utility.DesEncrypt(builder.ToString(), Utility.DesEncrypt(builder.ToString())) == secure)
				{
					if (DateTime.TryParse(dataStr, out this._date) == false)
					{
						throw new Exception("Invalid date format.");
					}

					this._id = id;
					this._name = name;
					this._version = version;
					this._packageList = packageList;
					this._actionList = actionList;
				}
				else
				{
					throw new Exception("Invalid secure information.");
				}

			}
		}

		/// <summary>
		/// Any exception, such as a missing file, malformed XML, a bad entry, a signature mismatch
		/// or a bad date, returns null instead of propagating, so callers must check for null.
		/// </summary>
		public static VersionInformation FromFile(string fileName)
		{
			try { VersionInformation result = new VersionInformation(); result.ReadFromFile(fileName); return result; }
			catch { return null; }
		}

		#endregion

		#region private member

		private int _id;
		private string _name;
		private string _version;
		private DateTime _date;
		/// <summary>
		/// Initialized here so instances from either constructor start with non-null lists.
		/// </summary>
		private List<Package> _packageList = new List<Package>();
		private List<Action> _actionList = new List<Action>();

		#endregion
		#endregion
	}
	#endregion
}
