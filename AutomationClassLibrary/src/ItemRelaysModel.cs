/*
 * Holds one relay record in memory: text fields, a nested ItemControllersModel and
 * ItemParPinModel, integer screen bounds and two image byte arrays. Relays_e fills it from the
 * Relays table in Read and writes it back in Update. Update stores Controller.Id and Pin.id as the
 * keys and saves the two arrays with separate statements. Both constructors leave every reference
 * field non-null, so callers can dereference Controller and Pin and read array lengths straight
 * after construction.
 */
namespace AutomationClassLibrary.BusinessObjects
{
    public class ItemRelaysModel
    {
        private string _Id;
        private string _Description;
        private string _Comments;
        private ItemControllersModel _Controller;
        private int _SLeft;
        private int _STop;
        private int _SWidth;
        private int _SHeight;
        private ItemParPinModel _Pin;
        private byte[] _pictureOn;
        private byte[] _pictureOff;
        private string _Clickable;
        /// <summary>
        /// Stored with each single quote replaced by a backtick and restored on Read, so text such
        /// as alert('x') round-trips through the table.
        /// </summary>
        private string _OnClick;


        /// <summary>
        /// Uses empty strings and arrays rather than null, so Relays_e.Update can call Replace and
        /// ToString on the text fields without a check.
        /// </summary>
        public ItemRelaysModel()
        {
            _Id = "";
            _Description = "";
            _Comments = "";
            _SLeft = 0;
            _STop = 0;
            _SWidth = 0;
            _SHeight = 0;
            _Controller = new ItemControllersModel();
            _Pin = new ItemParPinModel();
            _pictureOn = new byte[0];
            _pictureOff = new byte[0];
            _Clickable = "";
            _OnClick = "";
        }

        /// <summary>
        /// Seeds Id, Description, Comments and the nested controller and pin with the same search
        /// text, and leaves bounds, images, Clickable and OnClick empty. Relays.ReadZoom can hand a
        /// model built this way to WhereFunc as its filter.
        /// </summary>
        public ItemRelaysModel(string StringToFind)
        {
            _Id = StringToFind;
            _Description = StringToFind;
            _Comments = StringToFind;
            _SLeft = 0;
            _STop = 0;
            _SWidth = 0;
            _SHeight = 0;
            _Controller = new ItemControllersModel(StringToFind);
            _Pin = new ItemParPinModel(StringToFind);
            _pictureOn = new byte[0];
            _pictureOff = new byte[0];
            _Clickable = "";
            _OnClick = "";
        }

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
        public ItemControllersModel Controller
        {
            get { return _Controller; }
            set { _Controller = value; }
        }
        

        public int SLeft
        {
            get { return _SLeft; }
            set { _SLeft = value; }
        }
        public int STop
        {
            get { return _STop; }
            set { _STop = value; }
        }
        public int SWidth
        {
            get { return _SWidth; }
            set { _SWidth = value; }
        }
        public int SHeight
        {
            get { return _SHeight; }
            set { _SHeight = value; }
        }

        public ItemParPinModel Pin
        {
            get { return _Pin; }
            set { _Pin = value; }
        }
 
        public byte[] pictureOn
        {
            get { return _pictureOn; }
            set { _pictureOn = value; }
        }

        public byte[] pictureOff
        {
            get { return _pictureOff; }
            set { _pictureOff = value; }
        }

        public string Clickable
        {
            get { return _Clickable; }
            set { _Clickable = value; }
        }
       
        public string OnClick
        {
            get { return _OnClick; }
            set { _OnClick = value; }
        }
    }
}
