/*
 * Defines the pin and parameter models and two readers that fill them. FilPin looks up a pin in
 * the FilPin table by ID through datalayer. ParPin returns fixed option lists that ParPin_e builds
 * in memory, and picks one entry by its row position. Both keep their last result in Fields, and
 * Sensors_e.Read uses them to turn a sensor's Pin and Theme columns into id/name pairs.
 */
using System;
using System.Data;
using alphaFrameWork;

namespace AutomationClassLibrary.BusinessObjects
{
    public class ItemFilPinModel
    {
        //--------------------------------------------------------
        //variables (fields)
        //--------------------------------------------------------

        private string _id;
        private string _name;
        private Boolean _flag0;
        private ItemParPinModel _status;
        private Byte[] _picture;


        //--------------------------------------------------------
        //constructor
        //--------------------------------------------------------
        public ItemFilPinModel()
        {

            //initialize variables
            _id = "";
            _name = "";
            _flag0 = false;
            _status = new ItemParPinModel();
            // "0" is the first id of the Status list that ParPin_e builds.
            _status.id = "0";  //status local
            _picture = new Byte[0];
        }

        /// <summary>
        /// Search template: id, name and the nested status take the search string, while flag0 and
        /// picture keep their empty defaults.
        /// </summary>
        public ItemFilPinModel(string StringToFind)
        {

            //initialize variables
            _id = StringToFind;
            _name = StringToFind;
            _flag0 = false;
            _status = new ItemParPinModel(StringToFind);
            _picture = new Byte[0];
        }





        //--------------------------------------------------------
        //properties
        //--------------------------------------------------------
        public string id
        {

            get { return _id; }
            set { _id = value; }

        }



        public string name
        {

            get { return _name; }
            set { _name = value; }

        }


        public Boolean flag0
        {

            get { return _flag0; }
            set { _flag0 = value; }

        }

        public ItemParPinModel status
        {

            get { return _status; }
            set { _status = value; }

        }

        public Byte[] picture
        {

            get { return _picture; }
            set { _picture = value; }

        }
    }


    /// <summary>
    /// A plain id/name pair, used here for pin status and elsewhere for a controller's block and
    /// for a sensor's pin and theme.
    /// </summary>
    public class ItemParPinModel
    {
        //--------------------------------------------------------
        //variables (fields)
        //--------------------------------------------------------

        private string _id;
        private string _name;

        //--------------------------------------------------------
        //constructor
        //--------------------------------------------------------
        public ItemParPinModel()
        {

            //initialize variables
            _id = "";
            _name = "";
        }

        public ItemParPinModel(string StringToFind)
        {

            //initialize variables
            _id = StringToFind;
            _name = StringToFind;

        }

        //--------------------------------------------------------
        //properties
        //--------------------------------------------------------
        public string id
        {

            get { return _id; }
            set { _id = value; }

        }

        public string name
        {

            get { return _name; }
            set { _name = value; }

        }


    }

    /// <summary>
    /// ParPin has no database access; all of its data come from the in-memory tables of ParPin_e.
    /// </summary>
    public class ParPin
    {
        private ItemParPinModel _fields;

        /// <summary>
        /// Selects which option list ParPin_e builds; web has no case of its own there and gets the
        /// two-row default list.
        /// </summary>
        public enum TypeOfPar
        {
            Status,
            web,
            GaugeValue,
            BlockValue,
            ThemeStyle
        }



        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        //constructors
        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------

        public ParPin()
        {
            Fields = new ItemParPinModel();
        }

        public ParPin(string StringToFind)
        {
            Fields = new ItemParPinModel(StringToFind);
        }

        public ItemParPinModel Fields
        {
            get { return _fields; }
            set { _fields = value; }
        }


        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        //Read Function
        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        public void Read(TypeOfPar type, int idToFind)
        {

            // idToFind is a row position, not an id value. For ThemeStyle, position 3 is id "3",
            // but for BlockValue, position 0 is block "01". A position past the last row throws.
            ParPin_e ParPin_e = new ParPin_e();
            ParPin_e.Read(type, idToFind);

            // Fields is replaced by the object ParPin_e filled, so a reference to the previous
            // Fields is not updated.
            _fields = ParPin_e.Fields;

        }




        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        //ReadZoom Function
        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        public DataTable ReadZoom(TypeOfPar type)
        {

            // Returns the whole option list for the type, with its id and name columns.
            ParPin_e ParPin_e = new ParPin_e();
            return ParPin_e.ReadZoom(type);

        }

    }

    /// <summary>
    /// Reads one pin row (ID, Name) of table FilPin into Fields.
    /// </summary>
    public class FilPin
    {
        private ItemFilPinModel _fields;
        /// <summary>
        /// One datalayer per FilPin instance, used only by Read.
        /// </summary>
        private datalayer _DataLayer = new datalayer();

        public FilPin(string StringToFind)
        {
            Fields = new ItemFilPinModel(StringToFind);
        }

        public ItemFilPinModel Fields
        {
            get { return _fields; }
            set { _fields = value; }
        }

        /// <summary>
        /// Returns the number of matching rows; zero leaves Fields as they were.
        /// </summary>
        public int Read(string idToFind)
        {
            DataTable dt = _DataLayer.ReadDataTable("SELECT ID, Name FROM FilPin Where ID = @p0", new object[] { idToFind });
            // idToFind is passed as the value for @p0 rather than pasted into the SQL text. With
            // several matches each row overwrites the one before, so the last row wins.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                _fields.id = dt.Rows[i]["ID"].ToString();
                _fields.name = dt.Rows[i]["Name"].ToString();
            }
            return dt.Rows.Count;
        }
    }
}
