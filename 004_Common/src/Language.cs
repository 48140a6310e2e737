#define LogIllegal

using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Xml;


namespace Common
{
	public class Language : IDisposable
	{
		private DataSet _languages;
		private Hashtable _currentLanguage;
        Hashtable _fileTable = new Hashtable();
		private string _defaultLanguage;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="path">The path where the files which containing the languages are stored<c>path</c></param>
		public Language(string path)
		{
			_languages = new DataSet();
			_languages.CaseSensitive = true;
			_currentLanguage = new Hashtable();

			ReadLanguages(path);
		}

		/// <summary>
		/// Default Constructor, need call ReadLanguages method separately
		/// </summary>
		public Language()
		{
			_languages = new DataSet();
			_languages.CaseSensitive = true;
			_currentLanguage = new Hashtable();
		}


		/// <summary>
		/// Get/Set current install language 
		/// </summary>
		public string CurrentLanguage
		{
			get
			{
				if(_currentLanguage == null)
				{
					return null;
				}
				else
				{
					return this._languages.DataSetName;
				}
			}
			set
			{
				if(!_languages.Tables.Contains(value))
				{
					throw new Exception("The language you selected is not exists");
				}
				else
				{
					_languages.DataSetName =value;
					_currentLanguage = DataTable2Hashtable(_languages.Tables[value]);
					
					if(this._languageChanged != null)
					{
						_languageChanged(this,new EventArgs());
					}
				}
			}
		}

		/// <summary>
		/// For accessing items in the current language in easier way
		/// </summary>
		public string this[string item]
		{
			get
			{
				if(_currentLanguage.Contains(item))
				{
					return (string)_currentLanguage[item];
				}
				else
				{
#if LogIllegal
					Utility.WriteLog("Invalid language item: " + item);			
#endif
					return item;
				}
			}
			set
			{
				_currentLanguage[item] = value;
				DataTable dataTable = _languages.Tables[_languages.DataSetName];
				DataRow dataRow = dataTable.Rows.Find(item);
				if(dataRow == null)
				{
					dataRow = dataTable.NewRow();
					dataRow[0] = item;
					dataRow[1] = value;
					dataTable.Rows.Add(dataRow);
				}
				else
				{
					dataRow[1] = value;
				}
			}
		}

		/// <summary>
		/// Get the content of current language table
		/// </summary>
		public DataTable CurrentLanguageTable
		{
			get
			{
				if(_currentLanguage == null)
				{
					return null;
				}
				else
				{
					return _languages.Tables[_languages.DataSetName];
				}
			}
		}

		/// <summary>
		/// Get set default language
		/// </summary>
		public string DefaultLanguage
		{
			get{ return _defaultLanguage;}
			set
			{
				if(!_languages.Tables.Contains(value))
				{
					throw new Exception("The language you selected is not exists");
				}
				else
				{
                    _defaultLanguage = value;
				}
			}
		}

		private Hashtable DataTable2Hashtable(DataTable table)
		{
			if(table == null)
			{
				throw new Exception("Invalid table, talbe can not be null.");
			}

            Hashtable newHashtable = new Hashtable(table.Rows.Count);

            foreach (DataRow dataRow in table.Rows)
            {
                newHashtable[dataRow[0]] = dataRow[1];
            }

			return newHashtable;
		}
		
		/// <summary>
		/// Get the list of all languages in this Language object
		/// </summary>
		/// <returns></returns>
		public string[] GetLanguageList()
		{
			string[] languageList = new string[_languages.Tables.Count];
			for(int i = 0;i<languageList.Length;i++)
			{
				languageList[i] = _languages.Tables[i].TableName;
			}

			return languageList;
		}


		/// <summary>
		/// Get the LanguageItem list of the specified language
		/// </summary>
		/// <param name="languageName"> specify which language about to load</param>
		/// <returns></returns>
		public string[] GetItemList(string languageName)
		{
			if(!_languages.Tables.Contains(languageName))
			{
				throw new Exception("The language is not exsits.");
			}
			
			DataTable tmpTable = _languages.Tables[languageName] ;
			string[] itemList = new string[tmpTable.Rows.Count];

			for(int i=0; i<itemList.Length;i++)
			{
				itemList[i] = (string)tmpTable.Rows[i][0];
			}

			return itemList;
		}


		/// <summary>
		/// Read language definition from the file 
		/// </summary>
		/// <param name="fileName">file name</param>
		public void ReadLanguages(string fileName)
		{
			if(!File.Exists(fileName))
			{
				throw new Exception("File is not exsits");
			}

			string path = Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar;
			
			
			//clear whole DataSet
			_languages.Reset();
			XmlTextReader reader = null;
			DataTable dataTable = null;

			try
			{
				reader = new XmlTextReader(fileName);
				reader.XmlResolver = null;
				reader.WhitespaceHandling = WhitespaceHandling.None;

				while(reader.Read())
				{
					if(reader.NodeType == XmlNodeType.Element)
					{
						if(reader.Name == "LanguageList")
						{
							reader.MoveToFirstAttribute() ;

							if(reader.Name == "Current")
							{
								_languages.DataSetName = reader.Value;
								_defaultLanguage = reader.Value;

							}
							else
							{
								
								throw new Exception("No current language setting.");
							}
							
						}
						else if(reader.Name == "Language")
						{
							reader.MoveToFirstAttribute() ;

							if(reader.Name == "Name")
							{
								dataTable = new DataTable(reader.Value);
							}
							else
							{
								
								throw new Exception("No name of the language.");
							}

							if(reader.AttributeCount > 1)
							{
								reader.MoveToNextAttribute();
								if(reader.Name == "File")
								{
									_fileTable[dataTable.TableName] = reader.Value;
									dataTable.ReadXml(path+reader.Value+".xml");
									_languages.Tables.Add(dataTable);

								}
								else
								{
									throw new Exception("No file of the language.");
								}
							}
							else
							{
								//try using default file: [language_name].xml beside the list file
							
								dataTable.ReadXml(path+reader.Value+".xml");
								_languages.Tables.Add (dataTable);
							}	
						}
					}
				}
			}
			catch(Exception exc)
			{
				throw exc;
			}
			finally
			{
				if(reader!=null)
				{
					reader.Close();
				}
			}

            if (_languages.DataSetName.Length > 0)
            {
                _currentLanguage = DataTable2Hashtable(_languages.Tables[_languages.DataSetName]);
            }
		}

		/// <summary>
		/// save language to file
		/// </summary>
		/// <param name="fileName">File to be saved</param>
		public void SaveLanguages(string fileName)
		{
			if(this._languages.Tables.Count == 0)
			{
                return;
			}

			XmlTextWriter writer = null;
			XmlTextWriter writer2 =null;
			

			try
			{
				writer = new XmlTextWriter(fileName,System.Text.Encoding.Unicode);
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();
			
				writer.WriteStartElement("LanguageList");
				if(_languages.Tables.Contains(this._defaultLanguage))
				{
					writer.WriteAttributeString("Current",_defaultLanguage);
				}
				else
				{
					writer.WriteAttributeString("Current",_languages.DataSetName);
				}

				foreach(DataTable table in _languages.Tables)
				{
					writer.WriteStartElement("Language");
					writer.WriteAttributeString("Name",table.TableName);
					if(_fileTable.Contains(table.TableName))
					{
						writer.WriteAttributeString("File",(string)_fileTable[table.TableName]);
						writer2 = new XmlTextWriter(Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar +(string)_fileTable[table.TableName]+".xml",System.Text.Encoding.Unicode);
						writer2.Formatting = Formatting.Indented;
						table.WriteXml(writer2,XmlWriteMode.WriteSchema);
						writer2.Close();
					}
					else
					{
						writer.WriteAttributeString("File",table.TableName);
						writer2 = new XmlTextWriter(Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar +table.TableName+".xml",System.Text.Encoding.Unicode);
						writer2.Formatting = Formatting.Indented;
						table.WriteXml(writer2,XmlWriteMode.WriteSchema);
						writer2.Close();

					}
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
				writer.WriteEndDocument();

			}
			catch(Exception exc)
			{
				throw exc;
			}
			finally
			{
				if(writer!=null)
				{
					writer.Close();
				}
				if(writer2!=null)
				{
					writer2.Close();
				}
			}
		}

		/// <summary>
		/// Add a new language to the Language object
		/// </summary>
		/// <param name="name"></param>
		public void NewLanguage(string name)
		{
			if(this._languages.Tables.Contains(name))
			{
				throw new Exception("The language is already exsits.");
			}

			DataTable tmpLanguageTable = new DataTable(name);
			tmpLanguageTable.Columns.Add("Item");
			tmpLanguageTable.Columns.Add("Text");
			tmpLanguageTable.PrimaryKey = new DataColumn[]{tmpLanguageTable.Columns[0]};
			
			_languages.Tables.Add(tmpLanguageTable);
			this.CurrentLanguage = name;
		}


		/// <summary>
		/// Remove a language in the Language object
		/// </summary>
		/// <param name="name"></param>
		public void RemoveLanguage(string name)
		{
			if(this._languages.Tables.Contains(name))
			{
				this._languages.Tables.Remove(name);
				if(name == this._languages.DataSetName && this._languages.Tables.Count > 0)
				{
					this.CurrentLanguage = this._languages.Tables[0].TableName;
				}
			}
		}

		/// <summary>
		/// Delete a item in the current language table
		/// </summary>
		public void DeleteItem(string name)
		{
			if(this._currentLanguage.Contains(name))
			{
				this._currentLanguage.Remove(name);
				DataTable translateTable = this._languages.Tables[this._languages.DataSetName];
				DataRow tmpRow = translateTable.Rows.Find(name);
				if(tmpRow != null)
				{
					translateTable.Rows.Remove(tmpRow);
				}
			}
		}
		/// <summary>
		/// Rename a language 
		/// </summary>
		/// <param name="oldName">the language that you want to rename, should be a exists language</param>
		/// <param name="newName">the name you want to use, should not be a exists language</param>
		public void RenameLanguage(string oldName,string newName)
		{
			if(oldName == newName)
			{
				return;
			}

			if(this._languages.Tables.Contains(oldName))
			{
				if(this._languages.Tables.Contains(newName))
				{
					throw new Exception("The new name has been used by another language.");
				}
				else
				{
					this._languages.Tables[oldName].TableName = newName;

					if(oldName == this._languages.DataSetName)
					{
						this._languages.DataSetName = newName;
					}
				}
			}
			
			else
			{
				throw new Exception("The language which you want to rename is not exists.");
			}
		}

		/// <summary>
		/// Rename a item
		/// </summary>
		/// <param name="oldName">the item that you want to rename, should be a exists item</param>
		/// <param name="newName">the name you want to use, should not be a exists item</param>
		public void RenameItem(string oldName,string newName)
		{
			if(oldName == newName)
			{
				return;
			}

			if(this._currentLanguage.Contains(oldName))
			{
				if(this._currentLanguage.Contains(newName))
				{
					throw new Exception("The new name has been used by another items.");
				}
				else
				{
					this._currentLanguage[newName] = this._currentLanguage[oldName];
					this._currentLanguage.Remove(oldName);
					DataTable translateTable = this._languages.Tables[this._languages.DataSetName];
					DataRow tmpDataRow = translateTable.Rows.Find(oldName);
					if(tmpDataRow != null)
					{
						tmpDataRow[0] = newName;
					}
					else
					{
						tmpDataRow = translateTable.NewRow();
						tmpDataRow[0] = newName;
						tmpDataRow[1] = this._currentLanguage[newName];
						translateTable.Rows.Add(tmpDataRow);
					}
				}
			}
			
			else
			{
				throw new Exception("The item which you want to rename is not exists.");
			}
		}
		
		
		/// <summary>
		/// Copy a language to another name with the LanguageDefinition object
		/// </summary>
		/// <param name="srcName">source language, which should be exists in the LanguageDefinition object</param>
		/// <param name="destName">target language which the souurce language 's data should be copied to,must to be a different name from the source language</param>
		public void CopyLanguage(string srcName,string destName)
		{
			DataTable dataTable = this._languages.Tables[srcName].Copy();
			dataTable.TableName = destName;
			_languages.Tables.Add(dataTable);
		}

		/// <summary>
		/// save loaded language information
		/// </summary>
		/// <param name="fileName"></param>
		public void SaveConfig(string fileName)
		{
			if(this._languages.Tables.Count == 0)
			{
				return;
			}

			XmlTextWriter writer = null;
			

			try
			{
				writer = new XmlTextWriter(fileName,System.Text.Encoding.Unicode);
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();
			
				writer.WriteStartElement("LanguageList");
				if(_languages.Tables.Contains(this._defaultLanguage))
				{
					writer.WriteAttributeString("Current",_defaultLanguage);
				}
				else
				{
					writer.WriteAttributeString("Current",_languages.DataSetName);
				}

				foreach(DataTable table in _languages.Tables)
				{
					writer.WriteStartElement("Language");
					writer.WriteAttributeString("Name",table.TableName);
					if(_fileTable.Contains(table.TableName))
					{
						writer.WriteAttributeString("File",(string)_fileTable[table.TableName]);
					}
					else
					{
						writer.WriteAttributeString("File",table.TableName);
					}
					
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
				writer.WriteEndDocument();

			}
			catch(Exception exc)
			{
				throw exc;
			}
			finally
			{
				if(writer!=null)
				{
					writer.Close();
				}
				
			}
		}

		public void SetLanguageFileName(string language,string fileName)
		{
			if(fileName != null && fileName.Length>0)
			{
				this._fileTable[language] = fileName;
			}
		}

		private event System.EventHandler _languageChanged;
		public event EventHandler LanguageChanged
		{
			add
			{
				this._languageChanged +=value;
			}
			remove
			{
				this._languageChanged -= value;
			}
		}


		#region IDisposable Members
		private bool _isDisposed;

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected void Dispose (bool disposing)
		{
			if (!this._isDisposed) 
			{
				this._languages.Dispose();
			}
			this._isDisposed = true;
		}

		~Language()
		{
			this.Dispose(false);
		}
		#endregion
	}
}
