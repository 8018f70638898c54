/*
 * Saves a DataTable to an XML file together with its schema and reads it back. Also provides a
 * message-box helper that passes a style number to a native dialog call and turns the integer
 * button code it returns into a DialogResult. Writer and reader must agree on the fixed table
 * name, because the reader builds an empty table under that name and fills it from the schema
 * written alongside the data.
 */
namespace MilaVia.Tooltip
{
	using System;
	using System.Data;
	using System.IO;
	using System.Xml;

	public class XmlTooltip
	{
		
		#region 单例模式
		public static readonly XmlTooltip Instance = new XmlTooltip();
		
		private XmlTooltip()
		{ }

		#endregion

		#region 用户方法
		/// <summary>
		///将数据表格以xml形式存储到指定路径的文件
		/// </summary>
		public void WriteDataTableToXml(string filePath, System.Data.DataTable table)
		{
			// Creates an empty file if none exists, and closes it so that WriteXml can open the
			// path.
			if(!System.IO.File.Exists(filePath))
			{
				FileStream fs=System.IO.File.Create(filePath);
				fs.Flush();
				fs.Close();
				fs.Dispose();
			}
			// Renames the caller's table in place; the reader expects this exact name, so changing
			// it here means changing it there too.
			table.TableName = "xmlTableName";
			// WriteSchema stores the column definitions with the rows, which lets
			// ReadXmlToDataTable rebuild columns and types in an empty table.
			table.WriteXml(filePath, XmlWriteMode.WriteSchema);
		}

		/// <summary>
		/// 将XML文档转化为数据表或对象实例
		/// </summary>
		/// <param name="filePath">XML文档地址</param>
		public System.Data.DataTable ReadXmlToDataTable(string filePath)
		{
			if(!System.IO.File.Exists(filePath))
				throw new System.Exception("指定路径的文件不存在");
			System.Data.DataTable table = new System.Data.DataTable("xmlTableName");
			XmlReaderSettings settings = new XmlReaderSettings();
			// DTDs are refused and no resolver is set, so external entities or documents named in
			// the file are never fetched while reading.
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			using (XmlReader reader = XmlReader.Create(filePath, settings))
			{
				table.ReadXml(reader);
			}
			return table;
		}
		#endregion
		

	}
	#region
	/// <summary>
	/// Values equal the integer button codes checked in Show, so 6 and 7 are Yes and No. Error is 0
	/// and is returned when no case or code matches.
	/// </summary>
	public enum DialogResult
	{
		Error = 0, 
		Enter = 1, 
		Cancel = 2, 
		Stop = 3, 
		Try = 4, 
		Ignore = 5, 
		Yes = 6, 
		No = 7, 
		TryAgain = 10, 
		Continue = 11, 
	}

	public class MessageBox
	{
		/// <summary>
		/// MsgType 0 to 6 is passed straight through as the dialog style; any other value shows no
		/// dialog and returns Error. A returned code that its case does not expect also leaves
		/// Error.
		/// </summary>
		public static DialogResult Show(IntPtr intPtr, string Text, string Caption, int MsgType)
		{
			DialogResult df = DialogResult.Error;
			int i;
			switch (MsgType)
			{

				case 0:
					{
						Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000000);//显示一个确定按钮 = OK
						// The OK-only style returns Enter without reading the button code.
						df = DialogResult.Enter;
						break;
					}

				case 1:
					{
						i = Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000001);//显示确定 和 取消 = OKCancel of enum DialogResult
						if (i == 1)
							df = DialogResult.Enter;
						else if (i == 2)
							df = DialogResult.Cancel;
						break;
					}

				case 2:
					{
						i = Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000002);//显示 End = AbortRetryIgnore
						// Code 3 maps to Stop, 4 to Try and 5 to Ignore; Try also stands for the
						// retry button in style 5.
						if (i == 3)
						{
							df = DialogResult.Stop;
						}
						else if (i == 4)
						{
							df = DialogResult.Try;
						}
						else if (i == 5)
						{
							df = DialogResult.Ignore;
						}
						break;
					}

				case 3:
					{
						i = Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000003);//显示一个 Yes/No/Cancel = YesNoCancel of Dia
						if (i == 6)
						{
							df = DialogResult.Yes;
						}
						else if (i == 7)
						{
							df = DialogResult.No;
						}
						else if (i == 2)
						{
							df = DialogResult.Cancel;
						}
						break;
					}

				case 4:
					{
						i = Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000004);//显示 Yes/No = YesNo
						if (i == 6)
						{
							df = DialogResult.Yes;
						}
						else if (i == 7)
						{
							df = DialogResult.No;
						}
						break;
					}

				case 5:
					{
						i = Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000005);//显示 Retry/Cancel = RetryCancel
						if (i == 4)
						{
							df = DialogResult.Try;
						}
						else if (i == 2)
						{
							df = DialogResult.Cancel;
						}
						break;
					}

				case 6:
					{
						i = Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000006);//显示 Cancel/Retry/Continue = CancelTryContinue ;
						if (i == 2)
						{
							df = DialogResult.Cancel;
						}
						else if (i == 10)
						{
							// Codes 10 and 11 get their own values, TryAgain and Continue, which
							// are separate from the Try used by styles 2 and 5.
							df = DialogResult.TryAgain;
						}
						else if (i == 11)
						{
							df = DialogResult.Continue;
						}
						break;
					}
			}
			return df;
		}



		public static DialogResult Show(string Text)
		{
			// Shows an OK-only dialog with an empty caption, owned by the active window through
			// the overload below.
			return MessageBox.Show(Text, "", 0);
		}

		public static DialogResult Show(string Text, string Caption, int MsgType)
		{

			// Uses the currently active window as owner, then maps styles and codes exactly as the
			// handle overload above does.
			IntPtr intPtr = Microsoft.Aspnet.Snapin.AspNetManagementUtility.GetActiveWindow();
			DialogResult df = DialogResult.Error;
			int i;
			switch (MsgType)
			{

				case 0:
					{
						Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000000);//显示一个确定按钮 = OK
						df = DialogResult.Enter;
						break;
					}

				case 1:
					{
						i = Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000001);//显示确定 和 取消 = OKCancel of enum DialogResult
						if (i == 1)
							df = DialogResult.Enter;
						else if (i == 2)
							df = DialogResult.Cancel;
						break;
					}

				case 2:
					{
						i = Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000002);//显示 End = AbortRetryIgnore
						if (i == 3)
						{
							df = DialogResult.Stop;
						}
						else if (i == 4)
						{
							df = DialogResult.Try;
						}
						else if (i == 5)
						{
							df = DialogResult.Ignore;
						}
						break;
					}

				case 3:
					{
						i = Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000003);//显示一个 Yes/No/Cancel = YesNoCancel of Dia
						if (i == 6)
						{
							df = DialogResult.Yes;
						}
						else if (i == 7)
						{
							df = DialogResult.No;
						}
						else if (i == 2)
						{
							df = DialogResult.Cancel;
						}
						break;
					}

				case 4:
					{
						i = Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000004);//显示 Yes/No = YesNo
						if (i == 6)
						{
							df = DialogResult.Yes;
						}
						else if (i == 7)
						{
							df = DialogResult.No;
						}
						break;
					}

				case 5:
					{
						i = Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000005);//显示 Retry/Cancel = RetryCancel
						if (i == 4)
						{
							df = DialogResult.Try;
						}
						else if (i == 2)
						{
							df = DialogResult.Cancel;
						}
						break;
					}

				case 6:
					{
						i = Microsoft.Aspnet.Snapin.AspNetManagementUtility.MessageBox(intPtr, Text, Caption, 0x00000006);//显示 Cancel/Retry/Continue = CancelTryContinue ;
						if (i == 2)
						{
							df = DialogResult.Cancel;
						}
						else if (i == 10)
						{
							df = DialogResult.TryAgain;
						}
						else if (i == 11)
						{
							df = DialogResult.Continue;
						}
						break;
					}
			}
			return df;
		}

	}
	#endregion
}
