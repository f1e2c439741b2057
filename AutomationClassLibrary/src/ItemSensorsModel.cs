/*
 * Holds one sensor record in memory. It has text fields, a nested ItemControllersModel,
 * ItemSensorTypeModel, ItemFilPinModel and ItemParPinModel, integer screen bounds and a double
 * Filter. The properties only read and write their backing fields, so any checks live in callers.
 * Sensors passes an instance to Sensors_e for each insert, update, delete and zoom read.
 * Sensors.Read replaces the whole instance with the one Sensors_e filled.
 */
namespace AutomationClassLibrary.BusinessObjects
{


    public class ItemSensorsModel
    {
        private string _Id;
        private string _Description;
        private string _Comments;
        private ItemControllersModel _Controller;
        private ItemSensorTypeModel _SensorType;
        private string _Alarm;
        private int _SLeft;
        private int _STop;
        private int _SWidth;
        private int _SHeight;
        private ItemFilPinModel _Pin;
        private ItemParPinModel _Theme;
        private double _Filter;


        /// <summary>
        /// Default instance: every string is empty, numbers are zero, and each nested model is
        /// built with its parameterless constructor, so no reference field starts null.
        /// </summary>
        public ItemSensorsModel()
        {
            _Id = "";
            _Description = "";
            _Comments = "";
            _Alarm = "";
            _SLeft = 0;
            _STop = 0;
            _SWidth = 0;
            _SHeight = 0;
            _SensorType = new ItemSensorTypeModel();
            _Controller = new ItemControllersModel();
            _Pin = new ItemFilPinModel();
            _Theme = new ItemParPinModel();
            _Filter = 0;
        }

        /// <summary>
        /// Search form: Id, Description, Comments and all four nested models receive the same text,
        /// while Alarm stays empty and the bounds and Filter stay zero. For example, new
        /// ItemSensorsModel("%") gives Id "%" and Alarm "".
        /// </summary>
        public ItemSensorsModel(string StringToFind)
        {
            _Id = StringToFind;
            _Description = StringToFind;
            _Comments = StringToFind;
            _Alarm = "";
            _SLeft = 0;
            _STop = 0;
            _SWidth = 0;
            _SHeight = 0;
            _SensorType = new ItemSensorTypeModel(StringToFind);
            _Controller = new ItemControllersModel(StringToFind);
            _Pin = new ItemFilPinModel(StringToFind);
            _Theme = new ItemParPinModel(StringToFind);
            _Filter = 0;
        }

        public string Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public string Comments
        {
            get { return _Comments; }
            set { _Comments = value; }
        }
        public ItemControllersModel Controller
        {
            get { return _Controller; }
            set { _Controller = value; }
        }
        public ItemSensorTypeModel SensorType
        {
            get { return _SensorType; }
            set { _SensorType = value; }
        }

        public string Alarm
        {
            get { return _Alarm; }
            set { _Alarm = value; }
        }

        public int SLeft
        {
            get { return _SLeft; }
            set { _SLeft = value; }
        }
        public int STop
        {
            get { return _STop; }
            set { _STop = value; }
        }
        public int SWidth
        {
            get { return _SWidth; }
            set { _SWidth = value; }
        }
        public int SHeight
        {
            get { return _SHeight; }
            set { _SHeight = value; }
        }

        public ItemFilPinModel Pin
        {
            get { return _Pin; }
            set { _Pin = value; }
        }
        public ItemParPinModel Theme
        {
            get { return _Theme; }
            set { _Theme = value; }
        }

        public double Filter
        {
            get { return _Filter; }
            set { _Filter = value; }
        }
    }

}
