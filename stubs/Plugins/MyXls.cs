// Replacement of MyXls (org.in2bits.MyXls), handing on to NPOI: writes real .xls (BIFF8) workbooks.
using System;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace org.in2bits.MyXls
{
	/// <summary>
	/// An .xls workbook; Save writes it to FileName inside the given folder.
	/// </summary>
	public class XlsDocument
	{
		private readonly HSSFWorkbook book = new HSSFWorkbook();

		public XlsDocument()
		{
			Workbook = new Workbook(book);
		}

		public string FileName { get; set; }

		public Workbook Workbook { get; private set; }

		/// <summary>
		/// Writes path/FileName; an existing file is replaced when overwrite is true, otherwise an
		/// IOException is thrown.
		/// </summary>
		public void Save(string path, bool overwrite)
		{
			string file = Path.Combine(path, FileName);
			using (FileStream stream = new FileStream(file, overwrite ? FileMode.Create : FileMode.CreateNew, FileAccess.Write))
			{
				book.Write(stream);
			}
		}
	}

	public class Workbook
	{
		internal Workbook(HSSFWorkbook book)
		{
			Worksheets = new Worksheets(book);
		}

		public Worksheets Worksheets { get; private set; }
	}

	/// <summary>
	/// Sheets appear in the order they are added.
	/// </summary>
	public class Worksheets
	{
		private readonly HSSFWorkbook book;

		internal Worksheets(HSSFWorkbook book)
		{
			this.book = book;
		}

		public Worksheet Add(string name)
		{
			return new Worksheet(book.CreateSheet(name));
		}
	}

	public class Worksheet
	{
		internal Worksheet(ISheet sheet)
		{
			Cells = new Cells(sheet);
		}

		public Cells Cells { get; private set; }
	}

	/// <summary>
	/// Rows and columns count from 1.
	/// </summary>
	public class Cells
	{
		private readonly ISheet sheet;

		internal Cells(ISheet sheet)
		{
			this.sheet = sheet;
		}

		/// <summary>
		/// Numbers become numeric cells, a bool a boolean cell, null a blank cell, anything else its text.
		/// </summary>
		public void Add(int row, int column, object value)
		{
			IRow r = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
			ICell cell = r.GetCell(column - 1) ?? r.CreateCell(column - 1);
			if (value == null)
			{
				cell.SetBlank();
			}
			else if (value is bool)
			{
				cell.SetCellValue((bool)value);
			}
			else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
				|| value is long || value is ulong || value is float || value is double || value is decimal)
			{
				cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
			}
			else
			{
				cell.SetCellValue(value.ToString());
			}
		}
	}
}
