/*
 * Turns a call string such as "<CustomClassLibrary().Clickable_All(1,5,002,true)/>" into a
 * function name and a list of arguments, then runs the matching function. Clickable_All is the
 * only name it recognises. ExecuteFunction first asks the framework's customizationControl whether
 * the call is allowed, and if not it returns a localized rejection text from S. Clickable_All
 * writes RelaysSnaps records for the given controller and for controllers "001" to "016".
 * Exceptions raised while parsing or writing come back as message strings instead of being thrown.
 */
using System;
using System.Collections.Generic;
using AutomationClassLibrary.BusinessObjects;

namespace CustomClassLibrary
{
    public class CustomClassLibrary
    {
        public class Functionality
        {
            private S _s = new S(new alphaFrameWork.AlphaFramework().lang);

            /// <summary>
            /// Picks message text by id and language. "gr" gives Greek, any other language gives
            /// English, and an unknown id gives a not-found text. The constructor always replaces
            /// the initial "gr".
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
                                default:
                                    return "Δεν βρέθηκε η συμβολοσειρά";
                            }
                        default:
                            switch (id)
                            {
                                case 1:
                                    return "Rejected by customization -> control -> ";
                                default:
                                    return "String not found";
                            }
                    }
                }
            }

            public string ExecuteFunction(string args)
            {
                alphaFrameWork.AlphaFramework f = new alphaFrameWork.AlphaFramework();
                String FunctionName = "Custom_Functionality_ExecuteFunction";

                // The rejection text is message 1, then the function name, then " !!".
                if (!f.customizationControl(FunctionName)) return _s.G(1) + FunctionName + " !!";

                args = args.Replace("<CustomClassLibrary().", "");

                string fn = "";

                try
                {
                    // The name is the text before the first "(". If there is no "(", IndexOf
                    // returns -1, Substring throws, and the exception message is returned.
                    fn = args.Substring(0, args.IndexOf("("));
                }
                catch (Exception ex) { return ex.Message; }

                // In the example above, fn becomes "Clickable_All" and args becomes
                // "1,5,002,true". Replace removes every copy of the name, including any inside the
                // arguments.
                args = args.Replace(fn, "").Replace("(", "").Replace(")/>", "");

                List<string> fs = new List<string>();

                string t = "";

                string _t;

                // Splits on commas one character at a time, with no quoting, so values cannot
                // contain commas. Two commas in a row produce an empty entry, and a trailing empty
                // piece is dropped below.
                for (int j = 0; j < args.Length; j++)
                {
                    _t = args.Substring(j, 1);

                    if (_t.Equals(","))
                    {
                        fs.Add(t);

                        t = "";
                    }
                    else
                        t = t + _t;
                }

                if (t.Length > 0)
                    fs.Add(t);

                Functions_e fe = new Functions_e();

                try
                {
                    switch (fn)
                    {
                        case "Clickable_All":
                            // Fewer than four arguments makes fs[n] throw, and the message is
                            // returned. The first argument is parsed as Int16 before widening to
                            // Int32.
                            return fe.Clickable_All(Convert.ToInt16(fs[0]), fs[1], fs[2], Convert.ToBoolean(fs[3]));

                        default:
                            // An unknown function name returns "false" rather than an error
                            // message.
                            return "false";
                    }
                }
                catch (Exception ex) { return ex.Message; }
            }
        }

        private class Functions_e
        {
            /// <summary>
            /// V greater than 0 stores "0", otherwise "1". Every record gets the current time, 3000
            /// ms and 1 replay.
            /// </summary>
            public string Clickable_All(Int32 V, string Pin, string Controller, bool Update)
            {
                try
                {
                    RelaysSnaps relaysSnaps = new RelaysSnaps();
                    relaysSnaps.Fields.Pin = Pin;
                    relaysSnaps.Fields.Controller.Id = Controller;
                    relaysSnaps.Fields.RegDateTime = DateTime.Now;

                    string Value = "1";

                    if (V > 0)
                        Value = "0";

                    relaysSnaps.Fields.Value = Value;
                    relaysSnaps.Fields.ms = 3000;
                    relaysSnaps.Fields.replays = 1;

                    if(Update)
                    {
                        // When updating, the Id comes from ReadMax for this controller, pin and
                        // time before Update runs. Otherwise a new Guid is inserted.
                        relaysSnaps.Fields.Id = relaysSnaps.ReadMax(relaysSnaps.Fields.Controller.Id, relaysSnaps.Fields.Pin, relaysSnaps.Fields.RegDateTime, true);
                        relaysSnaps.Update();
                    }
                    else
                    {
                        relaysSnaps.Fields.Id = Guid.NewGuid().ToString();
                        relaysSnaps.Insert();
                    }

                    // Writes controller ids zero-padded to three digits, for example i=7 gives
                    // "007" and i=12 gives "012". A Controller argument equal to one of these ids
                    // is written twice.
                    for (var i = 1; i <= 16; i++)
                    {
                        RelaysSnaps rs = new RelaysSnaps();
                        rs.Fields.Pin = Pin;

                        if (i< 10)
                            rs.Fields.Controller.Id = "00" + i.ToString();
                        else
                            rs.Fields.Controller.Id = "0" + i.ToString();

                        rs.Fields.RegDateTime = DateTime.Now;
                        rs.Fields.Value = Value;
                        rs.Fields.ms = 3000;
                        rs.Fields.replays = 1;

                        if (Update)
                        {
                            rs.Fields.Id = rs.ReadMax(rs.Fields.Controller.Id, rs.Fields.Pin, rs.Fields.RegDateTime, true);
                            rs.Update();
                        }
                        else
                        {
                            rs.Fields.Id = Guid.NewGuid().ToString();
                            rs.Insert();
                        }
                    }
                }
                catch (Exception ex) { return ex.Message; }

                // An empty string means every write finished without an exception.
                return "";
            }
        }
    }
}
