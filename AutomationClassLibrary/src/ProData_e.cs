/*
 * Builds SQL text against the ProData table and runs it through datalayer. Inserts happen in two
 * steps: a row holding only the ID, then Update for the remaining columns. If Update fails, a
 * Delete of that ID follows. Text values are embedded with single quotes doubled by Quote, except
 * CodeC, whose quotes become backticks that Read turns back. The shared _fields object is read by
 * Insert, Update and readZoom and overwritten by Read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using alphaFrameWork;


namespace AutomationClassLibrary.BusinessObjects
{
    class ProData_e
    {
        private ItemProDataModel _fields;
        private datalayer _DataLayer = new datalayer();

        public ProData_e()
        {
            Fields = new ItemProDataModel();
        }

        public ProData_e(string StringToFind)
        {
            Fields = new ItemProDataModel(StringToFind);
        }

        public ItemProDataModel Fields
        {
            get
            {
                return _fields;
            }
            set
            {
                _fields = value;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its SQL string literal, and treats
        /// null as empty. For example, it's becomes it''s.
        /// </summary>
        private static string Quote(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        public bool Insert()
        {
            // Only the ID goes in here; Update must run next to write Description, CodeC,
            // DefStatus and Serial.
            string dbString = "Insert Into ProData (ID) Values ('" + Quote(_fields.Id) + "')";
            if (_DataLayer.ExecuteNonQuery(dbString, null, "", ""))
            {
                if (Update() == true) return true;
                else
                {
                    // Removes the ID-only row when the column update fails. The delete result is
                    // ignored and false is returned either way.
                    Delete(_fields.Id);
                    return false;
                }
            }
            else return false;
        }

        /// <summary>
        /// Overwrites every non-key column of the row whose ID matches _fields.Id. Description and
        /// CodeC call Replace directly instead of Quote, so they must not be null. For example,
        /// CodeC a'b is stored as a`b.
        /// </summary>
        public bool Update()
        {
            // CodeC has quotes turned into backticks, which Read turns back.
            string dbString = "Update ProData Set Description = '" + _fields.Description.Replace("'", "''") + "' , CodeC = '" + _fields.CodeC.Replace("'", "`") + "' , DefStatus = '" + Quote(_fields.DefStatus) + "', Serial = '" + Quote(_fields.Serial.ToString()) + "' Where ID = '" + Quote(_fields.Id) + "'";
            return _DataLayer.ExecuteNonQuery(dbString, null, "", "");
        }

        public bool Delete(string idToDelete)
        {
            string dbString = "Delete From ProData Where ID = '" + Quote(idToDelete) + "'";
            return _DataLayer.ExecuteNonQuery(dbString, null, "", "");
        }

        /// <summary>
        /// Returns the matching row count, or -1 when anything throws. When rows exist, it copies
        /// their columns into _fields and turns backticks in CodeC back into quotes. Callers test
        /// for a count above zero.
        /// </summary>
        public int Read (string idToFind)
        {
            try
            {
                string dbString = "Select * From ProData Where ID = '" + Quote(idToFind) + "'";
                DataTable dbTable = _DataLayer.ReadDataTable(dbString, "", "");

                for (int i = 0; i < dbTable.Rows.Count; i++)
                {
                    _fields.Id = dbTable.Rows[0]["Id"].ToString();
                    _fields.Description = dbTable.Rows[0]["Description"].ToString();
                    _fields.CodeC = dbTable.Rows[0]["CodeC"].ToString().Replace("`","'");
                    _fields.DefStatus = dbTable.Rows[0]["DefStatus"].ToString();
                    _fields.Serial = dbTable.Rows[0]["Serial"].ToString();
                }
                return dbTable.Rows.Count;
            }
            catch
            {
                return -1;
            }


        }

        /// <summary>
        /// The row limit comes from GetZoomTop for the form, the WHERE clause comes from WhereFunc
        /// applied to _fields, and rows are sorted by id. Any exception yields an empty DataTable.
        /// </summary>
        public DataTable readZoom(string FormName)
        {    
            try
            {
                AlphaFramework _AlphaFramework = new AlphaFramework();

                string dbString = "Select " + _AlphaFramework.GetZoomTop(FormName) + " * From ProData " +
                    " Where(" + _AlphaFramework.WhereFunc(_fields, "ProData", false) + ") " +
                    " Order By id";

                return _DataLayer.ReadDataTable(dbString, "", "");
            }
            catch
            {
                return new DataTable();
            }
        }


        /// <summary>
        /// Returns one string per row from the single selected column. An exception and an empty
        /// result both give an empty list, so callers cannot tell the two apart.
        /// </summary>
        public List<string> readZoomExec()
        {   //Χρησιμοποιείται για να διαβάσει τα credentials για τους ελεγκτές
            try
            {
                string dbString = "Select CodeC From ProData Where DefStatus = '1' Order By Serial";
                DataTable dbTable = _DataLayer.ReadDataTable(dbString, "", "");
                List<string> myValues = new List<string>();

                for (int i = 0; i < dbTable.Rows.Count; i++)
                    myValues.Add(dbTable.Rows[i][0].ToString());

                return myValues;
            }
            catch
            {
                return new List<string>();
            }
        }

        
        /// <summary>
        /// Uses the same DefStatus filter and Serial sort as readZoomExec but returns Description.
        /// It also gives an empty list on error.
        /// </summary>
        public List<string> readZoomDescription()
        {   //Χρησιμοποιείται για να διαβάσει τα credentials για τους ελεγκτές
            try
            {
                string dbString = "Select Description From ProData Where DefStatus = '1' Order By Serial";
                DataTable dbTable = _DataLayer.ReadDataTable(dbString, "", "");
                List<string> myValues = new List<string>();

                for (int i = 0; i < dbTable.Rows.Count; i++)
                    myValues.Add(dbTable.Rows[i][0].ToString());

                return myValues;
            }
            catch
            {
                return new List<string>();
            }
        }
    }
}
