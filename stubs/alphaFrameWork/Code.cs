// Stand-in for the maker's alphaFrameWork framework, which can't be had: the script runner of
// calibrations, alarms and decisions.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace alphaFrameWork
{
    public class Code
    {
        public string RunFunction(string code)
        {
            return RunFunction(code, 0, 0);
        }

        /// <summary>
        /// A "&lt;CustomClassLibrary().Name(args)/&gt;" text goes to CustomClassLibrary's
        /// ExecuteFunction; any other text is a DataColumn expression over value and ms, whose
        /// result comes back as invariant text.
        /// </summary>
        public string RunFunction(string code, double value, double ms)
        {
            if (code.StartsWith("<CustomClassLibrary()."))
                return RunCustom(code);
            try
            {
                if (code.Trim() == "")
                    throw new SyntaxErrorException("empty expression");
                DataTable table = new DataTable();
                table.Columns.Add("value", typeof(double));
                table.Columns.Add("ms", typeof(double));
                table.Columns.Add("result", typeof(object), code);
                table.Rows.Add(value, ms);
                object result = table.Rows[0]["result"];
                if (result is bool)
                    return (bool)result ? "true" : "false";
                return Convert.ToString(result, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                return "Error Line 1: " + ex.Message;
            }
        }

        private static string RunCustom(string code)
        {
            object functionality;
            try
            {
                Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomClassLibrary.dll"));
                functionality = Activator.CreateInstance(assembly.GetType("CustomClassLibrary.CustomClassLibrary+Functionality", true));
            }
            catch (Exception ex)
            {
                return "Can't load CustomClassLibrary: " + ex.Message;
            }
            return (string)functionality.GetType().GetMethod("ExecuteFunction").Invoke(functionality, new object[] { code });
        }
    }
}
