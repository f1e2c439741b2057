/*
 * Wraps relay records for callers. Insert, Update, Delete and Read ask
 * AlphaFramework.customizationControl with a name such as "Relays_Update", and on refusal return
 * S.G text followed by that name. Otherwise they copy Fields into a new Relays_e, run the data
 * call, and return an empty string on success or a localized failure message. ReadZoom and
 * getIdFromPin bypass the check. Read swaps in the Relays_e model only when a row was found.
 */
using System;
using System.Data;
using alphaFrameWork;


namespace AutomationClassLibrary.BusinessObjects
{
    public class Relays
    {
        //Αυτή η κλάση ονομάζεται έτσι λόγω το οτι οι modbus relay controller έχουν καθορισμένα Coils (γνωστά και ως relays )

        private ItemRelaysModel _Fields;


        /// <summary>
        /// The language string is captured when this Relays object is built, so a later language
        /// change needs a new instance.
        /// </summary>
        S _s = new S(new AlphaFramework().lang);
        private class S
        {
            string lang = "gr";
            public S(string _lang) { lang = _lang; }
            /// <summary>
            /// Maps message ids 1 to 6 to text. An unknown id returns a not-found string in the
            /// same language: G(9) under "gr" gives the Greek one, and under any other lang gives
            /// "String not found".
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

        public Relays()
        {
            _Fields = new ItemRelaysModel();
        }

        public Relays(string StringToFind)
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

        public string Insert()
        {
            AlphaFramework _AlphaFramework = new AlphaFramework();
            string FunctionName = "Relays_Insert";
            if (!_AlphaFramework.customizationControl(FunctionName)) return _s.G(1) + FunctionName + " !!";

            // An empty Id gets a new GUID so Relays_e.Insert has a key for its ID-only row and for
            // the following Update.
            if (_Fields.Id.Length < 1) _Fields.Id = Guid.NewGuid().ToString();

            Relays_e aRelays_e = new Relays_e();
            aRelays_e.Fields = _Fields;
            // False here covers both a failed ID insert and a failed column or picture update
            // after which the row's deletion was attempted.
            if (aRelays_e.Insert() == true) return ""; else return _s.G(2);
        }

        public string Update()
        {
            AlphaFramework _AlphaFramework = new AlphaFramework();
            string FunctionName = "Relays_Update";
            if (!_AlphaFramework.customizationControl(FunctionName)) return _s.G(3) + FunctionName + " !!";

            Relays_e aRelays_e = new Relays_e();
            aRelays_e.Fields = _Fields;
            if (aRelays_e.Update() == true) return ""; else return _s.G(4);
        }

        public string Delete(string idToDelete)
        {
            AlphaFramework _AlphaFramework = new AlphaFramework();
            string FunctionName = "Relays_Delete";
            if (!_AlphaFramework.customizationControl(FunctionName)) return _s.G(3) + FunctionName + " !!";

            Relays_e aRelays_e = new Relays_e();
            aRelays_e.Fields = _Fields;
            // Relays_e deletes by idToDelete alone; Fields plays no part in which row goes.
            if (aRelays_e.Delete(idToDelete) == true) return ""; else return _s.G(6);
        }

        /// <summary>
        /// Uses Fields as the filter. When Fields.Controller.Block.id is non-blank and has no '%',
        /// Relays_e lists every relay of that block instead.
        /// </summary>
        public DataTable ReadZoom(string FormName)
        {
            Relays_e aRelays_e = new Relays_e();
            aRelays_e.Fields = _Fields;
            return aRelays_e.ReadZoom(FormName);
        }

        public string Read(string idToFind)
        {
            AlphaFramework _AlphaFramework = new AlphaFramework();
            string FunctionName = "Relays_Read";
            if (!_AlphaFramework.customizationControl(FunctionName)) return _s.G(3) + FunctionName + " !!";

            Relays_e aRelays_e = new Relays_e();
            // Fields is replaced only for a positive count; otherwise the current Fields stay and
            // message 5 is returned.
            if (aRelays_e.Read(idToFind) > 0)
            {
                _Fields = aRelays_e.Fields;
                return "";
            }
            else return _s.G(5);
        }

        /// <summary>
        /// Expects the controller id, a single quote, then the pin name, for example 12'K1. The
        /// result is the relay id, or an empty string on any failure.
        /// </summary>
        public string getIdFromPin(string pin)
        {
            Relays_e aRelays_e = new Relays_e();

            return aRelays_e.getIdFromPin(pin);
        }


    }
}
