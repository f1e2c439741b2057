/*
 * Holds the descriptive data for one kind of sensor: identifying and descriptive text, calibration
 * text, a gauge pin model and a numeric range. Every property is a plain get/set over its backing
 * field with no checks, so callers can store null strings or a MinValue above MaxValue. The two
 * constructors differ only in how they seed the text fields and the gauge.
 */
namespace AutomationClassLibrary.BusinessObjects
{
    public class ItemSensorTypeModel
    {
        private string _Id;
        private string _Description;
        private string _Comments;
        private string _Calibration;
        private ItemParPinModel _Gauge;
        private double _MaxValue;
        private double _MinValue;

        /// <summary>
        /// Starts every string empty and the gauge as a default model, so reads return no null
        /// until a setter stores one; both range bounds start at zero.
        /// </summary>
        public ItemSensorTypeModel()
        {
            _Id = "";
            _Description = "";
            _Comments = "";
            _Calibration = "";
            _Gauge = new ItemParPinModel();
            _MaxValue = 0;
            _MinValue = 0;
        }

        /// <summary>
        /// Copies the one argument into Id, Description, Comments and the gauge. Calibration stays
        /// empty and both bounds stay zero.
        /// </summary>
        public ItemSensorTypeModel(string StringToFind)
        {
            _Id = StringToFind;
            _Description = StringToFind;
            _Comments = StringToFind;
            _Calibration = "";
            _Gauge = new ItemParPinModel(StringToFind);
            _MaxValue = 0;
            _MinValue = 0;
        }

        public string Id {
            get { return _Id; }
            set { _Id = value; }
        }
        public string Description {
            get { return _Description; }
            set { _Description = value; }
        }
        public string Comments {
            get { return _Comments; }
            set { _Comments = value; }
        }
        public string Calibration
        {
            get { return _Calibration; }
            set { _Calibration = value; }
        }
        public ItemParPinModel Gauge
        {
            get { return _Gauge; }
            set { _Gauge = value; }
        }
        public double MaxValue
        {
            get { return _MaxValue; }
            set { _MaxValue = value; }
        }
        public double MinValue
        {
            get { return _MinValue; }
            set { _MinValue = value; }
        }
    }
}
