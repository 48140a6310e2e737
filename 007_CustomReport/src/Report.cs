/*
 * Holds a report as three element lists (header, footer and body) plus a thumbnail, a free-text
 * info string, an accessory list, page and band sizes and the DPI they were measured at. Write
 * stores these as a fixed sequence of BinaryFormatter objects, and Read, GetThumbnailImage,
 * GetFileInfo and GetAccessory read that sequence back in the same order. A private binder limits
 * which types deserialization may resolve. Show replays the stored elements into a ReportBox's
 * view: header first, then footer, then body, with page size rescaled from the stored DPI to the
 * screen DPI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace CustomReport
{
	public class Report
	{
		/// <summary>
		/// A 1x1 bitmap so the thumbnail is non-null before any file is read or any image is
		/// assigned.
		/// </summary>
		private Image _thumbnail = new Bitmap(1, 1);
		private string _fileiInfo = string.Empty;
		private ArrayList _accessory = new ArrayList();
		private ReportDocument _headerDocument = new ReportDocument();
		private ReportDocument _document = new ReportDocument();
		private ReportDocument _footerDocument = new ReportDocument();
		/// <summary>
		/// The DPI that the page sizes were measured at; zero until set or read, and Show treats
		/// zero or negative as 96.
		/// </summary>
		private float _dpiX;
		private float _dpiY;
		private Int32 _pageWidth;
		private Int32 _pageHeight;
		private Int32 _headerHeight;
		private Int32 _footerHeight;

		public Image ThumbnailImage
		{
			get { return _thumbnail; }
			set
			{
				// Disposes the image being replaced, so callers must not keep using an image they
				// got earlier from the getter.
				if(_thumbnail != null) _thumbnail.Dispose(); 
				_thumbnail = value;
			}
		}

		public string FileInfo
		{
			get { return _fileiInfo; }
			set { _fileiInfo = value; }
		}

		public ArrayList Accessory
		{
			get { return _accessory; }
			set { _accessory = value; }
		}

		public Int32 PageWidth
		{
			get { return _pageWidth; }
			set { _pageWidth = value; }
		}

		public Int32 PageHeight
		{
			get { return _pageHeight; }
			set { _pageHeight = value; }
		}

		public Int32 HeaderHeight
		{
			get { return _headerHeight; }
			set { _headerHeight = value; }
		}

		public Int32 FooterHeight
		{
			get { return _footerHeight; }
			set { _footerHeight = value; }
		}

		public float DpiX
		{
			get { return _dpiX; }
			set { _dpiX = value; }
		}

		public float DpiY
		{
			get { return _dpiY; }
			set { _dpiY = value; }
		}

		/// <summary>
		/// Deserializes objects in exactly the order Write serializes them; each cast assumes the
		/// object at that position has that type, so any change to Write's order must be made here
		/// and in the static readers too.
		/// </summary>
		public void Read(string fileName)
		{
			using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Binder = new ReportBinder();
				_thumbnail = (Image)formatter.Deserialize(fileStream);
				_fileiInfo = (string)formatter.Deserialize(fileStream);
				_accessory = (ArrayList)formatter.Deserialize(fileStream);
				_pageWidth = (Int32)formatter.Deserialize(fileStream);
				_pageHeight = (Int32)formatter.Deserialize(fileStream);
				_headerHeight = (Int32)formatter.Deserialize(fileStream);
				_footerHeight = (Int32)formatter.Deserialize(fileStream);
				_headerDocument = (ReportDocument)formatter.Deserialize(fileStream);
				_footerDocument = (ReportDocument)formatter.Deserialize(fileStream);
				_document = (ReportDocument)formatter.Deserialize(fileStream);

				// A file that ends after the body document, or whose next object is not a float,
				// gets 96 DPI; any exception from this call is caught.
				try
				{
					_dpiX = (float)formatter.Deserialize(fileStream);
				}
				catch
				{
					_dpiX = 96.0f;
				}
				
				try
				{
					_dpiY = (float)formatter.Deserialize(fileStream);
				}
				catch
				{
					_dpiY = 96.0f;
				}
			}
		}
		
		public void Write(string fileName)
		{
			// FileMode.Create overwrites an existing file of this name.
			using(FileStream fileStream = new FileStream(fileName,FileMode.Create))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(fileStream, _thumbnail);
				formatter.Serialize(fileStream, _fileiInfo);
				formatter.Serialize(fileStream, _accessory);
				formatter.Serialize(fileStream, _pageWidth);
				formatter.Serialize(fileStream, _pageHeight);
				formatter.Serialize(fileStream, _headerHeight);
				formatter.Serialize(fileStream, _footerHeight);
				formatter.Serialize(fileStream, _headerDocument);
				formatter.Serialize(fileStream, _footerDocument);
				formatter.Serialize(fileStream, _document);
				// The DPI values are written last, after the body document, which is where Read's
				// fallback expects them.
				formatter.Serialize(fileStream, _dpiX);
				formatter.Serialize(fileStream, _dpiY);
			}
		}
		
		public void Show(ReportBox reportBox)
		{
			// Screen DPI, used to convert stored page sizes into on-screen pixels.
			PointF dpi = ReportView.GetDPI();
			if (_dpiX <= 0.0f) _dpiX = 96.0f;
			if (_dpiY <= 0.0f) _dpiY = 96.0f;
			
			// Redraw is held off while elements are added and turned back on once the last body
			// element is in.
			reportBox.ReportView.CanRedraw = false;
			reportBox.ReportView.Reset();
			// Worked example: a width of 794 stored at 96 DPI on a 120 DPI screen gives 794 / 96 *
			// 120 = 992.5, and the cast truncates it to 992. Header and footer heights are passed
			// as stored, without scaling.
			reportBox.SetSize((Int32)(_pageWidth / _dpiX * dpi.X),(Int32)(_pageHeight / _dpiY * dpi.Y), _headerHeight, _footerHeight);
			
			for(int i=0;i < _headerDocument.Count;i++)
			{
			    DocElementType type = _headerDocument[i].Type;
				// Only header text and header graph elements are shown from the header list; other
				// element types there are skipped.
				switch(type)
				{
					case DocElementType.HeaderText:
						reportBox.ReportView.AddHeaderText(_headerDocument[i].GetText(), _headerDocument[i].Font);
						break;
					case DocElementType.HeaderGraph:
						reportBox.ReportView.AddHeaderGraph(_headerDocument[i].GetImage(), _headerDocument[i].ImageWidthPercent, _headerDocument[i].ImageHeightPercent);
						break;
				}
				// Lets the message loop run after each element so the window keeps responding
				// while a long report is built.
				System.Windows.Forms.Application.DoEvents();
			}

			for(int i=0;i < _footerDocument.Count;i++)
			{
			    DocElementType type = _footerDocument[i].Type;
				switch(type)
				{
					// As with the header, only footer text and footer graph elements take effect
					// here.
					case DocElementType.FooterText:
						reportBox.ReportView.AddFooterText(_footerDocument[i].GetText(), _footerDocument[i].Font);
						break;
					case DocElementType.FooterGraph:
						reportBox.ReportView.AddFooterGraph( _footerDocument[i].GetImage(),  _footerDocument[i].ImageWidthPercent, _footerDocument[i].ImageHeightPercent);
						break;
				}
				System.Windows.Forms.Application.DoEvents();
			}

			for(int i=0;i < _document.Count;i++)
			{
				switch(_document[i].Type)
				{
					case DocElementType.Text:
						reportBox.ReportView.AddText(_document[i].GetText(), _document[i].Font, _document[i].OutlineID);
						break;
					case DocElementType.ColorText:
						reportBox.ReportView.AddColorText(_document[i].GetText(), _document[i].Font, _document[i].Color, _document[i].OutlineID);
						break;
					case DocElementType.Title:
						reportBox.ReportView.AddTitle(_document[i].GetText(), _document[i].Font, _document[i].OutlineID);
						break;
					case DocElementType.ColorTitle:
						reportBox.ReportView.AddColorTitle(_document[i].GetText(), _document[i].Font, _document[i].Color, _document[i].OutlineID);
						break;
					case DocElementType.ContinueLineText:
						reportBox.ReportView.AddContinueLineText(_document[i].GetText(), _document[i].Font);
						break;
					case DocElementType.OutlineText:
						reportBox.ReportView.AddOutlineText(_document[i].GetText(), _document[i].Font, _document[i].OutlineID);
						break;
					case DocElementType.Image:
						reportBox.ReportView.AddGraph(_document[i].GetImage(), _document[i].ImageWidthPercent,  _document[i].ImageHeightPercent, _document[i].OutlineID);
						break;
					case DocElementType.Table:
						reportBox.ReportView.AddTable(_document[i].GetTable(), _document[i].Font, _document[i].TableColumnWidth, _document[i].TableRowHeight, _document[i].OutlineID);
						break;
					case DocElementType.ColorTable:
						reportBox.ReportView.AddColorTable(_document[i].GetTable(), _document[i].Font, _document[i].TableForeColor, _document[i].TableBackColor, _document[i].TableColumnWidth, _document[i].TableRowHeight, _document[i].OutlineID);
						break;
					case DocElementType.NewPage:
						reportBox.ReportView.NewPage();
						break;
					// For this element type the OutlineID value is passed as the start Y offset
					// rather than used as an outline reference.
					case DocElementType.OffsetY:
						reportBox.ReportView.SetStartYOffset(_document[i].OutlineID);
						break;
				}
				System.Windows.Forms.Application.DoEvents();
			}
			reportBox.ReportView.CanRedraw = true;			
		}

		/// <summary>
		/// Stores the given instance itself, so later changes to that object are seen by Show and
		/// Write.
		/// </summary>
		public void SetDocument(ReportDocument document)
		{
			_document = document;
		}

		public void SetHeaderDocument(ReportDocument document)
		{
			_headerDocument = document;
		}

		public void SetFooterDocument(ReportDocument document)
		{
			_footerDocument = document;
		}

		/// <summary>
		/// Returns the live body list; changing it changes this report.
		/// </summary>
		public ReportDocument GetDocument()
		{
			return _document;
		}

		public ReportDocument GetHeaderDocument()
		{
			return _headerDocument;
		}

		public ReportDocument GetFooterDocument()
		{
			return _footerDocument;
		}
		
		/// <summary>
		/// Reads only the first object in the file, so a thumbnail can be shown without loading the
		/// whole report.
		/// </summary>
		public static Image GetThumbnailImage(string fileName)
		{
			using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Binder = new ReportBinder();
				return ((Image)formatter.Deserialize(fileStream));
			}
		}
		
		public static string GetFileInfo(string fileName)
		{
			using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Binder = new ReportBinder();
				// Skips the thumbnail, which Write stores before the info string.
				formatter.Deserialize(fileStream);
				return ((string)formatter.Deserialize(fileStream));
			}
		}

		public static ArrayList GetAccessory(string fileName)
		{
			using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Binder = new ReportBinder();
				// Skips the thumbnail and the info string to reach the third stored object.
				formatter.Deserialize(fileStream);
				formatter.Deserialize(fileStream);
				return ((ArrayList)formatter.Deserialize(fileStream));
			}
		}

		/// <summary>
		/// Resolves a serialized type name only to a type that IsAllowed accepts; everything else
		/// makes deserialization throw.
		/// </summary>
		private sealed class ReportBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Only the simple assembly name is compared, so version and public-key parts of
				// the stored name are ignored.
				string simpleName = new AssemblyName(assemblyName).Name;
				foreach (Assembly assembly in new Assembly[] { typeof(Report).Assembly, typeof(Image).Assembly, typeof(DataTable).Assembly, typeof(object).Assembly })
				{
					if (assembly.GetName().Name != simpleName) continue;
					Type type = assembly.GetType(typeName);
					if (type != null && IsAllowed(type)) return type;
					// The first assembly whose name matches ends the search: if the type is
					// missing or not allowed there, the exception below is thrown.
					break;
				}
				throw new SerializationException("Unexpected type in report file: " + typeName);
			}

			/// <summary>
			/// Arrays are judged by their element type; generics must be List&lt;&gt; or defined in
			/// the report assembly, and each type argument must pass too. For example,
			/// List&lt;string&gt; passes and Dictionary&lt;string, int&gt; fails.
			/// </summary>
			private static bool IsAllowed(Type type)
			{
				if (type.IsArray) return IsAllowed(type.GetElementType());
				if (type.IsGenericType)
				{
					Type definition = type.GetGenericTypeDefinition();
					if (definition != typeof(List<>) && definition.Assembly != typeof(Report).Assembly) return false;
					foreach (Type argument in type.GetGenericArguments())
					{
						if (!IsAllowed(argument)) return false;
					}
					return true;
				}
				// Any type in the report assembly or the assembly that defines Image is accepted;
				// other types pass only if they are in the short list below.
				if (type.Assembly == typeof(Report).Assembly || type.Assembly == typeof(Image).Assembly) return true;
				return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
					|| type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(ArrayList)
					|| type == typeof(DataTable) || type == typeof(Version);
			}
		}

		/// <summary>
		/// Empties the three element lists but leaves the thumbnail, info, accessory, sizes and DPI
		/// unchanged.
		/// </summary>
		public void ClearAllDocuments()
		{
			_document.Clear();
			_headerDocument.Clear();
			_footerDocument.Clear();
		}
	}
}
