/*
 * Builds and runs the SQL for the SensorType table through a datalayer instance, reading and
 * writing the ItemSensorTypeModel held in Fields. Values are concatenated into the SQL text with
 * single quotes doubled. Read also looks up the gauge name through ParPin.
 */
using System;
using System.Globalization;
using System.Data;
using alphaFrameWork;

namespace AutomationClassLibrary.BusinessObjects
{
    class SensorType_e
    {
        private ItemSensorTypeModel _Fields;
        private alphaFrameWork.datalayer _DataLayer = new alphaFrameWork.datalayer();

        public SensorType_e()
        {
            _Fields = new ItemSensorTypeModel();
        }
        public SensorType_e(string StringToFind)
        {
            _Fields = new ItemSensorTypeModel(StringToFind);
        }
        public ItemSensorTypeModel Fields
        {
            get { return _Fields; }
            set { _Fields = value; }
        }
        /// <summary>
        /// Inserts a row holding only Id, then calls Update to fill the remaining columns. If
        /// Update fails, the new row is deleted again so no half-filled row remains, and false is
        /// returned.
        /// </summary>
        public bool Insert()
        {
            string sqlString = "Insert Into SensorType (Id) Values ('" + _Fields.Id.Replace("'", "''") + "')";
            if (_DataLayer.ExecuteNonQuery(sqlString, null, "", ""))
                if (Update())
                    return true;
                else
                {
                    Delete(_Fields.Id);
                    return false;
                }
            else
                return false;

        }
        public bool Update()
        {
            // Gauge and Calibration have single quotes turned into backticks instead of doubled,
            // and Read turns Calibration's backticks back into quotes. Numbers use the invariant
            // culture, so 2.5 is written as 2.5 rather than 2,5 under a comma-decimal culture.
            string sqlString = "Update SensorType Set Comments = '" + _Fields.Comments.Replace("'", "''") + "', Gauge = '" + _Fields.Gauge.id.ToString().Replace("'", "`") + "', Description = '" + _Fields.Description.ToString().Replace("'", "''") + "', Calibration = '" + _Fields.Calibration.ToString().Replace("'", "`") + "' , MaxValue = " + _Fields.MaxValue.ToString(CultureInfo.InvariantCulture) + ", MinValue = " + _Fields.MinValue.ToString(CultureInfo.InvariantCulture) + " Where id = '" + _Fields.Id.Replace("'", "''") + "'";
            return _DataLayer.ExecuteNonQuery(sqlString, null, "", "");
        }

        public bool Delete(string idToDelete)
        {
            string sqlString = "Delete From SensorType Where id = '" + (idToDelete ?? "").Replace("'", "''") + "'";
            return _DataLayer.ExecuteNonQuery(sqlString, null, "", "");
        }
        public int Read(string idToFind)
        {

            string sqlString = "SELECT id, Description, Comments, Calibration, Gauge, MaxValue, MinValue FROM SensorType Where Id = '" + (idToFind ?? "").Replace("'", "''") + "'";
            DataTable dt = _DataLayer.ReadDataTable(sqlString, "", "");
            // Each row overwrites Fields, so when several rows match, the last row's values
            // remain. The row count is what gets returned.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                _Fields.Id = dt.Rows[i]["id"].ToString();
                _Fields.Description = dt.Rows[i]["Description"].ToString();
                _Fields.Comments = dt.Rows[i]["Comments"].ToString();
                _Fields.Calibration = dt.Rows[i]["Calibration"].ToString().Replace("`", "'");
                _Fields.Gauge.id = dt.Rows[i]["Gauge"].ToString();
                ParPin gauge = new ParPin();
                // Gauge must hold integer text, since int.Parse throws on anything else, including
                // an empty value.
                gauge.Read(ParPin.TypeOfPar.GaugeValue, int.Parse(_Fields.Gauge.id));
                _Fields.Gauge.name = gauge.Fields.name;
                // These direct casts require MaxValue and MinValue to come back from the table as
                // doubles.
                _Fields.MaxValue = (double)dt.Rows[i]["MaxValue"];
                _Fields.MinValue = (double)dt.Rows[i]["MinValue"];
            }
            return dt.Rows.Count;
        }
        public DataTable ReadZoom(string FormName)
        {
            AlphaFramework a = new AlphaFramework();
            // The text from GetZoomTop is placed right after SELECT, and WhereFunc builds the
            // filter from the current Fields. Results are sorted by id.
            string sqlString = "SELECT " + a.GetZoomTop(FormName) + " id, Description, Comments, Gauge FROM SensorType " + " Where (" + a.WhereFunc(_Fields, "SensorType", false) + ")" + "  Order By id";
            return _DataLayer.ReadDataTable(sqlString, "", "");
        }

    }
}
