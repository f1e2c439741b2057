/*
 * Turns a raw IOT reading for a controller pin into a stored sensor snapshot, and passes read
 * queries through to the SensorsSnap_e data layer. Insert and Update follow the same order:
 * permission check, sensor lookup by controller and pin, calibration of the raw value, a filter
 * that can skip saving, and alarm evaluation, before handing _Fields to the data layer. Write
 * methods return empty text on success and otherwise an error text, mostly the localized messages
 * from G. Read is the only method that replaces _Fields. The table and max queries build a fresh
 * data-layer object for each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;

namespace AutomationClassLibrary.BusinessObjects
{
    public class SensorsSnap
    {
        /// <summary>
        /// The snapshot being written or last read. Insert fills in a missing Id, and both Insert
        /// and Update set Value and Alarm on this object before it is handed to the data layer.
        /// </summary>
        private ItemSensorsSnapModel _Fields;

        /// <summary>
        /// Read once per instance from a new framework object. G compares it only with "gr".
        /// </summary>
        private string lang = new alphaFrameWork.AlphaFramework().lang;
        /// <summary>
        /// Maps a message number to text, Greek when lang is "gr" and English otherwise. Numbers 1
        /// to 6 have messages and any other number gives a not-found text. Callers append the form
        /// name to messages 1 and 3.
        /// </summary>
        private string G(int id)
        {
            switch (lang)
            {
                case "gr": // Greek
                    switch (id)
                    {
                        case 1:
                            return "Άπορρίφθηκε απο το customization -> control -> ";
                        case 2:
                            return "Δεν μπορώ να βρω την εγγραφή\n\nΗ εγγραφή μπορει να μην υπάρχει !";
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

        public SensorsSnap()
        {
            _Fields = new ItemSensorsSnapModel();
        }

        public SensorsSnap( string StringToFind)
        {
            _Fields = new ItemSensorsSnapModel(StringToFind);
        }

        public ItemSensorsSnapModel Fields {
            get { return _Fields; }
            set
            {
                _Fields = value;
            }
        }

        /// <summary>
        /// Returns empty text both when the row is stored and when the filter drops the reading, so
        /// the result alone does not tell the two apart. Any other text is an error.
        /// </summary>
        public string Insert()
        {
            alphaFrameWork.AlphaFramework fc = new alphaFrameWork.AlphaFramework();
            string FormName = "SensorsSnap_Insert";

            if (!fc.customizationControl(FormName))
                return G(1) + FormName + " !!";

            //These fields are mandatory
            if (_Fields.Id.Length < 1)
                _Fields.Id = Guid.NewGuid().ToString();

            Sensors sensor = new Sensors();
            // The sensor key is the controller id and the pin joined by an apostrophe. A non-empty
            // reply from Read is returned unchanged as the error.
            string message = sensor.Read(sensor.getIdFromPin(_Fields.Controller.Id + "'" + _Fields.Pin));
            if (message.Length > 0)
                return message;
            SensorType sensorType = new SensorType("%");
            sensorType.Read(sensor.Fields.SensorType.Id);

            // Runs the sensor type's calibration text as a function of the raw IOT value and its
            // milliseconds. The reply is text that must parse as a number further down.
            string calibrated = new alphaFrameWork.Code().RunFunction(sensorType.Fields.Calibration.ToString(), _Fields.IOTValue, _Fields.IOTms);
            // A reply shorter than ten characters makes Substring throw, and the empty catch lets
            // it through, so short results such as "12.5" still reach the conversion.
            try
            {
                if (calibrated.Substring(0, 10).Equals("Error Line") || calibrated.Substring(0, 10).Equals("Can't load"))
                {
                    return "Error Calibration";
                }
            }
            catch
            {
            }
            // Uses the invariant culture, so the dot is the decimal separator: "12.5" gives 12.5.
            // A reply that is not a number throws here.
            _Fields.Value = Convert.ToDouble(calibrated, CultureInfo.InvariantCulture);

            // Control Filter
            double filter = sensor.Fields.Filter;
            // A zero filter turns the check off. Otherwise a value within plus or minus the filter
            // of ReadMax for the same controller and pin, bounds included, is dropped. For
            // example, with ReadMax 20 and filter 0.5, any value from 19.5 to 20.5 is not stored.
            if (filter != 0)
            {
                double v = ReadMax(_Fields.Controller.Id, _Fields.Pin);
                double inf = v - filter;
                double sup = v + filter;
                if (_Fields.Value >= inf && _Fields.Value <= sup)
                    return "";
            }

            // Control Alarm
            if (new alphaFrameWork.Code().RunFunction(sensor.Fields.Alarm.ToString(), _Fields.Value, -1).Equals("true"))
                _Fields.Alarm = 1;
            else
                _Fields.Alarm = 0;

            // By this point Alarm is 1 only when the sensor's alarm function, run on the
            // calibrated value with -1 as its second argument, returned exactly "true". Any other
            // reply gives 0.
            SensorsSnap_e t = new SensorsSnap_e();
            t.Fields = _Fields;
            // A false result from the data layer gives message 2.
            if (t.Insert())
                return "";
            else
                return G(2);
        }

        /// <summary>
        /// Repeats Insert's lookup, calibration, filter and alarm steps but generates no Id, so the
        /// row is identified by whatever Id _Fields already holds. A filtered value returns empty
        /// text without updating anything.
        /// </summary>
        public string Update()
        {
            alphaFrameWork.AlphaFramework fc = new alphaFrameWork.AlphaFramework();
            string FormName = "SensorsSnap_Update";

            if (!fc.customizationControl(FormName))
                return G(3) + FormName + " !!";

            Sensors sensor = new Sensors();
            string message = sensor.Read(sensor.getIdFromPin(_Fields.Controller.Id + "'" + _Fields.Pin));
            if (message.Length > 0)
                return message;
            SensorType sensorType = new SensorType("%");
            sensorType.Read(sensor.Fields.SensorType.Id);

            string calibrated = new alphaFrameWork.Code().RunFunction(sensorType.Fields.Calibration.ToString(), _Fields.IOTValue, _Fields.IOTms);
            try
            {
                if (calibrated.Substring(0, 10).Equals("Error Line") || calibrated.Substring(0, 10).Equals("Can't load"))
                {
                    return "Error Calibration";
                }
            }
            catch
            {
            }
            _Fields.Value = Convert.ToDouble(calibrated, CultureInfo.InvariantCulture);

            // Control Filter
            double filter = sensor.Fields.Filter;
            if (filter != 0)
            {
                double v = ReadMax(_Fields.Controller.Id, _Fields.Pin);
                double inf = v - filter;
                double sup = v + filter;
                // Same inclusive band as in Insert, so a value near the current maximum leaves the
                // stored row unchanged.
                if (_Fields.Value >= inf && _Fields.Value <= sup)
                    return "";
            }

            // Control Alarm
            if (new alphaFrameWork.Code().RunFunction(sensor.Fields.Alarm.ToString(), _Fields.Value, -1).Equals("true"))
                _Fields.Alarm = 1;
            else
                _Fields.Alarm = 0;

            SensorsSnap_e t = new SensorsSnap_e();
            t.Fields = _Fields;
            // A false result gives message 4.
            if (t.Update())
                return "";
            else
                return G(4);
        }

        /// <summary>
        /// Deletes by the id argument rather than by _Fields.Id, though _Fields is still handed to
        /// the data layer. A permission refusal gives message 3 and a failed delete gives message
        /// 6.
        /// </summary>
        public string Delete(string idToDelete)
        {
            alphaFrameWork.AlphaFramework fc = new alphaFrameWork.AlphaFramework();
            string FormName = "SensorsSnap_Delete";

            if (!fc.customizationControl(FormName))
                return G(3) + FormName + " !!";

            SensorsSnap_e t = new SensorsSnap_e();
            t.Fields = _Fields;
            if (t.Delete(idToDelete))
                return "";
            else
                return G(6);
        }

        /// <summary>
        /// Only ReadZoom among the table queries passes the current _Fields to the data layer. The
        /// others ignore this instance's state.
        /// </summary>
        public DataTable ReadZoom(string FormName)
        {
            SensorsSnap_e t = new SensorsSnap_e();
            t.Fields = _Fields;
            return t.ReadZoom(FormName);
        }

        public DataTable ReadZoomMax(string block, DateTime dt)
        {
            SensorsSnap_e t = new SensorsSnap_e();
            return t.ReadZoomMax(block, dt);
        }

        public DataTable ReadDates(string block, DateTime dt)
        {
            SensorsSnap_e t = new SensorsSnap_e();
            return t.ReadDates(block, dt);
        }

        /// <summary>
        /// Εαν το ssApp.AlphaFramework.lang είναι gr επιστρέφει 
        /// και ελληνικό string, σε διαφορετική περίπτωση επιστρέφει
        /// αγγλικό string.
        /// </summary>
        /// <param name="idToFind">Το criterio αναζήτησης</param>
        /// <returns>Κενό εάν όλα πήγαν καλά ή μήνυμα αναγνώρισης λάθους</returns>
        public string Read (string idToFind)
        {
            // On a zero or negative count from the data layer, the old _Fields is kept and message
            // 5 is returned.
            alphaFrameWork.AlphaFramework ssApp = new alphaFrameWork.AlphaFramework();
            string FormName = "SensorsSnap_Read";

            if (!ssApp.customizationControl(FormName))
                return G(3) + FormName + " !!";

            SensorsSnap_e t = new SensorsSnap_e();
            if (t.Read(idToFind) > 0)
            {
                _Fields = t.Fields;
                return "";
            }
            else
                return G(5);
        }

        /// <summary>
        /// Also supplies the centre of the filter band used by Insert and Update.
        /// </summary>
        public double ReadMax(string Controller, string Pin)
        {
            return new SensorsSnap_e().ReadMax(Controller, Pin);
        }

        public string ReadMaxId(string Controller, string Pin, DateTime dDT)
        {
            return new SensorsSnap_e().ReadMaxId(Controller, Pin, dDT);
        }

        public DataTable ReadSnaps(DateTime dt, string Controller, string Pin, int periods)
        {
            return new SensorsSnap_e().ReadSnaps(dt, Controller, Pin, periods);
        }

        /// <summary>
        /// Για ενα δωσμένο αισθητήριο διαβάζει τις τιμές του τα τελευταία                  X
        /// δευτερόλεπτα με βάση μία χρονική στιγμή αναφοράς (Ημερομηνία-ώρα).
        /// </summary>
        /// <param name="evrysec">Κάθε πόσα δευτερόλεπτα θα εμφανίζεται μία μέτρηση</param>
        /// <param name="dt">Η ημερομηνία - ωρα αναφοράς</param>
        /// <returns>Πίνακα με τα παρακάτω πεδία: dt, Value, RegDateTime</returns>
        public DataTable ReadSnapsTime(DateTime dt, string Controller, string Pin, int evrysec, int periods)
        {
            return new SensorsSnap_e().ReadSnapsTime(dt, Controller, Pin, evrysec, periods);
        }

        public DataTable ReadSnapsAvr(DateTime dt, string Controller, string Pin, int evrysec, int periods)
        {
            return new SensorsSnap_e().ReadSnapsAvr(dt, Controller, Pin, evrysec, periods);
        }

        public DataTable ReadSnapsAvg(DateTime dt, string Controller, List<string> Pin, int evrysec, int periods)
        {
            // Same delegation as ReadSnapsTime, but for several pins of one controller given as a
            // list.
            return new SensorsSnap_e().ReadSnapsAvg(dt, Controller, Pin, evrysec, periods);
        }
    }
}
