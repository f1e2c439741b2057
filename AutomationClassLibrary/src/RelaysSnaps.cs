/*
 * Checks and forwards relay snapshot operations to RelaysSnaps_e, keeping the current
 * ItemRelaysSnapsModel in Fields. Insert, Update, Delete and Read first ask
 * AlphaFramework.customizationControl whether the named operation is allowed. Each returns an
 * empty string on success and otherwise a localized message from the nested S class. ReadZoom and
 * the other Read* queries skip that check and just pass their arguments to a new RelaysSnaps_e,
 * returning its table or string. The message language is taken from AlphaFramework.lang when the
 * object is built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using alphaFrameWork;

namespace AutomationClassLibrary.BusinessObjects
{
    public class RelaysSnaps
    {
        /// <summary>
        /// Looks up messages by number: "gr" selects the Greek texts, and any other language value
        /// selects the English ones.
        /// </summary>
        class S
        {
            private string lang = "gr";
            public S(string _lang)
            {
                lang = _lang;
            }
            /// <summary>
            /// Each language branch has its own fallback text for an id outside 1 to 6; the English
            /// branch reaches its fallback through the break below.
            /// </summary>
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
                                return "Δεν μπορώ να βρω την εγγραφή\n\nΗ εγγραφή μπορει να μην υπάρχει !";
                            case 3:
                                return "Άπορρίφθηκε απο το customization -> control -> ";
                            case 4:
                                return "Δεν ενημέρωσα την εγγραφή !\n\nη εγγραφή δεν υπάρχει!";
                            case 5:
                                return "Δεν βρήκα την εγγραφή! \n\nη εγγραφή δεν υπάρχει !";
                            case 6:
                                return "Δεν μπόρεσα να σβήσω την εγγραφή\n\nη εγγραφή δεν υπάρχει !";
                        }
                        return "Δεν βρέθηκε η συμβολοσειρά";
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
                        }
                        break;
                }
                return "String not found";
            }

        }
        /// <summary>
        /// Set only in the constructors, so the message language stays fixed for the life of this
        /// object.
        /// </summary>
        S _s;
        private ItemRelaysSnapsModel _Fields;
        
        public RelaysSnaps()
        {
            AlphaFramework af = new AlphaFramework();
            _s = new S(af.lang);
            _Fields = new ItemRelaysSnapsModel();
        }

        /// <summary>
        /// Same as the default constructor, except the model is built from StringToFind.
        /// </summary>
        public RelaysSnaps(string StringToFind)
        {
            AlphaFramework af = new AlphaFramework();
            _s = new S(af.lang);

            _Fields = new ItemRelaysSnapsModel(StringToFind);
        }

        public ItemRelaysSnapsModel Fields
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
            AlphaFramework x = new AlphaFramework();
            string n = "RelaysSnaps_Insert";

            // With English messages a refusal returns "Not allowed from customization -> control
            // -> RelaysSnaps_Insert !!".
            if (!x.customizationControl(n))
                return _s.G(1)+n+" !!";

            // An empty id is replaced by a new GUID string, so Fields holds the generated key
            // after the call.
            if (_Fields.Id.Length < 1)
                _Fields.Id = System.Guid.NewGuid().ToString();

            RelaysSnaps_e _e = new RelaysSnaps_e();
            _e.Fields = _Fields;

            if (_e.Insert())
                return "";
            else
                return _s.G(2);
        }

        public string Update()
        {
            AlphaFramework x = new AlphaFramework();
            string n = "RelaysSnaps_Update";

            // Update, Delete and Read all use message 3 for a refusal, while Insert uses message
            // 1.
            if (!x.customizationControl(n))
                return _s.G(3) + n + " !!";


            RelaysSnaps_e _e = new RelaysSnaps_e();
            _e.Fields = _Fields;
            // Any false result from the entity gives message 4, whatever the cause.
            if (_e.Update())
                return "";
            else
                return _s.G(4);
            }

            public string Delete(string idToDelete)
            {
                AlphaFramework x = new AlphaFramework();
                string n = "RelaysSnaps_Delete";

                if (!x.customizationControl(n))
                    return _s.G(3) + n + " !!";

                RelaysSnaps_e _e = new RelaysSnaps_e();
                _e.Fields = _Fields;
                if (_e.Delete(idToDelete))
                    return "";
                else
                    return _s.G(6);
            }

        public DataTable ReadZoom(string FormName)
        {
            RelaysSnaps_e _e = new RelaysSnaps_e();
            _e.Fields = _Fields;
            return _e.ReadZoom(FormName);
        }

        /// <summary>
        /// Unlike ReadZoom, this query and the ones after it give the entity no Fields, only their
        /// arguments, and skip the customization check.
        /// </summary>
        public DataTable ReadZoomMaxFromController(string controller)
        {
            RelaysSnaps_e _e = new RelaysSnaps_e();
            return _e.ReadZoomMaxFromController(controller);
            

        }

        public DataTable ReadZoomMax(string block, DateTime dt)
        {
            RelaysSnaps_e _e = new RelaysSnaps_e();
            return _e.ReadZoomMax(block, dt);
        }

        /// <summary>
        /// On success the loaded model replaces Fields; when no rows are found, Fields is left as
        /// it was and message 5 is returned.
        /// </summary>
        public string Read(string idToFind)
        {
            AlphaFramework x = new AlphaFramework();
            string n = "RelaysSnaps_Read";

            if (!x.customizationControl(n))
                return _s.G(3) + n + " !!";


            RelaysSnaps_e _e = new RelaysSnaps_e();

            if (_e.Read(idToFind) > 0)
            {
                _Fields = _e.Fields;
                return "";
            }
            else
                return _s.G(5);
            }

            public DataTable ReadSnapsTime(DateTime dt, string Controller, string Pin, int evrysec, int periods)
        {
            RelaysSnaps_e _e = new RelaysSnaps_e();
            return _e.ReadSnapsTime(dt, Controller, Pin, evrysec, periods);
        }





        /// <summary>
        /// Returns the entity's string result unchanged; dDT and id are optional and passed
        /// straight through.
        /// </summary>
        public string ReadMax(string Controller, string Pin, DateTime? dDT = null, bool id = false)
        {
            RelaysSnaps_e _e = new RelaysSnaps_e();
            return _e.ReadMax(Controller, Pin, dDT, id);
            
        }




        public DataTable ReadSnaps(DateTime dt, string Controller, string Pin, int periods)
        {
            RelaysSnaps_e _e = new RelaysSnaps_e();
            return _e.ReadSnaps(dt, Controller, Pin, periods);

        }

        public DataTable ReadSnapsAvr(DateTime dt, string Controller, string Pin, int evrysec, int periods)
        {
            RelaysSnaps_e _e = new RelaysSnaps_e();
            return _e.ReadSnapsAvr(dt, Controller, Pin, evrysec, periods);
        }
        /// <summary>
        /// Takes a list of pins instead of one and passes it straight to the entity.
        /// </summary>
        public DataTable ReadSnapsAvg(DateTime dt, string Controller, List<string> Pin, int evrysec, int periods)
        {
            RelaysSnaps_e _e = new RelaysSnaps_e();
            return _e.ReadSnapsAvg(dt, Controller, Pin, evrysec, periods);
        }

    }
}
