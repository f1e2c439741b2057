/*
 * Exposes insert, read, update, delete and lookup operations for sensor type records. Each one
 * returns an empty string on success and a localized message on failure. Every operation except
 * the lookup first asks AlphaFramework.customizationControl whether the named operation is
 * allowed. The shared Fields model is then handed to a fresh SensorType_e, which runs the SQL.
 * Read copies the loaded model back into Fields, so callers read its results through that
 * property. Messages come from the nested S class, whose language is fixed when this object is
 * constructed.
 */
using System;
using System.Data;
using alphaFrameWork;

namespace AutomationClassLibrary.BusinessObjects
{
    public class SensorType
    {
        private ItemSensorTypeModel _Fields;
        /// <summary>
        /// The language string is copied once per instance, so a later change to the framework
        /// language does not alter this object's messages.
        /// </summary>
        private S _s = new S(new alphaFrameWork.AlphaFramework().lang);

        public SensorType()
        {
            _Fields = new ItemSensorTypeModel();
        }
        public SensorType(string StringToFind)
        {
            _Fields = new ItemSensorTypeModel(StringToFind);
        }
        public ItemSensorTypeModel Fields
        {
            get { return _Fields; }
            set { _Fields = value; }
        }
        /// <summary>
        /// Returns an empty string when the row was written. Otherwise it returns the rejection
        /// text followed by the operation name, or a failure message.
        /// </summary>
        public string Insert()
        {
            AlphaFramework af = new AlphaFramework();
            string customName = "SensorType_Insert";
            if (!af.customizationControl(customName))
                return _s.G(1) + customName + " !!";


            // An empty Id is replaced by a new GUID string so that every inserted row gets a key.
            // An Id supplied by the caller is kept as it is.
            if (_Fields.Id.Length < 1)
                _Fields.Id = Guid.NewGuid().ToString();

            SensorType_e ster = new SensorType_e();

            ster.Fields = _Fields;
            if (ster.Insert())
                return "";
            else
                return _s.G(2);  //error message
        }
        public string Update()
        {
            AlphaFramework af = new AlphaFramework();
            string customName = "SensorType_Update";
            if (!af.customizationControl(customName))
                return _s.G(3) + customName + " !!";

            SensorType_e ster = new SensorType_e();

            ster.Fields = _Fields;
            if (ster.Update())
                return "";
            else
                return _s.G(4);  //error message
        }
        /// <summary>
        /// Only idToDelete selects the row; the Fields assigned to the worker are not used by its
        /// Delete.
        /// </summary>
        public string Delete(string idToDelete)
        {
            AlphaFramework af = new AlphaFramework();
            string customName = "SensorType_Delete";
            if (!af.customizationControl(customName))
                return _s.G(3) + customName + " !!";

            SensorType_e ster = new SensorType_e();

            ster.Fields = _Fields;
            if (ster.Delete(idToDelete))
                return "";
            else
                return _s.G(6);  //error message
        }
        /// <summary>
        /// Unlike the other operations, this lookup is not gated by customizationControl. The
        /// current Fields act as the filter for the worker's query.
        /// </summary>
        public DataTable ReadZoom(string FormName)
        {
            SensorType_e ster = new SensorType_e();

            ster.Fields = _Fields;
            return ster.ReadZoom(FormName);
        }
        public string Read(string idToFind)
        {
            AlphaFramework af = new AlphaFramework();
            string customName = "SensorType_Read";
            if (!af.customizationControl(customName))
                return _s.G(3) + customName + " !!";

            SensorType_e ster = new SensorType_e();

            // The worker's Read returns the number of matching rows, so zero means not found and
            // Fields stays as it was.
            if (ster.Read(idToFind) > 0)
            {
                // Replaces the held model with the one the worker filled, so any values held
                // before are discarded.
                _Fields = ster.Fields;
                return ""; 
            }
            else
                return _s.G(5);  //error message
       }
        /// <summary>
        /// Resolves message numbers to text. The language "gr" selects the Greek table and any
        /// other value falls back to English. Numbers outside 1 to 6 return a not-found string
        /// instead of throwing.
        /// </summary>
        private class S
        {
            private string lang = "gr";
            public S(string _lang)
            {
                lang = _lang;
            }

            public string G(int id)
            {
                switch (lang)
                {
                    case "gr":
                        switch (id)
                        {
                            case 1:
                                return "Άπορρίφθηκε απο το customization -> control -> ";
                            case 2:
                                return "Den mporv na brv thn eggraf;h\n\nΗ εγγραφή μπορει να μην υπάρχει !";
                            case 3:
                                return "Άπορρίφθηκε απο το customization -> control -> ";
                            case 4:
                                return "Δεν ενημέρωσα την εγγραφή !\n\nη εγγραφή δεν υπάρχει!";
                            case 5:
                                return "Δεν βρήκα την εγγραφή! \n\nη εγγραφή δεν υπάρχει !";
                            case 6:
                                return "Δεν μπόρεσα να σβήσω την εγγραφή\n\nη εγγραφή δεν υπάρχει !";
                            default:
                                return "Δεν βρέθηκε η συμβολοσειρά";
                        }
                    default:
                        //default language is english
                        switch (id)
                        {
                            case 1:
                                return "Not allowed from customization -> control -> ";
                            case 2:
                                return "Unable to enter the record\n\nThis entry may exist !";
                            case 3:
                                return "Rejected by customization -> control -> ";
                            case 4:
                                return "Unable to update registration\n\nThis record does not exist or is not deleted!";
                            case 5:
                                return "Unable to read registration! \n\nThis record does not exist or is deleted!";
                            case 6:
                                return "Unable to erase registration\n\nThis record does not exist or is deleted!";
                            default:
                                return "String not found";
                        }
                }
            }
        }

    }
}
