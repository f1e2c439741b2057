/*
 * Reads and writes timestamped per-pin values for controllers in the RelaysSnaps table and turns
 * them into chart series and summary statistics. One RelaysSnaps_e instance holds one record in
 * Fields. Insert adds a row with the Id and then calls Update to fill it, Read loads a row back
 * together with its controller record, and Delete removes a row by id. The query methods build SQL
 * text, escape quoted values with Esc and put the datalayer's date delimiter around timestamps.
 * ReadSnapsTime gets one value per time step from ReadMax, and ReadSnapsAvr wraps ReadAvr.
 * ReadSnapsAvg computes median, mode, range, max and min per pin, both for a recent window and for
 * all data.
 */
namespace AutomationClassLibrary.BusinessObjects
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Web;
    using alphaFrameWork;

        /// <summary>
        /// SQL layer for the RelaysSnaps table, also building chart and statistics tables in
        /// memory.
        /// </summary>
        internal class RelaysSnaps_e
        {
            /// <summary>
            /// The single record this instance reads into and writes from; Insert, Update and Read
            /// all act on it, and ReadZoom builds its filter from it.
            /// </summary>
            private ItemRelaysSnapsModel _Fields;
            /// <summary>
            /// Each instance has its own datalayer, and every method here sends its SQL through it.
            /// </summary>
            private datalayer _DataLayer = new datalayer();

            public RelaysSnaps_e()
            {
                _Fields = new ItemRelaysSnapsModel();
            }

            public RelaysSnaps_e(string StringToFind)
            {
                _Fields = new ItemRelaysSnapsModel(StringToFind);
            }

            /// <summary>
            /// Setting Fields replaces the whole record, so a later Insert or Update writes the new
            /// object's values.
            /// </summary>
            public ItemRelaysSnapsModel Fields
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
            /// Doubles single quotes so a value can sit inside a quoted SQL literal; null passes
            /// through, and string concatenation then turns it into an empty literal.
            /// </summary>
            private static string Esc(string value)
            {
                return value == null ? value : value.Replace("'", "''");
            }

            /// <summary>
            /// Creates the row with only its Id first and then fills it through Update, so Update's
            /// Where id clause finds the new row.
            /// </summary>
            public bool Insert()
            {
                string SQL = "Insert Into RelaysSnaps (Id) Values ('" + Esc(_Fields.Id) + "')";
            if (_DataLayer.ExecuteNonQuery(SQL))
            {
                if (Update())
                {
                    return true;
                }
                else
                {
                    // If Update fails, the Id-only row is deleted so no half-written snapshot
                    // stays behind; Delete's own result is not checked and false is returned
                    // either way.
                    Delete(_Fields.Id);
                    return false;
                }
            }
            else
                return false;

        }

        /// <summary>
        /// Controller must be set before calling, since its Id is read here; ms and replays use the
        /// invariant culture so the SQL always gets a dot as the decimal separator.
        /// </summary>
        public bool Update()
            {
                // Timestamps are written in sortable yyyy-MM-dd HH:mm:ss form between the
                // datalayer's date delimiter, so comparisons in later queries work on the same
                // format.
                string SQL = "Update RelaysSnaps Set Controller = '" + Esc(_Fields.Controller.Id) + "', RegDateTime = " + _DataLayer.dateMark() + _Fields.RegDateTime.ToString("yyyy-MM-dd HH:mm:ss") + _DataLayer.dateMark() + ", Pin = '" + Esc(_Fields.Pin.ToString()) + "', [Value] = '" + Esc(_Fields.Value.ToString()) + "', ms = " + _Fields.ms.ToString(CultureInfo.InvariantCulture) + ", replays = " + _Fields.replays.ToString(CultureInfo.InvariantCulture) + " Where id = '" + Esc(_Fields.Id) + "'";
                return _DataLayer.ExecuteNonQuery(SQL);
            }

            public bool Delete(string idToDelete)
            {
                string SQL = "Delete From RelaysSnaps Where id = '" + Esc(idToDelete) + "'";
                return _DataLayer.ExecuteNonQuery(SQL);

            }

            /// <summary>
            /// Returns the number of rows found; with no match the fields keep their earlier
            /// values, and with several matches the last row's values remain.
            /// </summary>
            public int Read(string idToFind)
            {
                string SQL = "SELECT id, Controller, RegDateTime, Pin, [Value], ms, replays FROM RelaysSnaps Where Id = '" + Esc(idToFind) + "'";
                DataTable dt = _DataLayer.ReadDataTable(SQL);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    _Fields.Id = dt.Rows[i]["id"].ToString();
                    // Each row loads its full controller record, costing one extra query per
                    // snapshot row.
                    Controllers c = new Controllers("%");
                    c.Read(dt.Rows[i]["Controller"].ToString());
                    _Fields.Controller = c.Fields;
                    // RegDateTime is cast directly, so the column must come back as a DateTime,
                    // while ms and replays go through Convert and accept any numeric column type.
                    _Fields.RegDateTime = (DateTime)dt.Rows[i]["RegDateTime"];
                    _Fields.Pin = dt.Rows[i]["Pin"].ToString();
                    _Fields.Value = dt.Rows[i]["Value"].ToString();
                    _Fields.ms = Convert.ToDouble(dt.Rows[i]["ms"]);
                    _Fields.replays = Convert.ToDouble(dt.Rows[i]["replays"]);
                }


                return dt.Rows.Count;
            }

        /// <summary>
        /// The filter combines WhereFunc over the current Fields with a controller condition from
        /// WhereFuncF, and GetZoomTop's text is placed right after SELECT.
        /// </summary>
        public DataTable ReadZoom(string FormName)
        {
            AlphaFramework x = new AlphaFramework();
            string SQL = "SELECT "+x.GetZoomTop(FormName)+" id, Controller, RegDateTime, Pin, Value, ms, replays "
                + " FROM RelaysSnaps "
                + " Where (" + x.WhereFunc(_Fields, "RelaysSnaps") + x.WhereFuncF("Controller", _Fields.Controller.Id, false) + ")  "
                + "  Order By id";
            return _DataLayer.ReadDataTable(SQL);

        }

        /// <summary>
        /// Returns one row per pin of the given controller, with that pin's value from its newest
        /// snapshot; if two snapshots of a pin share the newest timestamp, both come back.
        /// </summary>
        public DataTable ReadZoomMaxFromController(string controller)
        {
            // The inner query finds each pin's latest timestamp for the controller; joining back
            // on controller, timestamp and pin returns that latest row.
            string SQL = "SELECT RelaysSnaps_1.Controller, "
                + "                RelaysSnaps_1.Pin, "
                + "                RelaysSnaps_1.[Value], RelaysSnaps_1.ms, RelaysSnaps_1.replays "
                + "       FROM (SELECT RelaysSnaps.Controller, RelaysSnaps.Pin, "
                + "               MAX(RelaysSnaps.RegDateTime) AS RegDateTime "
                + "               FROM RelaysSnaps LEFT OUTER JOIN Controllers ON RelaysSnaps.Controller = Controllers.Id "
                + "               WHERE (Controllers.Id = '" + Esc(controller) + "') GROUP BY RelaysSnaps.Controller, RelaysSnaps.Pin) AS MAXRelaysSnap LEFT OUTER JOIN RelaysSnaps AS RelaysSnaps_1 ON MAXRelaysSnap.RegDateTime = RelaysSnaps_1.RegDateTime AND MAXRelaysSnap.Pin = RelaysSnaps_1.Pin AND MAXRelaysSnap.Controller = RelaysSnaps_1.Controller";
            return _DataLayer.ReadDataTable(SQL);
        }

        /// <summary>
        /// Pins with no snapshot at or before dt have no group in the inner query and so are left
        /// out of the result.
        /// </summary>
        public DataTable ReadZoomMax(string block, DateTime dt)
        {
            string dM = _DataLayer.dateMark();
            // Same latest-per-pin lookup, limited to controllers in one block and to snapshots no
            // later than dt, giving the state at that moment.
            string SQL = "SELECT RelaysSnaps_1.Controller, "
                + "                RelaysSnaps_1.Pin, "
                + "                RelaysSnaps_1.[Value], RelaysSnaps_1.ms, RelaysSnaps_1.replays "
                + "       FROM (SELECT RelaysSnaps.Controller, RelaysSnaps.Pin, "
                + "               MAX(RelaysSnaps.RegDateTime) AS RegDateTime "
                + "               FROM RelaysSnaps LEFT OUTER JOIN Controllers ON RelaysSnaps.Controller = Controllers.Id "
                + "               WHERE (Controllers.Block = '" + Esc(block) + "' And RelaysSnaps.RegDateTime <= " + dM + dt.ToString("yyyy-MM-dd HH:mm:ss") + dM + ") GROUP BY RelaysSnaps.Controller, RelaysSnaps.Pin) AS MAXRelaysSnap LEFT OUTER JOIN RelaysSnaps AS RelaysSnaps_1 ON MAXRelaysSnap.RegDateTime = RelaysSnaps_1.RegDateTime AND MAXRelaysSnap.Pin = RelaysSnaps_1.Pin AND MAXRelaysSnap.Controller = RelaysSnaps_1.Controller";
            return _DataLayer.ReadDataTable(SQL);
        }

        /// <summary>
        /// periods goes into Top n, and the rows are copied into a three-column table with a chart
        /// label, the value and the full time, keeping the newest-first order.
        /// </summary>
        public DataTable ReadSnaps(DateTime dt, string Controller, string Pin, int periods)
        {
            string dM = _DataLayer.dateMark();
            // Takes the newest periods rows at or before dt, so the result runs newest first.
            string SQL = "SELECT Top " + periods.ToString() + " RelaysSnaps.RegDateTime, RelaysSnaps.[Value] "
                + " FROM RelaysSnaps WHERE RelaysSnaps.Controller = '" + Esc(Controller) + "' And RelaysSnaps.Pin = '" + Esc(Pin) + "' And RelaysSnaps.RegDateTime <= " + dM + dt.ToString("yyyy-MM-dd HH:mm:ss") + dM + " order by RelaysSnaps.RegDateTime desc";
            DataTable dtA = _DataLayer.ReadDataTable(SQL);

            DataTable temp = new DataTable("RelaysSnaps");
            DataColumn dc = new DataColumn();

            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "dt";
            temp.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Double");
            dc.ColumnName = "Value";
            temp.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.DateTime");
            dc.ColumnName = "RegDateTime";
            temp.Columns.Add(dc);

            for (int i = 0; i < dtA.Rows.Count; i++)
            {
                DataRow dr = temp.NewRow();
                // Short label such as (05)14:30 for the chart axis; the full timestamp is kept in
                // RegDateTime.
                dr["dt"] = ((DateTime)dtA.Rows[i]["RegDateTime"]).ToString("(dd)HH:mm");
                dr["Value"] = dtA.Rows[i]["Value"].ToString();
                dr["RegDateTime"] = (DateTime)dtA.Rows[i]["RegDateTime"];
                temp.Rows.Add(dr);
            }
            return temp;
        }
        /// <summary>
        /// Returns the latest value as text, or an empty string if nothing matches; with a date,
        /// only snapshots up to that time count.
        /// </summary>
        public string ReadMax(string Controller, string Pin, DateTime? dDT = null, bool id = false)
        {
            // Without a date the newest snapshot overall is taken; when a date is given, this
            // query is replaced by one limited to RegDateTime at or before it.
            string SQL = "SELECT Top 1 [Value] FROM RelaysSnaps Where Controller = '" + Esc(Controller) + "' And Pin = '" + Esc(Pin) + "' Order By RegDateTime Desc";
            if (dDT.HasValue)
            {
                try
                {
                    string dM = _DataLayer.dateMark();
                    DateTime d = dDT.Value;
                    SQL = "SELECT Top 1 [Value] FROM RelaysSnaps Where RegDateTime <= " + dM + d.ToString("yyyy-MM-dd HH:mm:ss") + dM + " And Controller = '" + Esc(Controller) + "' And Pin = '" + Esc(Pin) + "' Order By RegDateTime Desc";
                }
                catch
                {
                    // A failure while building the dated query gives an empty string, the same
                    // result as no match.
                    return "";
                }
            }
            // Turns the query into an Id lookup by text replacement.
            if (id)
                SQL = SQL.Replace("Value", "Id");

            // Only the first column of the first row is used, converted to text.
            DataTable dt = _DataLayer.ReadDataTable(SQL);
            if (dt.Rows.Count > 0)
                return dt.Rows[0][0].ToString();
            else
                return "";
        }



        /// <summary>
        /// Samples the last known value at fixed steps back in time: dt, dt-evrysec, dt-2*evrysec
        /// and so on, periods rows in all. With evrysec 60 and periods 3, rows are at 12:00, 11:59
        /// and 11:58.
        /// </summary>
        public DataTable ReadSnapsTime(DateTime dt, string Controller, string Pin, int evrysec, int periods)
        {
            // The columns match ReadSnaps, so both tables can feed the same chart: a text label,
            // the numeric value and the sample time.
            DataTable temp = new DataTable("RelaysSnaps");
            DataColumn dc = new DataColumn();

            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "dt";
            temp.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Double");
            dc.ColumnName = "Value";
            temp.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.DateTime");
            dc.ColumnName = "RegDateTime";
            temp.Columns.Add(dc);

            // Each step runs one ReadMax query, so periods rows cost periods queries; dt moves
            // back by evrysec after each row, so the rows come out newest first.
            for (int i = 0; i < periods; i++)
            {
                DataRow dr = temp.NewRow();
                // The label holds only the time of day, so samples exactly one day apart get the
                // same label, while RegDateTime keeps the full value.
                dr["dt"] = dt.ToString("HH:mm:ss"); 
                try
                {
                    dr["Value"] = Convert.ToDouble(ReadMax(Controller, Pin, dt));
                }
                catch
                {
                    // A missing or non-numeric value plots as zero.
                    dr["Value"] = 0;
                }
                dr["RegDateTime"] = dt;
                temp.Rows.Add(dr);
                dt = dt.AddSeconds(-evrysec);
            }
            return temp;
        }

        /// <summary>
        /// Returns two rows: the overall average first, then the recent-period average; the label
        /// column holds each value rounded to two places.
        /// </summary>
        public DataTable ReadSnapsAvr(DateTime dt, string Controller, string Pin, int evrysec, int periods)
        {
            DataTable temp = new DataTable("RelaysSnaps");
            DataColumn dc = new DataColumn();

            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "dt";
            temp.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Double");
            dc.ColumnName = "Value";
            temp.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.DateTime");
            dc.ColumnName = "RegDateTime";
            temp.Columns.Add(dc);

            // ReadAvr always adds exactly two values, so indexes 0 and 1 are present.
            List<double> avr = ReadAvr(Controller, Pin, dt, periods);

            DataRow dr = temp.NewRow();
            dr["Value"] = avr[0];
            // The label reads the value back from the row and rounds it, so 3.14159 becomes 3.14.
            dr["dt"] = Math.Round(Convert.ToDouble(dr["Value"]), 2).ToString();
            dr["RegDateTime"] = dt;
            temp.Rows.Add(dr);
            dr = temp.NewRow();
            dr["Value"] = avr[1];
            dr["dt"] = Math.Round(Convert.ToDouble(dr["Value"]), 2).ToString();
            dr["RegDateTime"] = dt;
            temp.Rows.Add(dr);

            return temp;
        }
        /// <summary>
        /// First element is the average over all snapshots for the pin; second is the average of up
        /// to periods most recent values. With periods 10 and only 4 rows summing to 20, the second
        /// value is 5.
        /// </summary>
        public List<double> ReadAvr(string Controller, string Pin, DateTime dDT, int periods)
        {
            List<double> dl = new List<double>();
            // This average covers every snapshot of the pin, with no date bound, unlike the second
            // value.
            string SQL = "SELECT AVG([Value]) FROM RelaysSnaps Where Controller = '" + Esc(Controller) + "' And Pin = '" + Esc(Pin) + "'";
            DataTable dt = _DataLayer.ReadDataTable(SQL);

            try
            {
                dl.Add(Convert.ToDouble(dt.Rows[0][0]));
            }
            catch
            {
                dl.Add(0);
            }
            string dM = _DataLayer.dateMark();
            SQL = "SELECT Top " + periods.ToString() + " [Value] FROM RelaysSnaps Where RegDateTime <= " + dM + dDT.ToString("yyyy-MM-dd HH:mm:ss") + dM + " And Controller = '" + Esc(Controller) + "' And Pin = '" + Esc(Pin) + "' Order By RegDateTime Desc";
            dt = _DataLayer.ReadDataTable(SQL);
            double dd = 0;
            for (int d = 0; d < dt.Rows.Count; d++)
                dd += Convert.ToDouble(dt.Rows[d][0]);
            // With no rows the second value is 0 rather than the NaN that 0 divided by 0 would
            // give.
            dl.Add(dt.Rows.Count > 0 ? dd / dt.Rows.Count : 0);

            return dl;
        }
        /// <summary>
        /// Builds five statistic rows per pin, each with a value for the recent period up to dt and
        /// a global value.
        /// </summary>
        public DataTable ReadSnapsAvg(DateTime dt, string Controller, List<string> Pin, int evrysec, int periods)
        {
            // Each pin adds five rows in a fixed order: median, mode, range, max and min; Period
            // covers the newest periods snapshots at or before dt, and Global covers all snapshots
            // of the pin.
            DataTable temp = new DataTable("RelaysSnaps");
            DataColumn dc = new DataColumn();

            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "Description";
            temp.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Double");
            dc.ColumnName = "Period";
            temp.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Double");
            dc.ColumnName = "Global";
            temp.Columns.Add(dc);

            string dM = _DataLayer.dateMark();
            string SQL = "";
            // Pins are matched with Like, so an entry with wildcard characters covers several pins
            // in one set of rows; when the list has more than one entry, each description is
            // prefixed with the pin text.
            for (int i = 0; i < Pin.Count; i++)
            {

                //Average Median
                SQL = "SELECT [Value] FROM (SELECT Top " + periods.ToString() + " [Value] FROM RelaysSnaps Where RegDateTime <= " + dM + dt.ToString("yyyy-MM-dd HH:mm:ss") + dM + " And Controller = '" + Esc(Controller) + "' And Pin Like '" + Esc(Pin[i]) + "' Order By RegDateTime Desc) As TableSS Order By Value";
                DataTable dtA = _DataLayer.ReadDataTable(SQL);
                double median = 0;
                if (dtA.Rows.Count > 0)
                    median = Convert.ToDouble(dtA.Rows[dtA.Rows.Count / 2][0]);

                // The global median sorts every snapshot of the pin, with no date bound.
                SQL = "SELECT [Value] FROM RelaysSnaps Where Controller = '" + Esc(Controller) + "' And Pin Like '" + Esc(Pin[i]) + "' Order By Value";
                DataTable dtB = _DataLayer.ReadDataTable(SQL);
                double median_all = 0;
                if (dtB.Rows.Count > 0)
                    median_all = Convert.ToDouble(dtB.Rows[dtB.Rows.Count / 2][0]);

                DataRow dr = temp.NewRow();
                // The label shows the index that was used, so four values give "(2th value)".
                dr["Description"] = "Average Median (" + (dtA.Rows.Count / 2).ToString() + "th value)";
                if (Pin.Count > 1)
                    dr["Description"] = Pin[i] + " " + dr["Description"];
                dr["Period"] = median;
                dr["Global"] = median_all;
                temp.Rows.Add(dr);

                //Mode
                SQL = "Select [Value] As DValue From (SELECT Top " + periods.ToString() + " [Value] FROM RelaysSnaps Where RegDateTime <= " + dM + dt.ToString("yyyy-MM-dd HH:mm:ss") + dM + " And Controller = '" + Esc(Controller) + "' And Pin Like '" + Esc(Pin[i]) + "' Order By RegDateTime Desc) As TableSS Group By [Value] Order By Count(*) Desc, DValue Desc";
                System.Data.DataTable dtC = _DataLayer.ReadDataTable(SQL);
                // median is reused here to hold the period mode.
                median = 0;
                if (dtC.Rows.Count > 0)
                    median = Convert.ToDouble(dtC.Rows[0][0]);

                SQL = "Select [Value] As DValue From (SELECT [Value] FROM RelaysSnaps Where Controller = '" + Esc(Controller) + "' And Pin Like '" + Esc(Pin[i]) + "') As TableSS Group By [Value] Order By Count(*) Desc, DValue Desc";
                System.Data.DataTable dtD = _DataLayer.ReadDataTable(SQL);
                median_all = 0;
                if (dtD.Rows.Count > 0)
                    median_all = Convert.ToDouble(dtD.Rows[0][0]);

                dr = temp.NewRow();
                dr["Description"] = "Average Mode (more often value)";
                if (Pin.Count > 1)
                    dr["Description"] = Pin[i] + " " + dr["Description"];
                dr["Period"] = median;
                dr["Global"] = median_all;
                temp.Rows.Add(dr);

                // Average Range (Max - Min)
                SQL = "Select Max([Value]) As MaxValue, Min([Value]) As MinValue From (SELECT Top " + periods.ToString() + " [Value] FROM RelaysSnaps Where RegDateTime <= " + dM + dt.ToString("yyyy-MM-dd HH:mm:ss") + dM + " And Controller = '" + Esc(Controller) + "' And Pin Like '" + Esc(Pin[i]) + "' Order By RegDateTime Desc) As TableSS";
                System.Data.DataTable dtE = _DataLayer.ReadDataTable(SQL);
                SQL = "Select Max([Value]) As MaxValue, Min([Value]) As MinValue From (SELECT [Value] FROM RelaysSnaps Where Controller = '" + Esc(Controller) + "' And Pin Like '" + Esc(Pin[i]) + "') As TableSS";
                System.Data.DataTable dtF = _DataLayer.ReadDataTable(SQL);
                dr = temp.NewRow();
                dr["Description"] = "Average range (Max - Min)";
                if (Pin.Count > 1)
                    dr["Description"] = Pin[i] + " " + dr["Description"];
                try
                {
                    dr["Period"] = (Convert.ToDouble(dtE.Rows[0][0]) - Convert.ToDouble(dtE.Rows[0][1]));
                }
                catch
                {
                    dr["Period"] = 0;
                }
                try
                {
                    dr["Global"] = (Convert.ToDouble(dtF.Rows[0][0]) - Convert.ToDouble(dtF.Rows[0][1]));
                }
                catch
                {
                    dr["Global"] = 0;
                }
                temp.Rows.Add(dr);

                // Max
                dr = temp.NewRow();
                dr["Description"] = "Max";
                if (Pin.Count > 1)
                    dr["Description"] = Pin[i] + " " + dr["Description"];
                try
                {
                    // Column 0 of the range results is the maximum and column 1 the minimum,
                    // matching the order in the Select above.
                    dr["Period"] = (Convert.ToDouble(dtE.Rows[0][0]));
                }
                catch
                {
                    dr["Period"] = 0;
                }
                try
                {
                    dr["Global"] = (Convert.ToDouble(dtF.Rows[0][0]));
                }
                catch
                {
                    dr["Global"] = 0;
                }
                temp.Rows.Add(dr);

                // Min
                dr = temp.NewRow();
                dr["Description"] = "Min";
                if (Pin.Count > 1)
                    dr["Description"] = Pin[i] + " " + dr["Description"];
                try
                {
                    dr["Period"] = (Convert.ToDouble(dtE.Rows[0][1]));
                }
                catch
                {
                    dr["Period"] = 0;
                }
                try
                {
                    dr["Global"] = (Convert.ToDouble(dtF.Rows[0][1]));
                }
                catch
                {
                    dr["Global"] = 0;
                }
                temp.Rows.Add(dr);

            }
            // Rows appear in pin order, five per pin; an empty Pin list gives a table with only
            // the columns.
            return temp;
        }




    }

}
