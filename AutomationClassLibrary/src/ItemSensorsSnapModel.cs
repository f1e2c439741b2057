/*
 * Holds one sensor snapshot: an id, the owning controller model, a registration time, a pin, and
 * four numeric readings named Value, IOTValue, IOTms and Alarm. The default constructor starts
 * each string empty, each number at zero and the time at the current local time. It also creates a
 * fresh controller model, so Controller is not null unless a caller assigns null. The string
 * constructor instead derives every field from its one input through AlphaFramework.
 */
using System;
using System.Web;

namespace AutomationClassLibrary.BusinessObjects
{
    public class ItemSensorsSnapModel
    {

        private string _Id;
        /// <summary>
        /// Holds a whole controller model rather than just its key.
        /// </summary>
        private ItemControllersModel _Controller;
        private DateTime _RegDateTime;
        private string _Pin;
        private double _Value;
        private double _IOTValue;
        private double _IOTms;
        private double _Alarm;

        public ItemSensorsSnapModel()
        {
            _Id = "";
            _Controller = new ItemControllersModel();
            _RegDateTime = DateTime.Now;
            _Pin = "";
            _IOTValue = 0;
            _IOTms = 0;
            _Value = 0;
            _Alarm = 0;
        }

        public ItemSensorsSnapModel(string StringToFind)
        {
            alphaFrameWork.AlphaFramework af = new alphaFrameWork.AlphaFramework();
            _Id = StringToFind;
            _Controller = new ItemControllersModel(StringToFind);
            // MakeDate turns the input into the registration time, where the default constructor
            // uses DateTime.Now.
            _RegDateTime = af.MakeDate(StringToFind);
            _Pin = StringToFind;
            // All four readings go through MakeNo with the same input and 0 as the second
            // argument.
            _IOTValue = af.MakeNo(StringToFind, 0);
            _IOTms = af.MakeNo(StringToFind, 0);
            _Value = af.MakeNo(StringToFind, 0);
            _Alarm = af.MakeNo(StringToFind, 0);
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
        
        public DateTime RegDateTime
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

        /// <summary>
        /// Unlike the relay snapshot's text Value, this reading is numeric.
        /// </summary>
        public double Value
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

        public double IOTValue
        {
            get
            {
                return _IOTValue;
            }
            set
            {
                _IOTValue = value;
            }
        }

        public double IOTms
        {
            get
            {
                return _IOTms;
            }
            set
            {
                _IOTms = value;
            }
        }

        public double Alarm
        {
            get
            {
                return _Alarm;
            }
            set
            {
                _Alarm = value;
            }
        }


    }
}
