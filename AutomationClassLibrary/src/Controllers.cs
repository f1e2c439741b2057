/*
 * Holds a controller record in ItemControllersModel and runs its insert, update, delete, read and
 * list operations through Controllers. Those operations return an empty string on success and a
 * localized message otherwise. Insert, Update, Delete and Read first ask
 * AlphaFramework.customizationControl whether the named operation code is allowed, and stop with a
 * rejection text if it is not. Each operation creates a fresh Controllers_e, hands it the model
 * held in Fields, and turns its boolean or count result into a message. Read is the only call that
 * replaces Fields, and only when a row was found, so callers should take Fields again after it.
 */
using System;
using alphaFrameWork;
using System.Data;

namespace AutomationClassLibrary.BusinessObjects
{


    /// <summary>
    /// With the default constructor no field is null: strings are empty, Block is an empty id/name
    /// pair and Picture is a zero-length array, so callers can use them without null checks.
    /// </summary>
    public class ItemControllersModel
    {
        //--------------------------------------------------------
        //variables (fields)
        //--------------------------------------------------------

        private string _Id;
        private string _Description;
        private string _Comments;
        /// <summary>
        /// The block this controller belongs to, as an id/name pair; Sensors_e.ReadZoom reads its
        /// id to decide whether to list only the sensors of one block.
        /// </summary>
        private ItemParPinModel _Block;
        /// <summary>
        /// A zero-length array, not null, when no picture is set.
        /// </summary>
        private Byte[] _Picture;
        /// <summary>
        /// Four numeric settings; both constructors give all four the same starting value.
        /// </summary>
        private Double _InterValA;
        private Double _InterValD;
        private Double _InterValP;
        private Double _InterValR;


        //--------------------------------------------------------
        //constructor
        //--------------------------------------------------------
        public ItemControllersModel()
        {

            //initialize variables
            _Id = "";
            _Description = "";
            _Comments = "";
            _Block = new ItemParPinModel();
            _Picture = new Byte[0];
            _InterValA = 0;
            _InterValD = 0;
            _InterValP = 0;
            _InterValR = 0;
        }

        /// <summary>
        /// Builds a search template: each text field, including the nested Block, takes the search
        /// string itself, and all four intervals share the one number AlphaFramework.MakeNo derives
        /// from it. So new Controllers("%") carries "%" in Id, Description, Comments and Block.
        /// </summary>
        public ItemControllersModel(string StringToFind)
        {

            //initialize variables
            _Id = StringToFind;
            _Description = StringToFind;
            _Comments = StringToFind;
            _Block = new ItemParPinModel(StringToFind);
            _Picture = new Byte[0];
            _InterValA = new AlphaFramework().MakeNo(StringToFind, 4);
            _InterValD = _InterValA;
            _InterValP = _InterValA;
            _InterValR = _InterValA;
        }



        //--------------------------------------------------------
        //properties
        //--------------------------------------------------------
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

        public ItemParPinModel Block
        {

            get { return _Block; }
            set { _Block = value; }

        }

        public Byte[] Picture
        {

            get { return _Picture; }
            set { _Picture = value; }

        }

        public Double InterValA
        {

            get { return _InterValA; }
            set { _InterValA = value; }

        }

        public Double InterValD
        {

            get { return _InterValD; }
            set { _InterValD = value; }

        }
        public Double InterValP
        {

            get { return _InterValP; }
            set { _InterValP = value; }

        }
        public Double InterValR
        {

            get { return _InterValR; }
            set { _InterValR = value; }

        }







    }



    /// <summary>
    /// Operation layer for one controller record. Every call builds its own Controllers_e and
    /// AlphaFramework, so nothing is kept between calls except Fields.
    /// </summary>
    public class Controllers
    {

        /// <summary>
        /// The record that Insert, Update, Delete and ReadZoom hand to Controllers_e; Read replaces
        /// it with the object Controllers_e filled.
        /// </summary>
        private ItemControllersModel _Fields;
        /// <summary>
        /// Message table whose language is fixed once, from AlphaFramework.lang, when this object
        /// is created.
        /// </summary>
        private S _s = new S(new AlphaFramework().lang);


        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        //constructors
        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------

        public Controllers()
        {
            _Fields = new ItemControllersModel();

        }

        public Controllers(string StringToFind)
        {

            _Fields = new ItemControllersModel(StringToFind);

        }

        public ItemControllersModel Fields
        {

            get { return _Fields; }
            set { _Fields = value; }
        }


        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        //Insert Function
        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        public string Insert()
        {

            AlphaFramework alphaFrame = new AlphaFramework();
            string FuncCode = "Controllers_Insert";
            // customizationControl receives the operation code; when it refuses, the result is
            // message 1 followed by the code and " !!", and nothing reaches the data layer.
            if (!alphaFrame.customizationControl(FuncCode)) //ελεγχος στοιχείων
                return _s.G(1) + FuncCode + " !!";

            // An empty Id is replaced by a new GUID string before saving, so Fields.Id holds the
            // generated key after the call; a non-empty Id is kept as given, and a null Id throws
            // here.
            if (_Fields.Id.Length < 1)
            {

                _Fields.Id = Guid.NewGuid().ToString();

            }


            Controllers_e Controllers_e = new Controllers_e();
            Controllers_e.Fields = _Fields;
            // Success is signalled by an empty string, so callers must test for "" rather than for
            // a bool.
            if (Controllers_e.Insert())
            {
                return "";

            }
            else
            {
                return _s.G(2);
            }


        }


        //-----------------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------------
        //Update Function
        //-----------------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------------
        public string Update()
        {

            AlphaFramework alphaFrame = new AlphaFramework();
            string FuncCode = "Controllers_Update";
            // Update keeps whatever Id Fields holds; unlike Insert, it does not generate one.
            if (!alphaFrame.customizationControl(FuncCode)) //ελεγχος στοιχείων
                return _s.G(3) + FuncCode + " !!";

            Controllers_e Controllers_e = new Controllers_e();
            Controllers_e.Fields = _Fields;
            if (Controllers_e.Update())
            {
                return "";

            }
            else
            {
                return _s.G(4);
            }


        }



        //-----------------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------------
        //Delete Function
        //-----------------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------------
        public string Delete(string idToDelete)
        {

            AlphaFramework alphaFrame = new AlphaFramework();
            string FuncCode = "Controllers_Delete";
            // The rejection text reuses message 3, the same one Update and Read use.
            if (!alphaFrame.customizationControl(FuncCode)) //ελεγχος στοιχείων
                return _s.G(3) + FuncCode + " !!";


            Controllers_e Controllers_e = new Controllers_e();
            Controllers_e.Fields = _Fields;
            // The row to remove is chosen by idToDelete, not by Fields.Id, even though Fields is
            // still handed over.
            if (Controllers_e.Delete(idToDelete))
            {
                return "";

            }
            else
            {
                return _s.G(6);
            }


        }


        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        //ReadZoom Function
        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        public DataTable ReadZoom(String FormName)
        {

            // No customization check runs for listing; the table comes straight from
            // Controllers_e.ReadZoom after Fields has been handed over.
            Controllers_e Controller_e = new Controllers_e();
            Controller_e.Fields = _Fields;
            return Controller_e.ReadZoom(FormName);

        }

        //-----------------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------------
        //Read Function
        //-----------------------------------------------------------------------------------------------
        //-----------------------------------------------------------------------------------------------
        public string Read(string idToFind)
        {

            AlphaFramework alphaFrame = new AlphaFramework();
            string FuncCode = "Controllers_Read";
            if (!alphaFrame.customizationControl(FuncCode)) //ελεγχος στοιχείων
                return _s.G(3) + FuncCode + " !!";

            Controllers_e Controllers_e = new Controllers_e();

            // A count above zero counts as found, and only then is Fields swapped for the object
            // Controllers_e filled. With zero, Fields keeps its previous values, which
            // Sensors_e.Read then copies as they are.
            if (Controllers_e.Read(idToFind) > 0)
            {
                _Fields = Controllers_e.Fields;

                return "";
            }
            else
            {
                return _s.G(5);
            }


        }

        /// <summary>
        /// Message lookup by number: lang "gr" selects the Greek set and any other value selects
        /// the English set.
        /// </summary>
        private class S
        {
            private string lang = "gr";

            public S(string _lang)
            {
                lang = _lang;
            }

            /// <summary>
            /// Numbers 1 to 6 stand for Insert rejection, Insert failure, rejection of the other
            /// operations, Update failure, Read failure and Delete failure; any other number gives
            /// the fallback text of the chosen language.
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
                                return "Δεν μπορώ να βρώ την εγγραφή\n\nΗ εγγραφή μπορει να μην υπάρχει !";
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
                        // The English branch leaves the switch and reaches the shared fallback
                        // below.
                        break;
                }

                return "String not found";
            }

        }


    }



}
