/*
 * Seeds pins, a sensor type, a controller, a sensor, a relay and a decision, each deleted first so
 * the program can be run again. It then reads the sensor back, prints two zoom lists, runs the
 * decision's CodeC text through ExecuteFunction and prints the latest relay values of C1.
 */
using System;
using System.Data;
using AutomationClassLibrary.BusinessObjects;
using alphaFrameWork;

namespace example
{
    /// <summary>
    /// Builds a small plant through the library in the working folder's database (the one the
    /// server uses), lists it, switches the relays once through CustomClassLibrary and prints the
    /// relay states.
    /// </summary>
    class Program
    {
        static void Main()
        {
            datalayer db = new datalayer();
            // INSERT OR REPLACE keeps reruns from failing on existing pin ids; P1 is named A0 and
            // P2 D0.
            db.ExecuteNonQuery("INSERT OR REPLACE INTO FilPin (ID, Name) VALUES (@p0, @p1)", new object[] { "P1", "A0" });
            db.ExecuteNonQuery("INSERT OR REPLACE INTO FilPin (ID, Name) VALUES (@p0, @p1)", new object[] { "P2", "D0" });

            SensorType type = new SensorType();
            type.Delete("T1");
            type.Fields.Id = "T1";
            type.Fields.Description = "Temperature";
            type.Fields.Calibration = "value * 0.1";
            type.Fields.Gauge.id = "1";
            type.Fields.MaxValue = 100;
            Show("SensorType.Insert", type.Insert());

            Controllers controller = new Controllers();
            controller.Delete("C1");
            controller.Fields.Id = "C1";
            controller.Fields.Description = "Greenhouse controller";
            controller.Fields.Block.id = "05";
            controller.Fields.InterValP = 60;
            controller.Fields.InterValD = 5;
            controller.Fields.InterValA = 10;
            controller.Fields.InterValR = 2;
            // The interval values are what ReadParams in the server later returns for C1.
            Show("Controllers.Insert", controller.Insert());

            Sensors sensor = new Sensors();
            sensor.Delete("S1");
            sensor.Fields.Id = "S1";
            sensor.Fields.Description = "Air temperature";
            sensor.Fields.Controller.Id = "C1";
            sensor.Fields.SensorType.Id = "T1";
            sensor.Fields.Pin.id = "P1";
            sensor.Fields.Theme.id = "2";
            sensor.Fields.Alarm = "value > 30";
            Show("Sensors.Insert", sensor.Insert());

            Relays relay = new Relays();
            relay.Delete("R1");
            relay.Fields.Id = "R1";
            relay.Fields.Description = "Fan";
            relay.Fields.Controller.Id = "C1";
            relay.Fields.Pin.id = "P2";
            relay.Fields.Clickable = "1";
            Show("Relays.Insert", relay.Insert());

            ProData decision = new ProData();
            decision.Delete("D1");
            decision.Fields.Id = "D1";
            decision.Fields.Description = "Fan on";
            // D0 is the name given to pin P2, which relay R1 uses, and C1 is the controller
            // created above.
            decision.Fields.CodeC = "<CustomClassLibrary().Clickable_All(1,D0,C1,false)/>";
            decision.Fields.DefStatus = "1";
            decision.Fields.Serial = "1";
            Show("ProData.Insert", decision.Insert());

            Sensors read = new Sensors();
            // Read fills the nested controller, type, pin and theme fields that the next line
            // prints.
            read.Read("S1");
            Console.WriteLine("Sensor " + read.Fields.Description + ": controller " + read.Fields.Controller.Description + ", type " + read.Fields.SensorType.Description + " (" + read.Fields.SensorType.Gauge.name + "), pin " + read.Fields.Pin.name + ", theme " + read.Fields.Theme.name);
            // The object initializer sets the block id on the sensor's nested controller, the same
            // "05" given to C1, before ReadZoom runs.
            Print("Sensors of block 05", new Sensors("%") { Fields = { Controller = { Block = { id = "05" } } } }.ReadZoom(""));
            Print("Relays", new Relays("%").ReadZoom(""));

            Show("ExecuteFunction", new CustomClassLibrary.CustomClassLibrary.Functionality().ExecuteFunction(decision.Fields.CodeC));
            Print("Relay states of C1", new RelaysSnaps().ReadZoomMaxFromController("C1"));
        }

        static void Show(string what, string result)
        {
            // An empty result means success, the same rule the server uses when Insert returns a
            // non-empty string as an error.
            Console.WriteLine(what + ": " + (result == "" ? "ok" : result));
        }

        static void Print(string title, DataTable table)
        {
            Console.WriteLine(title + ":");
            foreach (DataRow row in table.Rows)
            {
                string line = " ";
                foreach (DataColumn column in table.Columns)
                    if (column.DataType != typeof(byte[]))
                        line += " " + column.ColumnName + "=" + row[column];
                Console.WriteLine(line);
            }
        }
    }
}
