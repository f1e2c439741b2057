/*
 * Stores, reads and lists sensor records in the Sensors table through datalayer, building each SQL
 * statement as text. Insert adds a row holding only the Id, then calls Update to write every other
 * column, and deletes the row again if that second step fails. Update writes Filter with the
 * invariant culture, so 0.5 is stored as 0.5 and not 0,5. Read loads one row and turns its
 * Controller, SensorType, Pin and Theme values into objects through Controllers, SensorType,
 * FilPin and ParPin. ReadZoom returns either a general filtered list or, when the controller's
 * block id is set, the layout list from ReadZoomFromBlock.
 */
using System;
using alphaFrameWork;
using System.Data;
using System.Globalization;

namespace AutomationClassLibrary.BusinessObjects
{
    internal class Sensors_e
    {

        /// <summary>
        /// The sensor record that Insert and Update write and Read fills.
        /// </summary>
        private ItemSensorsModel _Fields;

        datalayer _DataLayer = new datalayer();


        public Sensors_e()
        {
            _Fields = new ItemSensorsModel();

        }

        public Sensors_e(string StringToFind)
        {

            _Fields = new ItemSensorsModel(StringToFind);

        }

        public ItemSensorsModel Fields
        {

            get { return _Fields; }
            set { _Fields = value; }
        }


        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: a'b becomes
        /// a''b. Null passes through as null and then joins the SQL text as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }


        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        //Insert Function
        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        public Boolean Insert()
        {

            // Only the key goes in first; the other columns are written by Update.
            string PreSql = "Insert Into Sensors (Id) Values ('" + EscapeSql(_Fields.Id) + "')";
            if (_DataLayer.ExecuteNonQuery(PreSql, null, "", "")) //execute insert with pre fields
            {
                if (Update()) //execute update for the rest fields
                {
                    return true;
                }
                else
                {
                    // Removes the key-only row so that a failed Update leaves no half-written
                    // sensor behind.
                    Delete(_Fields.Id);
                    return false;
                }

            }
            else
            {
                return false;
            }



        }


        //-----------------------------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------------------------
        //Update Sensors Set
        //-----------------------------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------------------------

        public Boolean Update()
        {

            // Quotes in Alarm become backticks, which Read turns back into quotes. Comments must
            // not be null, or Replace throws.
            string Sql = "Update Sensors Set Comments = '" + _Fields.Comments.Replace("'", "''") + "'" +
                   ", Description = '" + _Fields.Description.ToString().Replace("'", "''") + "'" +
                   ", Alarm = '" + _Fields.Alarm.ToString().Replace("'", "`") + "'" +
                   ", Controller = '" + EscapeSql(_Fields.Controller.Id.ToString()) + "'" +
                   ",SensorType = '" + EscapeSql(_Fields.SensorType.Id.ToString()) + "' " +
                   ",SLeft = " + _Fields.SLeft.ToString() +
                   ",STop = " + _Fields.STop.ToString() +
                   ",SWidth = " + _Fields.SWidth.ToString() +
                   ",SHeight = " + _Fields.SHeight.ToString() +
                   ",Filter = " + _Fields.Filter.ToString(CultureInfo.InvariantCulture) +
                   ", Pin = '" + EscapeSql(_Fields.Pin.id.ToString()) + "'" +
                   ", Theme = '" + EscapeSql(_Fields.Theme.id.ToString()) + "'" +
                   " Where id = '" + EscapeSql(_Fields.Id) + "'";

            //execute update  
            return _DataLayer.ExecuteNonQuery(Sql, null, "", "");



        }



        //-----------------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------------
        //Delete Function
        //-----------------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------------
        public Boolean Delete(string idToDelete)
        {

            // Removes by the given id, which need not match Fields.Id.
            string Sql = "Delete From Sensors Where id = '" + EscapeSql(idToDelete) + "'";

            return _DataLayer.ExecuteNonQuery(Sql, null, "", "");


        }





        public string getIdFromPin(string pin)
        {

            // pin is expected as the controller id, a single quote, then the pin name: "C1'A3"
            // gives controller "C1" and name "A3". Without a quote, IndexOf returns -1 and
            // Substring throws.
            string controller = pin.Substring(0, pin.IndexOf("'"));
            // Removes every occurrence of the controller prefix with its quote, leaving only the
            // pin name.
            pin = pin.Replace(controller + "'", "");
            // Matches the sensor by pin name and controller; the value comes back from ReadDataCol
            // as it is.
            string Sql = "SELECT Sensors.id FROM Sensors Left Outer Join FilPin On Sensors.Pin = FilPin.Id Where FilPin.Name = '" + EscapeSql(pin) + "' And Sensors.Controller = '" + EscapeSql(controller) + "'";

            return _DataLayer.ReadDataCol(Sql, "", "");

        }



        //-----------------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------------
        //Read Function
        //-----------------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------------

        public int Read(string idToFind)
        {



            string Sql = "SELECT * FROM Sensors Where Id = '" + EscapeSql(idToFind) + "'";
            DataTable dt = _DataLayer.ReadDataTable(Sql, "", "");

            //---------------------------------------------------------
            //prepare items classes
            //---------------------------------------------------------

            Controllers controller = new Controllers("%");
            // The helper readers are built once with the "%" template and reused for every row. A
            // Controllers.Read that finds nothing leaves its "%" Fields in place, so an unknown
            // controller id becomes a controller whose text fields are all "%".
            SensorType sensorType = new SensorType("%");


            // Normally zero or one row; with more, each later row overwrites the earlier values.
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                _Fields.Id = dt.Rows[i]["id"].ToString();

                _Fields.Description = dt.Rows[i]["Description"].ToString();
                _Fields.Comments = dt.Rows[i]["Comments"].ToString();
                controller.Read(dt.Rows[i]["Controller"].ToString());
                _Fields.Controller = controller.Fields;

                sensorType.Read(dt.Rows[i]["SensorType"].ToString());
                _Fields.SensorType = sensorType.Fields;

                // These casts unbox directly, so the size and position columns must come back as
                // Int32 and Filter as Double, or an InvalidCastException is thrown; a DBNull value
                // fails the same way.
                _Fields.SLeft = (int)dt.Rows[i]["SLeft"];
                _Fields.STop = (int)dt.Rows[i]["STop"];
                _Fields.SWidth = (int)dt.Rows[i]["SWidth"];
                _Fields.SHeight = (int)dt.Rows[i]["SHeight"];
                // Turns the backticks written by Update back into single quotes.
                _Fields.Alarm = dt.Rows[i]["Alarm"].ToString().Replace("`", "'");

                // A fresh FilPin for each row; when the pin id is not found, its "%" id and name
                // are copied into Pin.
                FilPin pin = new FilPin("%");
                pin.Read(dt.Rows[i]["Pin"].ToString());
                _Fields.Pin.id = pin.Fields.id;
                _Fields.Pin.name = pin.Fields.name;


                ParPin theme = new ParPin("%");
                // The stored theme number is used as a row position in the ThemeStyle list: "3"
                // selects id "3", Nome, and a number outside 0 to 8 throws.
                theme.Read(ParPin.TypeOfPar.ThemeStyle, Convert.ToInt16(dt.Rows[i]["Theme"].ToString()));
                _Fields.Theme.id = theme.Fields.id;
                _Fields.Theme.name = theme.Fields.name;

                _Fields.Filter = (double)dt.Rows[i]["Filter"];

            }

            return dt.Rows.Count;


        }



        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        //ReadZoom Function
        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        public DataTable ReadZoom(String FormName)
        {
            AlphaFramework alphaFrame = new AlphaFramework();



            // Text from GetZoomTop goes right after SELECT, and the two WhereFunc results form the
            // Where clause; AlphaFramework builds both from the form name and Fields.
            string Sql = "SELECT " + alphaFrame.GetZoomTop(FormName) +
                    @" Sensors.Id As id,
        Sensors.Description AS Description,
        Sensors.Comments,
        Controllers.Description AS Controller,
        SensorType.Description AS SensorTypeDescription,
        FilPin.Name As PinDescription,
        Sensors.Theme " +
                    @" FROM  ((Sensors " +
                    @" LEFT JOIN Controllers ON Sensors.Controller = Controllers.Id) " +
                    @" LEFT JOIN SensorType ON Sensors.SensorType = SensorType.Id) " +
                    @" LEFT JOIN FilPin ON Sensors.Pin = FilPin.ID " +
                " Where (" + alphaFrame.WhereFunc(_Fields, "Sensors", false) + alphaFrame.WhereFuncF("[Controller]", _Fields.Controller.Id, false) + ") " +
                " Order By Sensors.id";

            // A block id that is not blank and holds no "%" switches to the block query and drops
            // the one just built. For example, "05" uses ReadZoomFromBlock, while "%" or spaces
            // keep the general list.
            if (_Fields.Controller.Block.id.Trim() != "" && _Fields.Controller.Block.id.Trim().IndexOf("%") == -1)
            {
                Sql = ReadZoomFromBlock();
            }

            return _DataLayer.ReadDataTable(Sql, "", "");

        }

        /// <summary>
        /// Returns SQL text only, and ReadZoom runs it. For every sensor whose controller is in the
        /// block, the columns give position and size, gauge, value range and theme.
        /// </summary>
        public string ReadZoomFromBlock()
        {

            string Sql = @"SELECT Sensors.Id,
                Sensors.SLeft,
                Sensors.STop,
                Sensors.SWidth,
                Sensors.SHeight,
                Sensors.Description,
               Sensors.Controller,
                Sensors.Comments,
                FilPin.Name AS Pin,
                SensorType.Gauge,
                Sensors.Theme,
                SensorType.MaxValue,
                SensorType.MinValue " +
                @" FROM  ((Sensors " +
                @" LEFT JOIN Controllers ON Sensors.Controller = Controllers.Id) " +
                @" LEFT JOIN SensorType ON Sensors.SensorType = SensorType.Id) " +
                @" LEFT JOIN FilPin ON Sensors.Pin = FilPin.ID " +
                "  Where  [Controllers].[Block] = '" + EscapeSql(_Fields.Controller.Block.id) + "'";
            return Sql;

        }



    }






}
