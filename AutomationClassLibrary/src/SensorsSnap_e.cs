/*
 * Builds and runs the SQL for sensor snapshot rows in the SensorsSnaps table, and turns the
 * results into DataTables for charts and statistics. Writes work on the model held in Fields:
 * Insert creates a row holding only the Id, then calls Update to fill the other columns, and
 * deletes the row if that step fails. Reads either fill Fields from one row or build new tables
 * from per-controller, per-pin queries limited by a reference time and a Top count. Most quoted
 * text goes through Esc, and dates are written as yyyy-MM-dd HH:mm:ss between the data layer's
 * date delimiter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace AutomationClassLibrary.BusinessObjects
{
    class SensorsSnap_e
    {
        private ItemSensorsSnapModel _Fields;
        /// <summary>
        /// One data layer instance runs every query of this object; several methods still create a
        /// separate datalayer only to get the date delimiter.
        /// </summary>
        alphaFrameWork.datalayer _DataLayer = new alphaFrameWork.datalayer();

        public SensorsSnap_e()
        {
            _Fields = new ItemSensorsSnapModel();
        }

        public SensorsSnap_e(string StringToFind)
        {
            _Fields = new ItemSensorsSnapModel(StringToFind);
        }

        /// <summary>
        /// Insert, Update and ReadZoom work on whatever model is assigned here, and the facade
        /// assigns its own model before each of those calls.
        /// </summary>
        public ItemSensorsSnapModel Fields
        {
            get
            {
                return _Fields;
            }
            set
            {
                _Fields = value;
            }
        }

        /// <summary>
        /// Doubles each apostrophe so the value can sit inside a single-quoted SQL literal, for
        /// example a'b becomes a''b. A null passes through as null, and concatenating it adds no
        /// text, so the literal becomes ''.
        /// </summary>
        private static string Esc(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Requires Fields.Id to be set before the call; the facade fills an empty Id with a new
        /// Guid.
        /// </summary>
        public bool Insert()
        {
            // The row is first created with only its Id, and Update then fills every other column.
            string _sInsert = "Insert Into SensorsSnaps (Id) Values ('" + Esc(_Fields.Id) + "')";

            // There is no need for a single transaction. if this operation fail i will be removed the insert.
            // in this case the is no point to roll back the opertion with the transaction          
            if (_DataLayer.ExecuteNonQuery(_sInsert))
            {
                // If filling the columns fails, the bare Id row is deleted, so a failed insert
                // leaves no half-filled record.
                if (Update())
                    return true;
                else
                {
                    // The delete's own result is not checked, and false is returned whether or not
                    // the bare row was removed.
                    Delete(_Fields.Id);
                    return false;
                }
            }
            else
                return false;
        }

        public bool Update()
        {
            // Numbers use the invariant culture so the decimal separator is always a dot, for
            // example 20.5 stays 20.5 and not 20,5 under a Greek culture. In Controller and Pin an
            // apostrophe is replaced by a backtick instead of being doubled, so the stored text
            // differs from the input whenever it holds one.
            string _sUpdate = "Update SensorsSnaps Set "
                + "Controller = '" + _Fields.Controller.Id.Replace("'", "`") + "', "
                + "RegDateTime = " + _DataLayer.dateMark() + _Fields.RegDateTime.ToString("yyyy-MM-dd HH:mm:ss") + _DataLayer.dateMark() + ", "
                + "Pin = '" + _Fields.Pin.Replace("'", "`") + "', "
                + "[Value] = " + _Fields.Value.ToString(CultureInfo.InvariantCulture) + ", "
                + "IOTValue = " + _Fields.IOTValue.ToString(CultureInfo.InvariantCulture) + ", "
                + "IOTms = " + _Fields.IOTms.ToString(CultureInfo.InvariantCulture) + ", "
                + "Alarm = " + _Fields.Alarm.ToString(CultureInfo.InvariantCulture) + " "
                + "Where id = '" + Esc(_Fields.Id) + "'";

            // There is no need for the transaction. it's one query
            return _DataLayer.ExecuteNonQuery(_sUpdate);
        }

        /// <summary>
        /// Deletes by Id alone, so every row sharing that Id is removed; the result is whatever
        /// ExecuteNonQuery reports.
        /// </summary>
        public bool Delete(string idToDelete)
        {
            string _sDelete = "Delete From SensorsSnaps Where id = '" + Esc(idToDelete) + "'";
            return _DataLayer.ExecuteNonQuery(_sDelete);
        }

        public int Read(string idToFind)
        {
            string _sRead = "SELECT id, Controller, RegDateTime, Pin, [Value], IOTValue, IOTms, Alarm FROM SensorsSnaps Where Id = '" + Esc(idToFind) + "'";

            DataTable dt = _DataLayer.ReadDataTable(_sRead);
            // If several rows share the Id, the last one read wins; with none, the fields keep
            // their previous values and 0 is returned.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                _Fields.Id = dt.Rows[i]["id"].ToString();

                // The stored controller id is turned back into a full controller model by a
                // separate read for each row, with "%" passed to the Controllers constructor.
                Controllers _c = new Controllers("%");
                _c.Read(dt.Rows[i]["Controller"].ToString());
                _Fields.Controller = _c.Fields;

                // The direct cast requires the column to arrive as a DateTime, so a NULL
                // RegDateTime throws here.
                _Fields.RegDateTime = (DateTime)dt.Rows[i]["RegDateTime"];
                _Fields.Pin = dt.Rows[i]["Pin"].ToString();
                _Fields.Value = Convert.ToDouble(dt.Rows[i]["Value"]);
                _Fields.IOTValue = Convert.ToDouble(dt.Rows[i]["IOTValue"]);
                _Fields.IOTms = Convert.ToDouble(dt.Rows[i]["IOTms"]);
                // Alarm is read back as a double from the stored 0 or 1.
                _Fields.Alarm = Convert.ToDouble(dt.Rows[i]["Alarm"]);
            }
            // The facade treats any count above zero as found and then takes Fields from this
            // object.
            return dt.Rows.Count;
        }

        /// <summary>
        /// Returns the newest Value for the controller and pin, optionally as of dDT, or 0 when
        /// nothing matches, so a stored 0 and a missing reading look the same to callers.
        /// </summary>
        public double ReadMax(string Controller, string Pin, DateTime? dDT = null)
        {
            string _sRead = "SELECT Top 1 [Value] FROM SensorsSnaps Where Controller = '" + Esc(Controller) + "' And Pin = '" + Esc(Pin) + "' Order By RegDateTime Desc";
            // With a reference date only readings at or before it count, so the result is the
            // value in force at that moment.
            if (dDT != null)
            {
                // An exception while building the dated query gives 0, the same result as no
                // matching reading.
                try
                {
                    string _dDelimiter = new alphaFrameWork.datalayer().dateMark();
                    _sRead = "SELECT Top 1 [Value] FROM SensorsSnaps Where RegDateTime <= " + _dDelimiter + ((DateTime)dDT).ToString("yyyy-MM-dd HH:mm:ss") + _dDelimiter + " And Controller = '" + Esc(Controller) + "' And Pin = '" + Esc(Pin) + "' Order By RegDateTime Desc";
                }
                catch
                {
                    return 0;
                }
            }
            DataTable dt = _DataLayer.ReadDataTable(_sRead);
            // Top 1 with a descending time sort makes row 0 the newest reading, and the direct
            // cast requires the column to come back as a double.
            if (dt.Rows.Count > 0)
                return (double)dt.Rows[0][0];
            else
                return 0;
        }

        /// <summary>
        /// The Top clause comes from GetZoomTop for the form, and the filter joins the WhereFunc
        /// text for the model with the WhereFuncF text for the controller id inside one pair of
        /// parentheses. Rows come back newest first.
        /// </summary>
        public DataTable ReadZoom(string FormName)
        {
            alphaFrameWork.AlphaFramework ssApp = new alphaFrameWork.AlphaFramework();
            string _sRead = "SELECT " + ssApp.GetZoomTop(FormName) + " * FROM SensorsSnaps " +
                " Where (" + ssApp.WhereFunc(_Fields, "SensorsSnaps", false) + ssApp.WhereFuncF("Controller", _Fields.Controller.Id, false) + ") " +
                "Order By RegDateTime Desc";
            
            return _DataLayer.ReadDataTable(_sRead);
        }

        /// <summary>
        /// Only readings whose controller belongs to the block pass, because the WHERE on
        /// Controllers.Block rejects rows the outer join left without a controller. Joining back on
        /// time, pin and controller returns every row that shares the newest timestamp, so two
        /// readings in the same second give two rows for one pin.
        /// </summary>
        public DataTable ReadZoomMax(string block, DateTime dt)
        {
            string _dDelimiter = new alphaFrameWork.datalayer().dateMark();
            // The newest reading per controller and pin in the block up to dt.
            string _sRead = "SELECT SensorsSnaps_1.Controller," +
                "                SensorsSnaps_1.Pin," +
                "                SensorsSnaps_1.[Value]," +
                "                SensorsSnaps_1.Alarm" +
                " FROM    (SELECT SensorsSnaps.Controller, SensorsSnaps.Pin," +
                "            MAX(SensorsSnaps.RegDateTime) AS RegDateTime" +
                "            FROM SensorsSnaps LEFT OUTER JOIN Controllers ON SensorsSnaps.Controller = Controllers.Id" +
                "    WHERE (Controllers.Block = '" + Esc(block) + "' And SensorsSnaps.RegDateTime <= " + _dDelimiter + dt.ToString("yyyy-MM-dd HH:mm:ss") + _dDelimiter + ") GROUP BY SensorsSnaps.Controller, SensorsSnaps.Pin) AS MAXSensorSnap" +
                "          LEFT OUTER JOIN SensorsSnaps AS SensorsSnaps_1 ON MAXSensorSnap.RegDateTime = SensorsSnaps_1.RegDateTime" +
                " AND MAXSensorSnap.Pin = SensorsSnaps_1.Pin AND MAXSensorSnap.Controller = SensorsSnaps_1.Controller";

            return _DataLayer.ReadDataTable(_sRead);
        }

        /// <summary>
        /// Same query shape as ReadMax, but it returns the Id of the newest reading, or an empty
        /// string when nothing matches or the dated query cannot be built.
        /// </summary>
        public string ReadMaxId(string Controller, string Pin, DateTime? dDT = null)
        {
            string _sRead = "SELECT Top 1 [Id] FROM SensorsSnaps Where Controller = '" + Esc(Controller) + "' And Pin = '" + Esc(Pin) + "' Order By RegDateTime Desc";
            if (dDT != null)
            {
                try
                {
                    string _dDelimiter = new alphaFrameWork.datalayer().dateMark();
                    _sRead = "SELECT Top 1 [Id] FROM SensorsSnaps Where RegDateTime <= " + 
                        _dDelimiter + ((DateTime)dDT).ToString("yyyy-MM-dd HH:mm:ss") + _dDelimiter + 
                        " And Controller = '" + Esc(Controller) + "' And Pin = '" + 
                        Esc(Pin) + "' Order By RegDateTime Desc";
                }
                catch
                {
                    return "";
                }
            }
            DataTable dt = _DataLayer.ReadDataTable(_sRead);
            if (dt.Rows.Count > 0)
                return dt.Rows[0][0].ToString();
            else
                return "";
        }

        /// <summary>
        /// Each reading gives its own row, so a moment at which several pins were stored appears
        /// once per reading, and those repeats count toward the 600.
        /// </summary>
        public DataTable ReadDates(string block, DateTime dt)
        {
            string _dDelimiter = new alphaFrameWork.datalayer().dateMark();

            // At most 600 timestamps, taken oldest first, so for long histories the most recent
            // dates are cut off.
            string _sRead = "SELECT Top 600 SensorsSnaps.RegDateTime" +
                " FROM SensorsSnaps LEFT OUTER JOIN" +
                " Controllers ON SensorsSnaps.Controller = Controllers.Id" +
                " WHERE (Controllers.Block = '" + Esc(block) + "' And SensorsSnaps.RegDateTime <= " + _dDelimiter + dt.ToString("yyyy-MM-dd HH:mm:ss") + _dDelimiter + ") order by SensorsSnaps.RegDateTime Asc";

            return _DataLayer.ReadDataTable(_sRead);
        }

        /// <summary>
        /// Returns the newest periods readings at or before dt, newest first; periods goes straight
        /// into Top, so 0 returns no rows.
        /// </summary>
        public DataTable ReadSnaps(DateTime dt, string Controller, string Pin, int periods)
        {
            string _dDelimiter = new alphaFrameWork.datalayer().dateMark();

            string _sRead = "SELECT Top " + periods.ToString() +
                " SensorsSnaps.RegDateTime, SensorsSnaps.[Value] " +
                " FROM SensorsSnaps WHERE SensorsSnaps.Controller = '" + Esc(Controller) +
                "' And SensorsSnaps.Pin = '" + Esc(Pin) +
                "' And SensorsSnaps.RegDateTime <= " + _dDelimiter + dt.ToString("yyyy-MM-dd HH:mm:ss") + _dDelimiter +
                " order by SensorsSnaps.RegDateTime desc";

            DataTable dt_r = _DataLayer.ReadDataTable(_sRead);
            // Create and add column for dt string
            DataTable _dt = new DataTable("SensorsSnaps");
            // The result table is built by hand so that callers always get a text label, a numeric
            // value and the timestamp under fixed column names.
            DataColumn dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "dt";
            _dt.Columns.Add(dc);
            // Create and add column for Value
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Double");
            dc.ColumnName = "Value";
            _dt.Columns.Add(dc);
            // Create and add column for RegDateTime
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.DateTime");
            dc.ColumnName = "RegDateTime";
            _dt.Columns.Add(dc);

            DataRow row;
            for (int i = 0; i < dt_r.Rows.Count; i++)
            {
                row = _dt.NewRow();
                // The label shows the day in brackets plus the hour, for example (05)14:30.
                row["dt"] = ((DateTime)dt_r.Rows[i]["RegDateTime"]).ToString("(dd)HH:mm");
                // The value passes through text, and the DataTable converts it back into the
                // double column when it is assigned.
                row["Value"] = dt_r.Rows[i]["Value"].ToString();
                row["RegDateTime"] = (DateTime)dt_r.Rows[i]["RegDateTime"];
                _dt.Rows.Add(row);
            }
            return _dt;
        }

        public DataTable ReadSnapsTime(DateTime dt, string Controller, string Pin, int evrysec, int periods)
        {
            DataTable _dt = new DataTable("SensorsSnaps");
            DataColumn dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "dt";
            _dt.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Double");
            dc.ColumnName = "Value";
            _dt.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.DateTime");
            dc.ColumnName = "RegDateTime";
            _dt.Columns.Add(dc);

            DataRow row;
            // Samples walk backwards from dt one step of evrysec seconds each, so rows run newest
            // to oldest. For example, 10:00:00, 30 seconds and 3 periods give 10:00:00, 09:59:30
            // and 09:59:00, each holding the last value at or before that instant.
            for (int i = 0; i < periods; i++)
            {
                row = _dt.NewRow();
                row["dt"] = dt.ToString("HH:mm:ss");
                // Each row costs one ReadMax query, and a step with no earlier reading gets 0.
                row["Value"] = ReadMax(Controller, Pin, dt);
                row["RegDateTime"] = dt;
                _dt.Rows.Add(row);
                // With evrysec 0 every row repeats the same instant, and a negative evrysec walks
                // forward in time instead.
                dt = dt.AddSeconds(-evrysec);
            }
            return _dt;
        }

        public DataTable ReadCountSnaps(DateTime fdt, DateTime ldt, string Block="%", string Controller="%", string Pin="%")
        {
            return new DataTable();
        }

        private int RCS(DateTime fdt, DateTime ldt, string Block = "%", string Controller = "%", string Pin = "%")
        {
            string _dDelimiter = new alphaFrameWork.datalayer().dateMark();

            string _sRead = "SELECT Count(id) as v, '' as d FROM SensorsSnaps LEFT OUTER JOIN " +
                " Controllers ON SensorsSnaps.Controller = dbo.Controllers.Id " +
                " WHERE Controllers.Block Like '" + Esc(Block) + "' " +
                "SensorsSnaps.Controller Like '" + Esc(Controller) + "'" +
                " And SensorsSnaps.Pin Like '" + Esc(Pin) + "'" +
                " And SensorsSnaps.RegDateTime >= " + _dDelimiter + fdt.ToString("yyyy-MM-dd HH:mm:ss") + _dDelimiter +
                " And SensorsSnaps.RegDateTime <= " + _dDelimiter + ldt.ToString("yyyy-MM-dd HH:mm:ss") + _dDelimiter;

            return Convert.ToInt32(_DataLayer.ReadDataTable(_sRead).Rows[0][0]);
        }

        public DataTable ReadSnapsAvr(DateTime dt, string Controller, string Pin, int evrysec, int periods)
        {
            DataTable _dt = new DataTable("SensorsSnaps");
            DataColumn dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "dt";
            _dt.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Double");
            dc.ColumnName = "Value";
            _dt.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.DateTime");
            dc.ColumnName = "RegDateTime";
            _dt.Columns.Add(dc);

            // Row one holds the all-time average and row two the average of up to periods readings
            // before dt; the dt column carries the value rounded to 2 decimals.
            List<double> avr = ReadAvr(Controller, Pin, dt, periods);
            DataRow row;
            row = _dt.NewRow();
            row["Value"] = avr[0];
            // The label is the rounded value formatted with the current culture, for example
            // 21.456 shows as 21.46.
            row["dt"] = Math.Round(Convert.ToDouble(row["Value"]), 2).ToString();
            row["RegDateTime"] = dt;
            _dt.Rows.Add(row);
            row = _dt.NewRow();
            row["Value"] = avr[1];
            row["dt"] = Math.Round(Convert.ToDouble(row["Value"]), 2).ToString();
            row["RegDateTime"] = dt;
            _dt.Rows.Add(row);
            return _dt;
        }

        /// <summary>
        /// Always returns two entries, with index 0 the all-time average and index 1 the recent
        /// average, and ReadSnapsAvr reads both by index.
        /// </summary>
        public List<double> ReadAvr(string Controller, string Pin, DateTime dDT, int periods)
        {
            List<double> _l = new List<double>();
            // All-time average for the pin; with no rows AVG returns NULL, Convert throws, and 0
            // is used.
            string _sRead = "SELECT AVG([Value]) FROM SensorsSnaps Where Controller = '" + Esc(Controller) + "' And Pin = '" + Esc(Pin) + "'";
            DataTable dt = _DataLayer.ReadDataTable(_sRead);
            try
            {
                _l.Add(Convert.ToDouble(dt.Rows[0][0]));
            }
            catch
            {
                _l.Add(0);
            }
            string _dDelimiter = new alphaFrameWork.datalayer().dateMark();
            // The newest periods readings at or before dDT.
            _sRead = "SELECT Top " + periods.ToString() + " [Value] FROM SensorsSnaps Where RegDateTime <= " + _dDelimiter + dDT.ToString("yyyy-MM-dd HH:mm:ss") + _dDelimiter + " And Controller = '" + Esc(Controller) + "' And Pin = '" + Esc(Pin) + "' Order By RegDateTime Desc";
            dt = _DataLayer.ReadDataTable(_sRead);
            double r = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
                r += Convert.ToDouble(dt.Rows[i][0]);
            // The average is over the rows found, so 2 readings of 10 with periods 4 give 10; with
            // none it is 0.
            _l.Add(dt.Rows.Count > 0 ? r / dt.Rows.Count : 0);

            return _l;
        }

        /// <summary>
        /// For each pin pattern this adds five rows: median, mode, range, max and min, each as a
        /// period value up to dt and a global value over the whole history.
        /// </summary>
        public DataTable ReadSnapsAvg(DateTime dt, string Controller, List<string> Pin, int evrysec, int periods)
        {
            // Description holds the statistic name, Period the value over the newest periods
            // readings up to dt, and Global the value over every reading.
            DataTable _dt = new DataTable("SensorsSnaps");
            DataColumn dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Description";
            _dt.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Double");
            dc.ColumnName = "Period";
            _dt.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Double");
            dc.ColumnName = "Global";
            _dt.Columns.Add(dc);

            string _dDelimiter = new alphaFrameWork.datalayer().dateMark();
            string _sRead = "";
            // Each entry of Pin is matched with Like, so a pattern holding % or _ pools the
            // readings of every matching pin into one set of statistics.
            for (int i = 0; i < Pin.Count; i++)
            {
                // Average for Median value
                _sRead = "SELECT [Value] FROM (SELECT Top " + periods.ToString() + " [Value] FROM SensorsSnaps Where RegDateTime <= " + _dDelimiter + dt.ToString("yyyy-MM-dd HH:mm:ss") + _dDelimiter + " And Controller = '" + Esc(Controller) + "' And Pin Like '" + Esc(Pin[i]) + "' Order By RegDateTime Desc) As TableSS Order By Value";
                DataTable tavr = _DataLayer.ReadDataTable(_sRead);
                double v = 0;
                // Rows are sorted by value, and the row at index count/2 is taken. For example, 5
                // rows give index 2, the middle one, and 4 rows give index 2, the upper of the two
                // middle values.
                if (tavr.Rows.Count > 0)
                    v = Convert.ToDouble(tavr.Rows[tavr.Rows.Count / 2][0]);

                // The global median reads every value for the pattern with no date limit and picks
                // the middle row in the same way.
                _sRead = "SELECT [Value] FROM SensorsSnaps Where Controller = '" + Esc(Controller) + "' And Pin Like '" + Esc(Pin[i]) + "' Order By Value";
                DataTable tgavr = _DataLayer.ReadDataTable(_sRead);
                double vv = 0;
                if (tgavr.Rows.Count > 0)
                    vv = Convert.ToDouble(tgavr.Rows[tgavr.Rows.Count / 2][0]);

                DataRow row;
                row = _dt.NewRow();
                // The label shows the index used within the period rows, counted from zero, for
                // example 7 rows give (3th value); the global row count is not shown.
                row["Description"] = "Average Median (" + (tavr.Rows.Count / 2).ToString() + "th value)";
                // The pin prefix is added only when several pins are requested, so single-pin
                // labels stay short.
                if (Pin.Count > 1)
                    row["Description"] = Pin[i] + " " + row["Description"];
                row["Period"] = v;
                row["Global"] = vv;
                _dt.Rows.Add(row);

                // Average Mode
                _sRead = "Select [Value] As DValue From (SELECT Top " + periods.ToString() + " [Value] FROM SensorsSnaps Where RegDateTime <= " + _dDelimiter + dt.ToString("yyyy-MM-dd HH:mm:ss") + _dDelimiter + " And Controller = '" + Esc(Controller) + "' And Pin Like '" + Esc(Pin[i]) + "' Order By RegDateTime Desc) As TableSS Group By [Value] Order By Count(*) Desc, DValue Desc";

                // Values are grouped and ordered by how often they occur, and ties go to the
                // larger value, so 3, 3, 5, 5 and 7 give 5.
                tavr = _DataLayer.ReadDataTable(_sRead);
                v = 0;
                if (tavr.Rows.Count > 0)
                    v = Convert.ToDouble(tavr.Rows[0][0]);

                // The global mode uses the same grouping over every reading of the pattern, with
                // no date limit.
                _sRead = "Select [Value] As DValue From (SELECT [Value] FROM SensorsSnaps Where Controller = '" + Esc(Controller) + "' And Pin Like '" + Esc(Pin[i]) + "') As TableSS Group By [Value] Order By Count(*) Desc, DValue Desc";
                tavr = _DataLayer.ReadDataTable(_sRead);
                vv = 0;
                if (tavr.Rows.Count > 0)
                    vv = Convert.ToDouble(tavr.Rows[0][0]);

                row = _dt.NewRow();
                row["Description"] = "Average Mode (more often value)";
                if (Pin.Count > 1)
                    row["Description"] = Pin[i] + " " + row["Description"];
                row["Period"] = v;
                row["Global"] = vv;
                _dt.Rows.Add(row);

                // Average range
                _sRead = "Select Max([Value]) As MaxValue, Min([Value]) As MinValue From (SELECT Top " + periods.ToString() + " [Value] FROM SensorsSnaps Where RegDateTime <= " + _dDelimiter + dt.ToString("yyyy-MM-dd HH:mm:ss") + _dDelimiter + " And Controller = '" + Esc(Controller) + "' And Pin Like '" + Esc(Pin[i]) + "' Order By RegDateTime Desc) As TableSS";
                // Each query returns Max and Min together, so avr and avvr feed the range, Max and
                // Min rows below without further reads.
                DataTable avr = _DataLayer.ReadDataTable(_sRead);
                _sRead = "Select Max([Value]) As MaxValue, Min([Value]) As MinValue From (SELECT [Value] FROM SensorsSnaps Where Controller = '" + Esc(Controller) + "' And Pin Like '" + Esc(Pin[i]) + "') As TableSS";
                DataTable avvr = _DataLayer.ReadDataTable(_sRead);

                row = _dt.NewRow();
                row["Description"] = "Average range (Max - Min)";
                if (Pin.Count > 1)
                    row["Description"] = Pin[i] + " " + row["Description"];
                // Max and Min are NULL when no rows match; the conversion then throws and 0 is
                // stored.
                try
                {
                    // For example, a period max of 24.5 and min of 18 give a range of 6.5.
                    row["Period"] = (Convert.ToDouble(avr.Rows[0][0]) - Convert.ToDouble(avr.Rows[0][1]));
                }
                catch
                {
                    row["Period"] = 0;
                }
                try
                {
                    row["Global"] = (Convert.ToDouble(avvr.Rows[0][0]) - Convert.ToDouble(avvr.Rows[0][1]));
                }
                catch
                {
                    row["Global"] = 0;
                }
                _dt.Rows.Add(row);

                row = _dt.NewRow();
                row["Description"] = "Max";
                if (Pin.Count > 1)
                    row["Description"] = Pin[i] + " " + row["Description"];
                try
                {
                    // Column 0 of each range query is MaxValue, and the catch covers the NULL
                    // returned when no reading matches.
                    row["Period"] = Convert.ToDouble(avr.Rows[0][0]);
                }
                catch
                {
                    row["Period"] = 0;
                }
                try
                {
                    row["Global"] = Convert.ToDouble(avvr.Rows[0][0]);
                }
                catch
                {
                    row["Global"] = 0;
                }
                _dt.Rows.Add(row);

                row = _dt.NewRow();
                row["Description"] = "Min";
                if (Pin.Count > 1)
                    row["Description"] = Pin[i] + " " + row["Description"];
                try
                {
                    // Column 1 is MinValue, read from the same two tables as the Max row.
                    row["Period"] = Convert.ToDouble(avr.Rows[0][1]);
                }
                catch
                {
                    row["Period"] = 0;
                }
                try
                {
                    row["Global"] = Convert.ToDouble(avvr.Rows[0][1]);
                }
                catch
                {
                    row["Global"] = 0;
                }
                _dt.Rows.Add(row);
            }

            
            // Adds five rows per pin pattern in the order median, mode, range, max and min, so
            // three patterns give fifteen rows and an empty Pin list gives only the columns.
            return _dt;

        }
    }
}
