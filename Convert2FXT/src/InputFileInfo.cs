/*
 * Describes one tick or M1 CSV input file by reading it directly. It records the size, an
 * estimated row count and the data type, chosen from the first line's field count. The symbol and
 * start date come from that line, and the end date from the file name. Instances come only from
 * GetInputFileInfo, which runs the private constructor, so every value is computed once there and
 * any parse failure surfaces as an exception from it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Convert2FXT
{
    public class InputFileInfo
    {
        private InputFileInfo(string filename)
        {
            FileName = filename;

            FileInfo fi = new FileInfo(filename);

            Size = fi.Length;

            // The file is opened once here for the estimate, and again below to read the first
            // line.
            RowCount = ApproximateRowCount(fi.Length, DataType);


            string firstRow = "";

            using (StreamReader sr = new StreamReader(filename))
            {
                firstRow = sr.ReadLine() ?? ""; 
            }
            DataType = GetFileDataType(firstRow);

            Symbol = ParseSymbol(firstRow);

            DateFrom = ParseStartDate(firstRow);

            DateTo = ParseEndDate(filename);
        }

        int ApproximateRowCount(long fileSize, DataTypes fileType)
        {
            string rows = ""; 
            int readRows = 100;
            using (StreamReader sr = new StreamReader(FileName))
            {
                int i = 0; 
                string row;
                try
                {
                    // Reads up to 101 lines and divides by the number read.
                    while (i <= readRows && (row = sr.ReadLine()) != null)
                    {
                        rows += row;
                        ++i;
                    }
                    // Divides the byte size by the average characters per line, without line
                    // breaks: for example, 101 lines totalling 4040 characters average 40, so a
                    // 400000-byte file gives 10000.
                    return (int)(fileSize / (rows.Length / i)); 
                }
                catch (Exception)
                {
                    // An empty file leaves i at 0, and lines averaging under one character give a
                    // zero divisor; the division error is caught and the count of lines read is
                    // returned instead.
                    return i;
                }
            }
        }


        DataTypes GetFileDataType(string fileRow)
        {
            if (fileRow.Length > 0)
            {
                string[] parsedFileRow = fileRow.Split(',' );
                // Five comma-separated fields mean tick data and eight mean M1 bars; any other
                // count, or an empty line, throws.
                if (parsedFileRow.Length == 5 || parsedFileRow.Length == 8)
                {
                    if (parsedFileRow.Length == 5)
                        return DataTypes.Ticks;
                    else if (parsedFileRow.Length == 8)
                        return DataTypes.M1;
                }
            }

            throw new Exception("Get file data type error");
        }


        string ParseSymbol(string fileRow)
        {
            string[] parsedFileRow = fileRow.Split(',');
            return parsedFileRow[0];
        }

        DateTime ParseStartDate(string fileRow)
        {
            if (fileRow.Length > 0)
            {
                string[] parsedFileRow = fileRow.Split(',');
                // At least five fields are required; the second and third fields hold the date and
                // time passed to FxtConverter.DatetimeParse.
                if (parsedFileRow.Length > 4)
                {
                    string date = parsedFileRow[1];
                    string time = parsedFileRow[2];

                    return FxtConverter.DatetimeParse(date, time);
                }
            }

            throw new Exception("Get start date error");
        }
        DateTime ParseEndDate(string filename)
        {
            // The end date comes from the file name, not the data. The text after the last
            // underscore loses its last four characters, an extension such as .csv. Its first
            // eight digits are then read as year, month and day.
            string endDateStr = filename.Substring(filename.LastIndexOf('_') + 1); //BNBUSD_20200510.csv
            endDateStr = endDateStr.Remove(endDateStr.Length - 4);
            return new DateTime(int.Parse(endDateStr.Substring(0, 4)), int.Parse(endDateStr.Substring(4, 2)), int.Parse(endDateStr.Substring(6, 2)));
        }

        #region FIELDS
        private long _size;
        private string _fileName;
        private string _symbol;
        private DataTypes _dataType;
        private DateTime _dateFrom;
        private DateTime _dateTo;
        private int _rowCount;
        #endregion

        #region PROPERTIES
        public static InputFileInfo GetInputFileInfo(string filename)
        {
            return new InputFileInfo(filename);
        }

        public long Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }

        public DataTypes DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }

        public DateTime DateFrom
        {
            get { return _dateFrom; }
            set { _dateFrom = value; }
        }

        public DateTime DateTo
        {
            get { return _dateTo; }
            set { _dateTo = value; }
        }

        public int RowCount
        {
            get { return _rowCount; }
            set { _rowCount = value; }
        }

        #endregion
    }
}
