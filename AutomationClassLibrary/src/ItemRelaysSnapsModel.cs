/*
 * Holds one relay snapshot: an id, the controller it belongs to, a registration time, a pin, a
 * text value, and two numbers named ms and replays. The parameterless constructor sets empty
 * strings, zeros, a new controller model and the current local time. The string constructor
 * derives every field from one input through AlphaFramework. RelaysSnaps uses both constructors to
 * create its Fields.
 */
namespace AutomationClassLibrary.BusinessObjects
{
    public class ItemRelaysSnapsModel
    {
        private string _Id;
        private ItemControllersModel _Controller;
        private System.DateTime _RegDateTime;
        private string _Pin;
        /// <summary>
        /// Stored as text, unlike the double Value of the sensor snapshot model.
        /// </summary>
        private string _Value;
        private double _ms;
        private double _replays;

        public ItemRelaysSnapsModel()
        {
            _Id = "";
            _Controller = new ItemControllersModel();
            // DateTime.Now gives local time, not UTC.
            _RegDateTime = System.DateTime.Now;
            _Pin = "";
            _Value = "";
            _ms = 0.0;
            _replays = 0.0;
        }

        public ItemRelaysSnapsModel(string StringToFind)
        {
            alphaFrameWork.AlphaFramework x = new alphaFrameWork.AlphaFramework();
            _Id = StringToFind;
            // The same input also seeds the nested controller model through that model's own
            // string constructor.
            _Controller = new ItemControllersModel(StringToFind);
            _RegDateTime = x.MakeDate(StringToFind);
            _Pin = StringToFind;
            _Value = StringToFind;
            // Both numbers come from MakeNo on the same input; only the second argument differs,
            // 12 here and 0 for replays.
            _ms = x.MakeNo(StringToFind, 12);
            _replays = x.MakeNo(StringToFind, 0);
        }

        public string Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
            }
        }

        public ItemControllersModel Controller
        {
            get
            {
                return _Controller;
            }
            set
            {
                _Controller = value;
            }
        }
        
        public System.DateTime RegDateTime
        {
            get
            {
                return _RegDateTime;
            }
            set
            {
                _RegDateTime = value;
            }
        }

        public string Pin
        {
            get
            {
                return _Pin;
            }
            set
            {
                _Pin = value;
            }
        }

        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }

        public double ms
        {
            get
            {
                return _ms;
            }
            set
            {
                _ms = value;
            }
        }

        public double replays
        {
            get
            {
                return _replays;
            }
            set
            {
                _replays = value;
            }
        }
    }
}
