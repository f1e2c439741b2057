using System;
using System.Globalization;
using System.IO;
using AutomationClassLibrary.BusinessObjects;
using alphaFrameWork;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Automation.Tests
{
    /// <summary>
    /// Gives each test a fresh working folder, and so a fresh database made from schema.sql, and
    /// stores a small plant through the library: controller C1 in block 05, sensor type T1
    /// (calibration value * 0.1, gauge 1), pins P1 = A0 and P2 = D0, sensor S1 on A0 with alarm
    /// value &gt; 30, relay R1 on D0.
    /// </summary>
    public abstract class Plant : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "automation-" + Guid.NewGuid().ToString("N"));
        private readonly string _previous = Environment.CurrentDirectory;

        protected Plant()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "customization"));
            Environment.CurrentDirectory = Folder;
        }

        public virtual void Dispose()
        {
            Environment.CurrentDirectory = _previous;
            try { Directory.Delete(Folder, true); } catch { }
        }

        /// <summary>Writes customization/alphaframework.ini of the working folder.</summary>
        protected void Settings(string lines)
        {
            File.WriteAllText(Path.Combine(Folder, "customization", "alphaframework.ini"), lines);
        }

        /// <summary>Runs action under a culture that writes decimals with a comma.</summary>
        protected static void CommaDecimals(Action action)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { action(); } finally { CultureInfo.CurrentCulture = culture; }
        }

        protected static void Pin(string id, string name)
        {
            Assert.True(new datalayer().ExecuteNonQuery("INSERT INTO FilPin (ID, Name) VALUES (@p0, @p1)", new object[] { id, name }));
        }

        protected static void Build(double filter = 0)
        {
            Pin("P1", "A0");
            Pin("P2", "D0");
            Controllers controller = new Controllers();
            controller.Fields.Id = "C1";
            controller.Fields.Description = "Greenhouse";
            controller.Fields.Block.id = "05";
            controller.Fields.InterValP = 60;
            controller.Fields.InterValD = 5;
            controller.Fields.InterValA = 10;
            controller.Fields.InterValR = 2;
            Assert.Equal("", controller.Insert());
            SensorType type = new SensorType();
            type.Fields.Id = "T1";
            type.Fields.Description = "Temperature";
            type.Fields.Calibration = "value * 0.1";
            type.Fields.Gauge.id = "1";
            Assert.Equal("", type.Insert());
            Sensor("S1", "P1", filter);
            Relays relay = new Relays();
            relay.Fields.Id = "R1";
            relay.Fields.Description = "Fan";
            relay.Fields.Controller.Id = "C1";
            relay.Fields.Pin.id = "P2";
            relay.Fields.pictureOn = new byte[] { 1, 2 };
            Assert.Equal("", relay.Insert());
        }

        /// <summary>Stores a sensor "Air" of type T1, theme 2, alarm value &gt; 30.</summary>
        protected static void Sensor(string id, string pin, double filter = 0, string controller = "C1")
        {
            Sensors sensor = new Sensors();
            sensor.Fields.Id = id;
            sensor.Fields.Description = "Air";
            sensor.Fields.Controller.Id = controller;
            sensor.Fields.SensorType.Id = "T1";
            sensor.Fields.Pin.id = pin;
            sensor.Fields.Theme.id = "2";
            sensor.Fields.Alarm = "value > 30";
            sensor.Fields.Filter = filter;
            Assert.Equal("", sensor.Insert());
        }

        /// <summary>Stores a raw reading of sensor S1 taken at the given time.</summary>
        protected static string Snap(double raw, DateTime at)
        {
            SensorsSnap snap = new SensorsSnap();
            snap.Fields.Controller.Id = "C1";
            snap.Fields.Pin = "A0";
            snap.Fields.IOTValue = raw;
            snap.Fields.RegDateTime = at;
            return snap.Insert();
        }
    }
}
