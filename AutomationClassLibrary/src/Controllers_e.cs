/*
 * Stores controller records in the Controllers table through datalayer. It builds SQL text in
 * which string values have their single quotes doubled and numbers are formatted invariantly.
 * Insert, Update and ReadZoom read the one ItemControllersModel held in Fields, and Read fills
 * that same model. Insert writes only the id, then calls Update for the other columns and removes
 * the row again if Update fails. Read returns the number of rows found, so zero means the id was
 * not found.
 */
namespace AutomationClassLibrary.BusinessObjects
{
    using System;
    using System.Data;
    using System.Globalization;
    using System.Web;
    using alphaFrameWork;

    internal class Controllers_e
    {
        private ItemControllersModel _Fields;
        private datalayer _DataLayer = new datalayer();

        public Controllers_e()
        {
            _Fields = new ItemControllersModel();
        }

        public Controllers_e(string StringToFind)
        {
            _Fields = new ItemControllersModel(StringToFind);
        }

        public ItemControllersModel Fields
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
        /// Doubles each single quote so the value stays inside a quoted SQL literal, e.g. a'b
        /// becomes a''b; null is returned unchanged.
        /// </summary>
        private static string Esc(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        public bool Insert()
        {
            string SQL = "Insert Into Controllers (Id) Values ('" + Esc(_Fields.Id) + "')";
            if (_DataLayer.ExecuteNonQuery(SQL))
            {
                if (Update())
                {
                    return true;
                }
                else
                {
                    // Removes the id-only row so that a failed Update leaves no half-filled record
                    // behind.
                    Delete(_Fields.Id);
                    return false;
                }
            }
            else
                return false;

        }

        public bool Update()
        {
            // InvariantCulture keeps the decimal point a dot whatever the thread culture, so 2.5
            // is written as 2.5 and not 2,5, which would split the SQL value.
            string SQL = "Update Controllers Set Comments = '" + _Fields.Comments.Replace("'", "''") + "', Description = '" + _Fields.Description.ToString().Replace("'", "''") + "', Block = '" + Esc(_Fields.Block.id.ToString()) + "', InterValA = " + _Fields.InterValA.ToString(CultureInfo.InvariantCulture) + ", InterValD = " + _Fields.InterValD.ToString(CultureInfo.InvariantCulture) + ", InterValP = " + _Fields.InterValP.ToString(CultureInfo.InvariantCulture) + ", InterValR = " + _Fields.InterValR.ToString(CultureInfo.InvariantCulture) + " Where id = '" + Esc(_Fields.Id) + "'";
            if (_DataLayer.ExecuteNonQuery(SQL))
            {
                // The picture bytes are sent as the @img parameter; this result is not checked, so
                // the method returns true once the first statement succeeds.
                SQL = "Update Controllers Set Picture = @img  Where ID = '" + Esc(_Fields.Id) + "'";
                _DataLayer.ExecuteNonQuery(SQL, _Fields.Picture);
                return true;
            }
            else
                return false;
        }

        public bool Delete(string idToDelete)
        {
            string SQL = "Delete From Controllers Where id = '" + Esc(idToDelete) + "'";
            return _DataLayer.ExecuteNonQuery(SQL);

        }

        public int Read(string idToFind)
        {
            string SQL = "SELECT id, Description, Comments, Block, InterValA, InterValD, InterValP, InterValR, Picture FROM Controllers Where Id = '" + Esc(idToFind) + "'";
            DataTable dt = _DataLayer.ReadDataTable(SQL);
            // Each returned row overwrites the fields, so with several rows the last one wins;
            // with none the fields keep their earlier values.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                _Fields.Id = dt.Rows[i]["id"].ToString();
                _Fields.Description = dt.Rows[i]["Description"].ToString();
                _Fields.Comments = dt.Rows[i]["Comments"].ToString();
                // The query returns only the block key, so the same value fills both id and name.
                _Fields.Block.id = dt.Rows[i]["Block"].ToString();
                _Fields.Block.name = dt.Rows[i]["Block"].ToString();
                // These are unboxing casts, so the columns must come back as double or an
                // InvalidCastException is thrown.
                _Fields.InterValA = (double)dt.Rows[i]["InterValA"];
                _Fields.InterValP = (double)dt.Rows[i]["InterValP"];
                _Fields.InterValD = (double)dt.Rows[i]["InterValD"];
                _Fields.InterValR = (double)dt.Rows[i]["InterValR"];

                // A picture that cannot be cast to a byte array, such as DBNull, becomes an empty
                // array.
                try { _Fields.Picture = (byte[])dt.Rows[0]["Picture"]; } catch { _Fields.Picture = new byte[0]; }

            }


            return dt.Rows.Count;
        }
        public DataTable ReadZoom(string FormName)
        {
            AlphaFramework x = new AlphaFramework();
            // Joins FilPin to add the block's name. The WHERE clause comes from AlphaFramework,
            // built from the current fields plus a block id filter, and the text from GetZoomTop
            // goes directly after SELECT.
            string SQL = "SELECT "+x.GetZoomTop(FormName)+" Controllers.id As id, Controllers.Description As Description, Controllers.Comments As Comments, FilPin.[Name] As BlockDescription FROM Controllers LEFT OUTER JOIN FilPin ON Controllers.Block = FilPin.ID  Where (" + x.WhereFunc(_Fields, "Controllers") + x.WhereFuncF("[FilPin].[id]", _Fields.Block.id, false) + ") Order By Controllers.id";
            return _DataLayer.ReadDataTable(SQL);
        }
    }

}
