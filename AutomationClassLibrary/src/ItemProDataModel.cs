namespace AutomationClassLibrary.BusinessObjects
{
    /// <summary>
    /// General program settings stored one per row in the ProData table, keyed by Id.
    /// </summary>
    public class ItemProDataModel
    {
        //Τα Pro data αποτελούν γενικές ρυθμίσεις του προγράμματος. 
        //Η τιμές καθορίζονται απο τον χρήστη π.χ. Serial αριθμούς, κωδικοί υπολογιστών κλπ

        private string _Id;
        private string _Description;
        private string _CodeC;
        private string _DefStatus;    // Ετσι ή αλλιώς αυτή η παράμετρος (value) είναι ενεργή για όλους. Πχ E-mail Από ή τύπος σειριακής πόρτας
        private string _Serial;

        public ItemProDataModel()
        {
            _Id = "";
            _Description = "";
            _CodeC = "";
            _DefStatus = "";
            _Serial = "";
        }

        /// <summary>
        /// Puts the same search text into every text field except Serial, so the object can act as
        /// a filter for ReadZoom.
        /// </summary>
        public ItemProDataModel(string StringToFind)
        {
            _Id = StringToFind;
            _Description = StringToFind;
            _CodeC = StringToFind;
            _DefStatus = StringToFind;
            // Serial stays empty here, so a search built from this object does not filter on it.
            _Serial = "";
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
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        public string CodeC
        {
            get
            {
                return _CodeC;
            }
            set
            {
                _CodeC = value;
            }
        }
        public string DefStatus
        {
            get
            {
                return _DefStatus;
            }
            set
            {
                _DefStatus = value;
            }
        }
     
        public string Serial
        {
            get
            {
                return _Serial;
            }
            set
            {
                _Serial = value;
            }
        }
    }
}
