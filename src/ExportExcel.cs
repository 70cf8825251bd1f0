/*
 * Writes a DataTable into a new Excel workbook through COM automation and saves a copy to the
 * given path. Row 1 holds a merged bold title, row 2 a merged project-name line, row 3 gray bold
 * column headers, and table data starts at row 4. Columns at zero-based index 1 and 22 are read as
 * image bytes: each value is decoded to a bitmap, saved as a temporary PNG under the startup
 * folder, placed as a picture over its cell, and the file is deleted. The thread culture is set to
 * en-US for the export, and the finally block quits Excel and restores the culture.
 */
#region using

using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using Excel=Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop;
using System.Threading;
using System.Globalization;
using System.Drawing;

#endregion

namespace DXApplication2
{
    public class ExportExcel
    {
        /// <summary>
        /// 将DataTable数据导入到excel中
        /// </summary>
        /// <param name="dt">要导入的数据</param>
        /// <param name="filename">保存的文件名</param>
        /// <param name="TableName">表格标题</param>
        /// <param name="ProjectName">工程名称</param>
        public void ExportExcelFile(DataTable dt, string filename, string TableName, string ProjectName)     //将DataTable数据导入Excel
        {

            // A null or empty table returns before Excel is started, so no file is written and the
            // caller gets no signal.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }

            //实例化一个Excel.Application对象
            Excel.Application excel = new Excel.Application();

            if (excel == null)
            {
                return;
            }

            CultureInfo currentCi = Thread.CurrentThread.CurrentCulture;

            // Automation calls run under en-US culture; the switch happens before the try, and the
            // finally block restores the saved culture even when a step throws.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                Excel.Workbooks workbooks = excel.Workbooks;
                // xlWBATWorksheet creates a workbook with a single worksheet, which index 1
                // selects below because Excel collections are 1-based.
                Excel.Workbook workbook = workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);


                Excel.Worksheet worksheet = (Excel.Worksheet)workbook.Worksheets[1];//取得sheet1


            
                // The title and project rows are merged across A to O, fifteen columns, whatever
                // the table's column count.
                Excel.Range rangetitle = worksheet.get_Range("A1", "O1");
                rangetitle.Merge(0);
                rangetitle.Value = TableName;
                rangetitle.Font.Bold = true;
                rangetitle.Font.Name = "宋体";
                rangetitle.Font.Size = 18;
                rangetitle.EntireRow.RowHeight = 35;
                rangetitle.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                rangetitle.VerticalAlignment = Excel.XlVAlign.xlVAlignCenter;

                Excel.Range rangeproject = worksheet.get_Range("A2", "O2");
                rangeproject.Merge(0);
                rangeproject.Value = "工程名称："+ProjectName;
                rangeproject.Font.Name = "宋体";
                rangeproject.EntireRow.RowHeight = 25;
                rangeproject.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
                rangeproject.VerticalAlignment = Excel.XlVAlign.xlVAlignCenter;


                // Headers go in row 3, and Excel indices are 1-based, so table column i lands in
                // sheet column i + 1; for example, i = 0 is column A.
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    worksheet.Cells[3, i + 1] = dt.Columns[i].ColumnName;

                    Excel.Range range = worksheet.Cells[3, i + 1];
                    range.Font.Bold = true;
                    range.Font.Name = "宋体";
                    range.EntireRow.RowHeight = 20;
                    range.Interior.ColorIndex = 15;//15代表灰色

                    range.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                    range.VerticalAlignment = Excel.XlVAlign.xlVAlignCenter;

                    // Widths are chosen by zero-based table column index, and unlisted indexes
                    // fall back to 12, so cases 0 and 3 give the same result as the default.
                    // Reordering the DataTable's columns changes which data gets which width.
                    switch (i)
                    {
                        case 0:
                        
                            range.EntireColumn.ColumnWidth = 12;
                            break;
                        case 1:
                        
                            range.EntireColumn.ColumnWidth = 15;
                            break;
                        case 2:
                        
                            range.EntireColumn.ColumnWidth = 20;
                            break;
                        case 3:
                        
                            range.EntireColumn.ColumnWidth = 12;
                            break;
                        case 4:
                        
                            range.EntireColumn.ColumnWidth = 20;
                            break;
                        case 9:
                        
                            range.EntireColumn.ColumnWidth = 25;
                            break;
                        case 12:
                        
                            range.EntireColumn.ColumnWidth = 20;
                            break;
                        case 20:
                        
                            range.EntireColumn.ColumnWidth = 20;
                            break;
                        case 21:
                       
                            range.EntireColumn.ColumnWidth = 20;
                            break;
                        case 22:
                        
                            range.EntireColumn.ColumnWidth = 15;
                            break;
                        default:
                            range.EntireColumn.ColumnWidth = 12;
                            break;
                    }
                }

                // Data row i goes to sheet row i + 4, below the three header rows, so the first
                // data row is row 4.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        Excel.Range range = worksheet.Cells[i + 4, j + 1];
                        // Every data row is made 65 points tall so embedded pictures have room;
                        // the header loop set row 3 to 20.
                        range.RowHeight = 65;
                        range.Font.Name = "宋体";
                        range.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
                        range.VerticalAlignment = Excel.XlVAlign.xlVAlignCenter;
                        //存储图片
                        if (j == 1 || j==22)
                        {
                            // If the cast, decode or file step throws for a value in column 1 or
                            // 22 (a DBNull or non-image value, for example), the catch writes the
                            // value's ToString text into the cell instead.
                            try
                            {
                                byte[] img = (byte[])dt.Rows[i][j];
                                MemoryStream mStream = new MemoryStream(img, 0, img.Length);
                                mStream.Write(img, 0, img.Length);
                                // Write leaves the position at the end, so decoding starts from 0.
                                mStream.Position = 0;
                                Image image = new Bitmap(mStream);

                                //创建目录
                                if (!Directory.Exists(Application.StartupPath + "\\Excel"))
                                {
                                    Directory.CreateDirectory(Application.StartupPath + "\\Excel");
                                }

                                // AddPicture takes a file path, so the image goes through disk;
                                // every image reuses this one path, so each is saved, inserted and
                                // deleted before the next cell is handled.
                                image.Save(Application.StartupPath + "\\Excel\\temp.png");
                                image.Dispose();
                                mStream.Dispose();
                                // The picture is not linked to the file but is saved with the
                                // workbook, and it takes the cell's Left, Top, Width and Height in
                                // points, so it covers exactly that cell.
                                worksheet.Shapes.AddPicture(Application.StartupPath + "\\Excel\\temp.png", Microsoft.Office.Core.MsoTriState.msoFalse,
                                    Microsoft.Office.Core.MsoTriState.msoTrue, range.Left, range.Top, range.Width, range.Height);
                            
                                if (File.Exists(Application.StartupPath + "\\Excel\\temp.png"))//删除临时图片文件
                                {
                                    File.Delete(Application.StartupPath + "\\Excel\\temp.png");
                                }
                            }
                            catch (Exception ex)
                            {
                                worksheet.Cells[i + 4, j + 1] = dt.Rows[i][j].ToString();
                            }
                        
                       }
                       else
                       {
                           // Other columns are written as text via ToString, so numbers and dates
                           // are formatted under the en-US culture set above.
                           worksheet.Cells[i + 4, j + 1] = dt.Rows[i][j].ToString();
                       }
                   
                     }
                 }
                excel.Visible = false;
                // Marking the workbook as saved keeps Quit from prompting about unsaved changes;
                // SaveCopyAs writes to filename without renaming the open workbook.
                workbook.Saved = true;
                workbook.SaveCopyAs(filename);
            }
            finally
            {
                // Quit runs even when an export step throws, so the Excel instance started above
                // is asked to close.
                excel.Quit();
                Thread.CurrentThread.CurrentCulture = currentCi;
            }
        }
    }
}
