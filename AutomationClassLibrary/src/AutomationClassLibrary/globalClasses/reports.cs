/*
 * Declares an empty reports class whose only member is a parameterless constructor that does
 * nothing.
 */
using System.Windows.Forms;
using System.IO.Ports;

namespace AutomationClassLibrary.globalClasses
{
    public class reports
    {
        public reports()
        {
        }
    }
}
