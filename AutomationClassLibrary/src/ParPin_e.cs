/*
 * Builds the fixed option lists behind ParPin in memory, with no database access. GetTable creates
 * a two-column id/name table for the requested TypeOfPar. ReadZoom returns that table whole, and
 * Read picks one row by position and copies it into Fields. Labels for Status, GaugeValue and the
 * default list come from the nested S table in Greek or English, while block and theme names are
 * fixed text.
 */
using alphaFrameWork;
using System.Data;
using AutomationClassLibrary.BusinessObjects;

namespace AutomationClassLibrary.BusinessObjects
{
    internal class ParPin_e
    {
        /// <summary>
        /// Filled by Read; ParPin takes this object after each call.
        /// </summary>
        private ItemParPinModel _fields;
        /// <summary>
        /// The language is read once from AlphaFramework.lang when the object is created.
        /// </summary>
        private S _s = new S(new AlphaFramework().lang);


        public ParPin_e()
        {
            Fields = new ItemParPinModel();
        }

        public ParPin_e(string StringToFind)
        {
            Fields = new ItemParPinModel(StringToFind);
        }

        public ItemParPinModel Fields
        {
            get { return _fields; }
            set { _fields = value; }
        }

        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        //Read Function
        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        public void Read(ParPin.TypeOfPar type, int idToFind)
        {
            // The table is rebuilt on every call, so each Read pays for a full list build, which
            // is 99 rows for BlockValue.
            DataTable dt = GetTable(type);

            // These lookups use "ID" and "Name" while GetTable names the columns "id" and "name";
            // DataTable resolves them by a case-insensitive match. idToFind must lie between 0 and
            // the row count minus one, or the row indexer throws.
            _fields.id = dt.Rows[idToFind]["ID"].ToString();
            _fields.name = dt.Rows[idToFind]["Name"].ToString();

        }



        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        //ReadZoom Function
        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        public DataTable ReadZoom(ParPin.TypeOfPar type)
        {
            return GetTable(type);

        }



        private DataTable GetTable(ParPin.TypeOfPar type)
        {
            // Every list shares the table name "Result" and the two columns id and name.
            DataTable dt = new DataTable("Result");

            dt.Columns.Add("id");
            dt.Columns.Add("name");


            // Every case except BlockValue fills and adds this row as its first entry; BlockValue
            // makes its own rows.
            DataRow row = dt.NewRow();
            switch (type)
            {
                // Status: ids 0 to 2 with messages 1 to 3.
                case ParPin.TypeOfPar.Status:

                    row["id"] = "0";
                    row["name"] = _s.G(1);
                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row["id"] = "1";
                    row["name"] = _s.G(2);
                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row["id"] = "2";
                    row["name"] = _s.G(3);
                    dt.Rows.Add(row);

                    break;


                // GaugeValue: ids 0 to 2, labelled with messages 6 to 8.
                case ParPin.TypeOfPar.GaugeValue:

                    row["id"] = "0";
                    row["name"] = _s.G(6);
                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row["id"] = "1";
                    row["name"] = _s.G(7);
                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row["id"] = "2";
                    row["name"] = _s.G(8);
                    dt.Rows.Add(row);

                    break;

                case ParPin.TypeOfPar.BlockValue:

                    string st;

                    // Builds 99 rows with ids "01" to "99"; row position i-1 holds block i, so
                    // ParPin.Read(BlockValue, 4) yields "05".
                    for (int i = 1; i < 100; i++)
                    {
                        st = i.ToString();
                        // Pads one-digit numbers to two characters: 7 gives "07" and "Block 07",
                        // while 42 stays "42".
                        if (st.Length < 2)
                        {

                            st = "0" + st;

                        }

                        row = dt.NewRow();
                        row["id"] = st;
                        row["name"] = "Block " + st;
                        dt.Rows.Add(row);

                    }


                    break;

                // ThemeStyle: nine fixed names whose ids 0 to 8 equal their row positions, which
                // lets Sensors_e.Read use the stored theme number directly as the row index.
                case ParPin.TypeOfPar.ThemeStyle:

                    row["id"] = "0";
                    row["name"] = "Black";
                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row["id"] = "1";
                    row["name"] = "Blue";
                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row["id"] = "2";
                    row["name"] = "Metro";
                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row["id"] = "3";
                    row["name"] = "Nome";
                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row["id"] = "4";
                    row["name"] = "Office2016Black";
                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row["id"] = "5";
                    row["name"] = "Office2016Colorful";
                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row["id"] = "6";
                    row["name"] = "Office2016Gray";
                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row["id"] = "7";
                    row["name"] = "Office2016White";
                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row["id"] = "8";
                    row["name"] = "Silver";
                    dt.Rows.Add(row);


                    break;

                // Any other type, including web, gets two rows: an empty id with message 4 and id
                // "1" with message 5.
                default:


                    row["id"] = "";
                    row["name"] = _s.G(4);
                    dt.Rows.Add(row);

                    row = dt.NewRow();
                    row["id"] = "1";
                    row["name"] = _s.G(5);
                    dt.Rows.Add(row);


                    break;


            }

            return dt;
        }


        /// <summary>
        /// Label lookup: "gr" selects Greek and any other language selects English; an unknown
        /// number returns a fallback text.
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
                                return "Δεδομένα απο τον Server !";
                            case 2:
                                return "Τοπικά δεδομένα !";
                            case 3:
                                return "Τα δεδομένα έχουν μεταφερθεί στον server !";
                            case 4:
                                return "Τοπικά";
                            case 5:
                                return "Web";
                            case 6:
                                return "Ψηφιακό";
                            case 7:
                                return "Γραμμικό";
                            case 8:
                                return "Ακτινικό";
                        }
                        return "Δεν βρέθηκε η συμβολοσειρά";

                    default:
                        switch (id)
                        {
                            case 1:
                                return "Data from Server !";
                            case 2:
                                return "Local data !";
                            case 3:
                                return "Data transfered to Server !";
                            case 4:
                                return "Local";
                            case 5:
                                return "Web";
                            case 6:
                                return "Digital";
                            case 7:
                                return "Linear";
                            case 8:
                                return "Radial";
                        }
                        break;
                }

                return "String not found";
            }

        }


    }
}
