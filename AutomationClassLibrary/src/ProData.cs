/*
 * Wraps ProData rows for callers. Insert, Update, Delete and Read first ask
 * AlphaFramework.customizationControl with a fixed name such as "ProData_Insert", and return a
 * localized message when it refuses. Otherwise they copy Fields into a new ProData_e, run the
 * matching data call, and turn success into an empty string and failure into a message from S.G.
 * ReadZoom, ReadZoomExec and ReadZoomDescription skip that check and return data directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using alphaFrameWork;


namespace AutomationClassLibrary.BusinessObjects
{
    public class ProData
    {
        private ItemProDataModel _fields;

        /// <summary>
        /// The language is read once per instance from a new AlphaFramework, and S keeps it for
        /// every message lookup.
        /// </summary>
        S _s = new S(new AlphaFramework().lang);
        private class S
        {
            string lang = "gr";
            public S(string _lang) { lang = _lang; }
            /// <summary>
            /// Picks Greek text when lang is "gr" and English otherwise. Ids 1 to 6 return a
            /// message; any other id returns a not-found string. For example, G(7) with lang "en"
            /// reaches the break and returns "String not found".
            /// </summary>
            public string G(int id)
            {
                switch (lang)
                {
                    case "gr":
                        switch (id)
                        {
                            case 1: return "Άπορρίφθηκε απο το customization -> control -> "; 
                            case 2: return "Δεν μπορώ να βρω την εγγραφή\n\nΗ εγγραφή μπορει να μην υπάρχει !";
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

        public ProData()
        {
            Fields = new ItemProDataModel();
        }

        /// <summary>
        /// Puts StringToFind into Id, Description, CodeC and DefStatus and leaves Serial empty.
        /// </summary>
        public ProData(string StringToFind)
        {
            Fields = new ItemProDataModel(StringToFind);
        }

        public ItemProDataModel Fields
        {
            get
            {
                return _fields;
            }
            set
            {
                _fields = value;
            }
        }

        /// <summary>
        /// Assigns a new GUID when Id is empty so the ID-only insert always has a key. An empty
        /// return string means success.
        /// </summary>
        public string Insert()
        {
            AlphaFramework _AlphaFramework = new AlphaFramework();
            string FunctionName = "ProData_Insert";
            if (!_AlphaFramework.customizationControl(FunctionName)) return _s.G(1) + FunctionName + " !!";

            if (_fields.Id.Length == 0) _fields.Id = Guid.NewGuid().ToString();

            ProData_e aProData_e = new ProData_e();
            // ProData_e works on this same object, so the generated Id stays visible through
            // Fields after the call.
            aProData_e.Fields = _fields;
            if (aProData_e.Insert() == true) return ""; else return _s.G(2);
        }

        public string Update()
        {
            AlphaFramework _AlphaFramework = new AlphaFramework();
            string FunctionName = "ProData_Update";
            if (!_AlphaFramework.customizationControl(FunctionName)) return _s.G(3) + FunctionName + " !!";

            ProData_e aProData_e = new ProData_e();
            aProData_e.Fields = _fields;
            if (aProData_e.Update() == true) return ""; else return _s.G(4);
        }

        public string Delete(string idToDelete)
        {
            AlphaFramework _AlphaFramework = new AlphaFramework();
            string FunctionName = "ProData_Delete";
            // Fields is passed along, but the data call deletes by idToDelete, so Fields need not
            // describe the row removed.
            if (!_AlphaFramework.customizationControl(FunctionName)) return _s.G(3) + FunctionName + " !!";

            ProData_e aProData_e = new ProData_e();
            aProData_e.Fields = _fields;
            if (aProData_e.Delete(idToDelete) == true) return ""; else return _s.G(6);
        }

        /// <summary>
        /// Filters by the values in Fields with no customization check. A failing query comes back
        /// as an empty DataTable.
        /// </summary>
        public DataTable ReadZoom(string FormName)
        {
            ProData_e aProData_e = new ProData_e();
            aProData_e.Fields = _fields;
            return aProData_e.readZoom(FormName);
        }

        /// <summary>
        /// Returns CodeC of every row whose DefStatus is '1', ordered by Serial.
        /// ReadZoomDescription uses the same filter and sort but returns Description.
        /// </summary>
        public List<string> ReadZoomExec()
        {
            ProData_e aProData_e = new ProData_e();
            return aProData_e.readZoomExec();
        }

        public List<string> ReadZoomDescription()
        {
            ProData_e aProData_e = new ProData_e();
            return aProData_e.readZoomDescription();
        }

        /// <summary>
        /// Fields is replaced only when ProData_e reports at least one row. On zero rows or -1,
        /// Fields stays as it was and message 5 is returned.
        /// </summary>
        public string Read (string idToFind)
        {
            AlphaFramework _AlphaFramework = new AlphaFramework();
            string FunctionName = "ProData_Read";
            if (!_AlphaFramework.customizationControl(FunctionName)) return _s.G(3) + FunctionName + " !!";

            ProData_e aProData_e = new ProData_e();
            if (aProData_e.Read(idToFind) > 0)
            {
                _fields = aProData_e.Fields;
                return "";
            }
            else return _s.G(5);
        }


    }
}
