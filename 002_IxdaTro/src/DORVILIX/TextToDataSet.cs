/*
 * Loads delimited text files into a DataSet holding one table: columns come from the first line
 * and rows from the lines after it. Convert splits on any character of a delimiter the caller
 * gives and renames clashing headers, while Convert2 splits on runs of spaces.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;


namespace DORVILIX
{
    public class TextToDataSet
    {
        public TextToDataSet()
        {
        }

        /// <summary>
        /// Reads the file twice, once for the header and once for the data. An empty file makes
        /// First throw, and that exception is not caught.
        /// </summary>
        public static DataSet Convert(string File, string TableName, string delimiter)
        {
            DataSet ds = new DataSet();

            // Each character of delimiter is a separator, so ",;" splits on both, and empty header
            // fields are dropped.
            string[] columnNames = System.IO.File.ReadLines(File).First().Split(delimiter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            ds.Tables.Add(TableName);
            foreach (string clmn in columnNames)
            {
                bool Flag = false;
                string Count = "";
                int i = 0;
                while (!Flag)
                {
                    string dd = clmn + Count;
                    dd = dd.Replace("#", "");
                    dd = dd.Replace("'", "");
                    dd = dd.Replace("&", "");



                    // Duplicate names get _1, _2 and so on, so a header "Date,Date,Date" gives
                    // Date, Date_1 and Date_2. The # ' & characters are removed after the suffix
                    // is added, so a header "A#" that follows "A" becomes A_1.
                    if (!ds.Tables[TableName].Columns.Contains(dd))
                    {
                        ds.Tables[TableName].Columns.Add(dd);
                        Flag = true;
                    }
                    else
                    {
                        i += 1;
                        Count = "_" + i.ToString();
                    }

                }
            }
            foreach (string dataRow in System.IO.File.ReadAllLines(File).Skip(1).ToArray())
            {
                try
                {
                    string replaced = dataRow.Replace("'", "");
                    // Data lines keep empty fields, so values stay under their column. A line with
                    // more fields than columns makes Rows.Add throw and the catch drops that line;
                    // a shorter line leaves its last columns empty.
                    ds.Tables[TableName].Rows.Add(replaced.Split(delimiter.ToCharArray()));
                }
                catch (Exception ex)
                {
                    //File Have Comma Delimiter , comma Found in a Cell
                }
            }
            return ds;
        }

        /// <summary>
        /// Builds a table from a space-separated file. An empty file gives a DataSet with no table.
        /// </summary>
        public static DataSet Convert2(string path)
        {
           
            DataSet dataSet = new DataSet();
            DataTable dt = new DataTable();
            DataRow dr = null;
            int i = 0;
            int l = 0;
            int x = 0;
            string[] lines = System.IO.File.ReadAllLines(path);
            if (lines.Count() > 0)
            {
                foreach (string line in lines)
                {
                    // RemoveEmptyEntries makes several spaces act as one separator, so no field
                    // can contain a space.
                    string[] tempRow = line.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    if (x == 0)
                    {
                        foreach (string temp in tempRow)
                        {

                            string col = temp;
                            // A header that repeats a name makes Columns.Add throw, and that
                            // exception leaves the method.
                            dt.Columns.Add(col);
                        }
                        x = 1;
                    }
                    else
                    {
                        // l starts at 0, so the first line after the header is skipped and never
                        // becomes a row, while every later line does.
                        if (l != 0)
                        {
                            dr = dt.NewRow();
                            i = 0;
                            foreach (string temp in tempRow)
                            {
                                // Values fill columns by position. A line with more fields than
                                // columns throws out of the method, and a shorter one leaves the
                                // remaining columns empty.
                                dr[i] = temp;
                                i = i + 1;
                            }
                            dt.Rows.Add(dr);
                        }
                        l = l + 1;
                    }
                }
                dataSet.Tables.Add(dt);
            }
            return dataSet;
        }


    }
}
