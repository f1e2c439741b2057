/*
 * Wraps sensor records for callers in the same way as Relays. Insert, Update, Delete and Read ask
 * AlphaFramework.customizationControl with names such as "Sensors_Read". They return localized
 * text from S on refusal or failure and an empty string on success, each passing Fields to a new
 * Sensors_e. ReadZoom and getIdFromPin go straight to Sensors_e without the check. Read adopts the
 * model Sensors_e filled only when it reports more than zero rows.
 */
using System;
using System.Data;
using alphaFrameWork;


namespace AutomationClassLibrary.BusinessObjects
{
    public class Sensors
    {

        private ItemSensorsModel _Fields;


        /// <summary>
        /// S captures the language once. Messages 1 and 3 are prefixes that callers complete with
        /// the function name and " !!", giving for example "Rejected by customization -&gt; control
        /// -&gt; Sensors_Update !!".
        /// </summary>
        S _s = new S(new AlphaFramework().lang);
        private class S

        {
            string lang = "gr";
            public S(string _lang) { lang = _lang; }
            /// <summary>
            /// Returns Greek text when lang is "gr" and English otherwise for ids 1 to 6. Any other
            /// id yields a not-found string in that language.
            /// </summary>
            public string G(int id)
            {
                switch (lang)
                {
                    case "gr":
                        switch (id)
                        {
                            case 1: return "Άπορρίφθηκε απο το customization -> control -> ";
                            case 2: return "Δεν μπορώ να εισάγω την εγγραφή\n\nΗ εγγραφή μπορει να υπάρχει !";
                            case 3: return "Άπορρίφθηκε απο το customization -> control -> ";
                            case 4: return "Δεν ενημέρωσα την εγγραφή !\n\nη εγγραφή δεν υπάρχει!";
                            case 5: return "Δεν βρήκα την εγγραφή! \n\nη εγγραφή δεν υπάρχει !";
                            case 6: return "Δεν μπόρεσα να σβήσω την εγγραφή\n\nη εγγραφή δεν υπάρχει !";
                        }
                        return "Δεν βρέθηκε η συμβολοσειρά";
                    default:
                        switch (id)
                        {
                            case 1: return "Not allowed from customization -> control -> ";
                            case 2: return "Unable to enter the record\n\nThis entry may exist !";
                            case 3: return "Rejected by customization -> control -> ";
                            case 4: return "Unable to update registration\n\nThis record does not exist or is not deleted!";
                            case 5: return "Unable to read registration! \n\nThis record does not exist or is deleted!";
                            case 6: return "Unable to erase registration\n\nThis record does not exist or is deleted!";
                        }
                        break;
                }
                return "String not found";
            }
        }

        public Sensors()
        {
            _Fields = new ItemSensorsModel();
        }

        public Sensors(string StringToFind)
        {
            _Fields = new ItemSensorsModel(StringToFind);
        }

        public ItemSensorsModel Fields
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

        public string Insert()
        {
            AlphaFramework _AlphaFramework = new AlphaFramework();
            string FunctionName = "Sensors_Insert";
            if (!_AlphaFramework.customizationControl(FunctionName)) return _s.G(1) + FunctionName + " !!";

            // An empty Id gets a new GUID before the data layer sees the record, and the caller
            // can read the new key back through Fields.
            if (_Fields.Id.Length < 1) _Fields.Id = Guid.NewGuid().ToString();

            Sensors_e aSensors_e = new Sensors_e();
            aSensors_e.Fields = _Fields;
            // Sensors_e receives this same Fields object, so any changes it makes are visible to
            // the caller.
            if (aSensors_e.Insert() == true) return ""; else return _s.G(2);
        }

        public string Update()
        {
            AlphaFramework _AlphaFramework = new AlphaFramework();
            string FunctionName = "Sensors_Update";
            if (!_AlphaFramework.customizationControl(FunctionName)) return _s.G(3) + FunctionName + " !!";

            Sensors_e aSensors_e = new Sensors_e();
            aSensors_e.Fields = _Fields;
            if (aSensors_e.Update() == true) return ""; else return _s.G(4);
        }

        /// <summary>
        /// Sensors_e is given Fields, but idToDelete is the value passed to its Delete call.
        /// </summary>
        public string Delete(string idToDelete)
        {
            AlphaFramework _AlphaFramework = new AlphaFramework();
            string FunctionName = "Sensors_Delete";
            if (!_AlphaFramework.customizationControl(FunctionName)) return _s.G(3) + FunctionName + " !!";
 
            Sensors_e aSensors_e = new Sensors_e();
            aSensors_e.Fields = _Fields;
            if (aSensors_e.Delete(idToDelete) == true) return ""; else return _s.G(6);
        }

        /// <summary>
        /// Skips the customization check and returns whatever table Sensors_e builds from the
        /// current Fields.
        /// </summary>
        public DataTable ReadZoom(string FormName)
        {
            Sensors_e aSensors_e = new Sensors_e();
            aSensors_e.Fields = _Fields;
            return aSensors_e.ReadZoom(FormName);
        }

        public string Read(string idToFind)
        {
            AlphaFramework _AlphaFramework = new AlphaFramework();
            string FunctionName = "Sensors_Read";
            if (!_AlphaFramework.customizationControl(FunctionName)) return _s.G(3) + FunctionName + " !!";

            Sensors_e aSensors_e = new Sensors_e();
            // Fields is replaced only for a positive count; otherwise the current Fields stay and
            // message 5 is returned.
            if (aSensors_e.Read(idToFind) > 0)
            {
                _Fields = aSensors_e.Fields;
                return "";
            }
            else return _s.G(5);
        }

        /// <summary>
        /// Delegates to Sensors_e.getIdFromPin without a customization check and returns its result
        /// unchanged.
        /// </summary>
        public string getIdFromPin(string pin)
        {
            Sensors_e aSensors_e = new Sensors_e();

            return aSensors_e.getIdFromPin(pin);

        }


    }
}
