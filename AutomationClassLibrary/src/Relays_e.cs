/*
 * Maps ItemRelaysModel to the Relays table through datalayer. Insert writes the Id alone and then
 * calls Update. Update stores the text and layout columns in one statement and the two images in
 * two parameterised statements. Read rebuilds the nested controller and pin from Controllers and
 * FilPin through their own objects. ReadZoom returns a joined listing filtered either by the model
 * or, for a concrete block id, by block. getIdFromPin resolves a relay from a controller id and a
 * pin name.
 */
using System;
using System.Data;
using alphaFrameWork;


namespace AutomationClassLibrary.BusinessObjects
{
    class Relays_e
    {
        private ItemRelaysModel _Fields;
        private datalayer _DataLayer = new datalayer();

        public Relays_e()
        {
            _Fields = new ItemRelaysModel();
        }

        public Relays_e(string StringToFind)
        {
            _Fields = new ItemRelaysModel(StringToFind);
        }

        public ItemRelaysModel Fields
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
        /// Doubles single quotes and maps null to empty, so a'b becomes a''b.
        /// </summary>
        private static string Quote(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        public bool Insert()
        {
            // Update's WHERE clause targets this ID-only row next.
            string dbString = "Insert Into Relays (Id) Values ('" + Quote(_Fields.Id) + "')";
            if (_DataLayer.ExecuteNonQuery(dbString, null, "", ""))
            {
                if (Update() == true) return true;
                else
                {
                    // Removes the partial row when Update fails; the result of this delete is
                    // ignored.
                    Delete(_Fields.Id);
                    return false;
                }
            }
            else return false;
        }

        /// <summary>
        /// Stores Controller as Controller.Id, Pin as Pin.id and the bounds as unquoted integers.
        /// Comments and Description call Replace directly, so they must not be null. OnClick quotes
        /// become backticks, so alert('x') is stored as alert(`x`).
        /// </summary>
        public bool Update()
        {
            //Ενημερώθηκαν όλα τα υπόλοιπα πεδία αλλα όχι τα pictures γι αυτό ενημερώνονται με το Execute
            string dbString = "Update Relays Set Comments = '" + _Fields.Comments.Replace("'", "''") + "', Description = '" + _Fields.Description.ToString().Replace("'", "''") + "', Controller = '" + Quote(_Fields.Controller.Id.ToString()) + "', SLeft = " + _Fields.SLeft.ToString() + ", STop = " + _Fields.STop.ToString() + ", SWidth = " + _Fields.SWidth.ToString() + ", SHeight = " + _Fields.SHeight.ToString() + ", Pin = '" + Quote(_Fields.Pin.id.ToString()) +  "', Clickable = '" + Quote(_Fields.Clickable.ToString()) + "', OnClick = '" + _Fields.OnClick.ToString().Replace("'", "`") + "' Where id = '" + Quote(_Fields.Id) + "'";

            // Pictures are written only after the column update succeeds, On before Off. Each goes
            // in as the @img parameter, so a later failure returns false with the earlier writes
            // already applied.
            if (_DataLayer.ExecuteNonQuery(dbString, null, "", ""))
            {
                //Ενημέρωση των pictures 
                if (_DataLayer.ExecuteNonQuery("Update Relays Set PictureOn = @img  Where ID = '" + Quote(_Fields.Id) + "'", _Fields.pictureOn, "", ""))
                    if (_DataLayer.ExecuteNonQuery("Update Relays Set PictureOff = @img  Where ID = '" + Quote(_Fields.Id) + "'", _Fields.pictureOff, "", ""))
                        return true;
                    else return false;
                else return false;
            }
            else return false;
        }

        public bool Delete(string idToDelete)
        {
            string dbString = "Delete From Relays Where id = '" + Quote(idToDelete) + "'";
            return _DataLayer.ExecuteNonQuery(dbString, null, "", "");
        }

        /// <summary>
        /// Returns the number of matching rows. For each row it copies the columns into _Fields,
        /// loads the controller and pin through their own readers, and restores backticks in
        /// OnClick. There is no try here, so a DBNull in SLeft, STop, SWidth or SHeight makes the
        /// int cast throw to the caller.
        /// </summary>
        public int Read(string idToFind)
        {
            string dbString;
            dbString = "SELECT * FROM Relays Where Id = '" + Quote(idToFind) + "'";


            DataTable dbTable;
            dbTable = _DataLayer.ReadDataTable(dbString, "", "");
            Controllers aController = new Controllers("%");

            for (int i = 0; i < dbTable.Rows.Count; i++)
            {
                _Fields.Id = dbTable.Rows[i]["id"].ToString();
                _Fields.Description = dbTable.Rows[i]["Description"].ToString();
                _Fields.Comments = dbTable.Rows[i]["Comments"].ToString();
                // The Controller column holds only the id; the full controller model is loaded
                // from it here.
                aController.Read(dbTable.Rows[i]["Controller"].ToString());
                _Fields.Controller = aController.Fields;
                _Fields.SLeft = (int)dbTable.Rows[i]["SLeft"];
                _Fields.STop = (int)dbTable.Rows[i]["STop"];
                _Fields.SWidth = (int)dbTable.Rows[i]["SWidth"];
                _Fields.SHeight = (int)dbTable.Rows[i]["SHeight"];


                FilPin aPin = new FilPin("%");
                aPin.Read(dbTable.Rows[i]["Pin"].ToString());
                // Copies only id and name from the FilPin record into the existing Pin model
                // instead of replacing it.
                _Fields.Pin.id = aPin.Fields.id;
                _Fields.Pin.name = aPin.Fields.name;


                // A DBNull picture cast fails and falls back to an empty array.
                try           //===== Γινεται να είναι null 
                {
                    _Fields.pictureOn = (byte[])dbTable.Rows[i]["PictureOn"];
                }
                catch
                {
                    _Fields.pictureOn = new byte[0];
                }
                try           //===== Γινεται να είναι null 
                {
                    _Fields.pictureOff = (byte[])dbTable.Rows[i]["PictureOff"];
                }
                catch
                {
                    _Fields.pictureOff = new byte[0];
                }

                _Fields.Clickable = dbTable.Rows[i]["Clickable"].ToString();
                _Fields.OnClick = dbTable.Rows[i]["OnClick"].ToString().Replace("`", "'");
            }

            return dbTable.Rows.Count;
        }

        /// <summary>
        /// The default listing joins Controllers and FilPin to show their descriptions instead of
        /// ids. It is filtered by WhereFunc on _Fields plus WhereFuncF on the controller id.
        /// </summary>
        public DataTable ReadZoom(string FormName)
        {
            AlphaFramework _AlphaFramework = new AlphaFramework();
            string dbString;
            dbString = "SELECT Relays.Id As id, " +
                       "Relays.Description AS Description, " +
                       "Relays.Comments, " +
                       "Controllers.Description AS Controller, " +
                       "FilPin.name as PinDescription, " +
                       "Relays.PictureOn, " +
                       "Relays.PictureOff, " +
                       "Relays.SLeft, " +
                       "Relays.STop, " +
                       "Relays.SWidth, " +
                       "Relays.SHeight " +
                       " FROM (Relays LEFT JOIN Controllers ON Relays.Controller = Controllers.Id) LEFT JOIN FilPin ON Relays.Pin = FilPin.ID " +
                       " Where (" + _AlphaFramework.WhereFunc(_Fields, "Relays", false) + _AlphaFramework.WhereFuncF("[Controller]", _Fields.Controller.Id, false) + ") " +
                       " Order By Relays.id";

            
             // A non-blank block id without a '%' switches to the block query. Block.id "B1" lists
             // every relay on controllers in block B1, while "%" or "" keeps the default query.
             if (_Fields.Controller.Block.id.Trim() != "" && _Fields.Controller.Block.id.Trim().IndexOf("%") == -1)
            {
                dbString = ReadZoomFromBlock();
            }

            return _DataLayer.ReadDataTable(dbString, "", "");
        }

        /// <summary>
        /// Returns SQL text only. Its Controller column is the raw id, unlike the controller
        /// description in the default ReadZoom listing.
        /// </summary>
        public string ReadZoomFromBlock()
        {
            return "SELECT Relays.Id As id, Relays.Description AS Description, Relays.Comments, Relays.Controller, FilPin.name as PinDescription, Relays.PictureOn, Relays.PictureOff, Relays.SLeft, Relays.STop, Relays.SWidth, Relays.SHeight " +
                    " FROM (Relays LEFT JOIN Controllers ON Relays.Controller = Controllers.Id) LEFT JOIN FilPin ON Relays.Pin = FilPin.ID " +
                    " Where [Controllers].[Block] = '" + Quote(_Fields.Controller.Block.id) + "' "+" Order By Relays.id";
        }

        /// <summary>
        /// Splits the argument at its first single quote: the text before it is the controller id
        /// and the rest is the pin name, so 7'DO1 searches pin DO1 on controller 7. Without a
        /// quote, IndexOf gives -1, Substring throws, and the catch returns an empty string.
        /// </summary>
        public string getIdFromPin(string pin)
        {
            try
            {
                string controllerId = pin.Substring(0, pin.IndexOf("'"));
                pin = pin.Replace(controllerId + "'", "");

                string dbString;
                dbString = "SELECT Relays.id " +
                           " FROM Relays Left Outer Join FilPin On Relays.Pin = FilPin.Id " +
                           " Where FilPin.Name = '" + Quote(pin) + "' And Relays.Controller = '" + Quote(controllerId) + "'";

                return _DataLayer.ReadDataCol(dbString, "", "");
            }
            catch
            {
                return "";
            }

        }

    }
}
