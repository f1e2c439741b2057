// Stand-in for the maker's alphaFrameWork framework, which can't be had: settings, customization
// control, number and date helpers and the filters of the zoom lists, written from this project's
// callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace alphaFrameWork
{
    public class AlphaFramework
    {
        /// <summary>
        /// Message language of the business objects: "gr" Greek, anything else English.
        /// </summary>
        public string lang = Setting("lang", "en");

        /// <summary>
        /// Reads key=value lines from customization/alphaframework.ini in the working folder; a
        /// missing file or key gives the default.
        /// </summary>
        internal static string Setting(string key, string defaultValue)
        {
            string path = Path.Combine("customization", "alphaframework.ini");
            if (!File.Exists(path))
                return defaultValue;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && line.Substring(0, eq).Trim() == key)
                    return line.Substring(eq + 1).Trim();
            }
            return defaultValue;
        }

        /// <summary>
        /// False when the function name is in the comma-separated setting "refuse".
        /// </summary>
        public bool customizationControl(string name)
        {
            return !Setting("refuse", "").Split(',').Select(s => s.Trim()).Contains(name);
        }

        public double MakeNo(string text, int digits)
        {
            double number;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return Math.Round(number, digits);
            return 0;
        }

        public DateTime MakeDate(string text)
        {
            DateTime date;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            return DateTime.MinValue;
        }

        /// <summary>
        /// The stand-in sets no row limit on a zoom list.
        /// </summary>
        public string GetZoomTop(string formName)
        {
            return "";
        }

        /// <summary>
        /// "1=1", then a Like condition for each public text property of the model that is not
        /// "", "%" or "^", and an equality for each numeric one that is not 0.
        /// </summary>
        public string WhereFunc(object fields, string table, bool reserved = false)
        {
            string where = "1=1";
            foreach (PropertyInfo property in fields.GetType().GetProperties())
            {
                object value = property.GetValue(fields, null);
                if (value is string)
                    where += WhereFuncF(table + "." + property.Name, (string)value, reserved);
                else if ((value is double || value is int) && Convert.ToDouble(value) != 0)
                    where += " And " + table + "." + property.Name + " = " + Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return where;
        }

        public string WhereFuncF(string column, string value, bool reserved)
        {
            if (value == "" || value == "%" || value == "^")
                return "";
            return " And " + column + " Like '" + value.Replace("'", "''") + "'";
        }
    }
}
