/*
 * Exercises the automation library's business objects against stored data: controllers, sensor
 * types, sensors, relays, decisions (ProData), sensor and relay snapshots, pin parameter lists,
 * refusals and error messages. Each test sets up its plant through the inherited Plant helpers
 * (Pin, Build, Sensor, Snap, Settings). It then drives one object through Insert, Read, Update,
 * ReadZoom and Delete, and checks both the returned string and the stored rows. Every write or
 * read method answers an empty string on success and a message otherwise, so most assertions
 * compare against "". Objects built with "%" serve zoom listings, where any Fields that are set
 * act as filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AutomationClassLibrary.BusinessObjects;
using Xunit;

namespace Automation.Tests
{
    public class LibraryTests : Plant
    {
        /// <summary>
        /// Fixed reference time for snapshot timestamps: today at 12:00, taken once. Offsets of a
        /// few seconds, such as Noon.AddSeconds(-40), stay on the same day.
        /// </summary>
        private static readonly DateTime Noon = DateTime.Today.AddHours(12);

        /// <summary>
        /// Turns one column of every row into text, in row order, so numeric cells compare as
        /// strings such as "40". A column name that does not exist throws from the DataRow indexer.
        /// </summary>
        private static List<string> Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToList();
        }

        [Fact]
        public void ControllersInsertReadUpdateZoomAndDelete()
        {
            // The block row "07" is pinned first so the controller's Block.id points at an
            // existing entry. The zoom later shows that entry as BlockDescription "Block 07".
            Pin("07", "Block 07");
            Controllers controller = new Controllers();
            controller.Fields.Description = "Hall";
            controller.Fields.Block.id = "07";
            controller.Fields.InterValP = 30;
            // Insert answers "" on success and fills Fields.Id with a new GUID string. The later
            // Read, zoom and Delete all use that id.
            Assert.Equal("", controller.Insert());
            string id = controller.Fields.Id;
            Assert.True(Guid.TryParse(id, out _));

            // A fresh object is read back so the checks see the stored row, not the fields still
            // held by controller.
            Controllers read = new Controllers();
            Assert.Equal("", read.Read(id));
            Assert.Equal(30, read.Fields.InterValP);
            read.Fields.InterValR = 4.5;
            // The update runs inside CommaDecimals, and a second fresh object must still read
            // InterValR back as 4.5.
            CommaDecimals(() => Assert.Equal("", read.Update()));
            Controllers again = new Controllers();
            again.Read(id);
            Assert.Equal(4.5, again.Fields.InterValR);

            // Build adds its own controller, so the unfiltered zoom counts two: the one inserted
            // here and Build's.
            Build();
            Assert.Equal(2, new Controllers("%").ReadZoom("").Rows.Count);
            // Setting Block.id on a "%" zoom object filters the listing to block "07", which
            // leaves only the inserted controller.
            Controllers zoom = new Controllers("%");
            zoom.Fields.Block.id = "07";
            DataTable block = zoom.ReadZoom("");
            Assert.Equal(new[] { id }, Column(block, "id"));
            Assert.Equal("Block 07", block.Rows[0]["BlockDescription"]);

            // After Delete, a Read of the same id answers a non-empty message instead of "".
            Assert.Equal("", read.Delete(id));
            Assert.NotEqual("", new Controllers().Read(id));
        }

        [Fact]
        public void SensorTypeInsertReadUpdateZoomAndDelete()
        {
            // Build stores sensor type T1 with calibration "value * 0.1" and gauge "Linear".
            // Setting gauge id "2" reads back as "Radial".
            Build();
            SensorType type = new SensorType();
            Assert.Equal("", type.Read("T1"));
            Assert.Equal("value * 0.1", type.Fields.Calibration);
            Assert.Equal("Linear", type.Fields.Gauge.name);
            type.Fields.Gauge.id = "2";
            Assert.Equal("", type.Update());
            type.Read("T1");
            Assert.Equal("Radial", type.Fields.Gauge.name);
            SensorType zoom = new SensorType("%");
            // The description filter takes a % wildcard, so "Temp%" matches T1 alone.
            zoom.Fields.Description = "Temp%";
            Assert.Equal(new[] { "T1" }, Column(zoom.ReadZoom(""), "id"));
            Assert.Equal("", type.Delete("T1"));
            // Deleting T1 leaves no sensor types at all, so T1 is the only one Build stores.
            Assert.Empty(new SensorType("%").ReadZoom("").Rows);
        }

        [Fact]
        public void SensorsReadGivesThePinNameThroughFilPin()
        {
            Build();
            // Read fills the nested Pin, Controller, SensorType and Theme fields. The pin id P1
            // comes from the sensor row, and its name A0 comes from the pin list.
            Sensors sensor = new Sensors();
            Assert.Equal("", sensor.Read("S1"));
            Assert.Equal("P1", sensor.Fields.Pin.id);
            Assert.Equal("A0", sensor.Fields.Pin.name);
            Assert.Equal("Greenhouse", sensor.Fields.Controller.Description);
            Assert.Equal("Temperature", sensor.Fields.SensorType.Description);
            Assert.Equal("Metro", sensor.Fields.Theme.name);
        }

        [Fact]
        public void SensorsZoomByControllerAndByBlockAndIdFromPin()
        {
            Build();
            // With Id set to "^", this object is filtered by Controller.Id: C1 lists its pin A0,
            // and C2 has no sensors.
            Sensors byController = new Sensors("");
            byController.Fields.Id = "^";
            byController.Fields.Controller.Id = "C1";
            Assert.Equal(new[] { "A0" }, Column(byController.ReadZoom(""), "PinDescription"));
            byController.Fields.Controller.Id = "C2";
            Assert.Empty(byController.ReadZoom("").Rows);

            // A "%" object filtered by the controller's block "05" gives Build's sensor with its
            // pin name and gauge id "1", the Linear gauge.
            Sensors byBlock = new Sensors("%");
            byBlock.Fields.Controller.Block.id = "05";
            DataTable block = byBlock.ReadZoom("");
            Assert.Equal(new[] { "A0" }, Column(block, "Pin"));
            Assert.Equal("1", block.Rows[0]["Gauge"]);

            // getIdFromPin takes the controller and pin name joined by an apostrophe, "C1'A0", and
            // answers the sensor id. It answers "" when no sensor matches, including after the
            // sensor is deleted.
            Assert.Equal("S1", new Sensors().getIdFromPin("C1'A0"));
            Assert.Equal("", new Sensors().getIdFromPin("C1'D0"));
            Assert.Equal("", new Sensors().Delete("S1"));
            Assert.Equal("", new Sensors().getIdFromPin("C1'A0"));
        }

        [Fact]
        public void RelaysReadZoomAndIdFromPin()
        {
            Build();
            Relays relay = new Relays();
            // Build's relay R1 sits on pin D0 of C1. It stores pictureOn as the bytes 1 and 2, and
            // pictureOff as an empty array.
            Assert.Equal("", relay.Read("R1"));
            Assert.Equal("D0", relay.Fields.Pin.name);
            Assert.Equal(new byte[] { 1, 2 }, relay.Fields.pictureOn);
            Assert.Empty(relay.Fields.pictureOff);
            relay.Fields.Description = "Heater";
            Assert.Equal("", relay.Update());
            // After the update, the block "05" zoom shows the new description "Heater", and the
            // unfiltered zoom names the controller by its description.
            Relays zoom = new Relays("%");
            zoom.Fields.Controller.Block.id = "05";
            Assert.Equal(new[] { "Heater" }, Column(zoom.ReadZoom(""), "Description"));
            Assert.Equal(new[] { "Greenhouse" }, Column(new Relays("%").ReadZoom(""), "Controller"));
            Assert.Equal("R1", relay.getIdFromPin("C1'D0"));
            // A key with no apostrophe answers "" instead of an id.
            Assert.Equal("", relay.getIdFromPin("no quote"));
            Assert.Equal("", relay.Delete("R1"));
            Assert.Empty(new Relays("%").ReadZoom("").Rows);
        }

        [Fact]
        public void ProDataListsActiveDecisionsInSerialOrder()
        {
            // Each row is description, serial and default status. The serial also forms the code,
            // so "off" gets "value > 0" and status "0".
            foreach (string[] row in new[] { new[] { "second", "2", "1" }, new[] { "off", "0", "0" }, new[] { "first", "1", "1" } })
            {
                ProData data = new ProData();
                data.Fields.Description = row[0];
                data.Fields.CodeC = "value > " + row[1];
                data.Fields.Serial = row[1];
                data.Fields.DefStatus = row[2];
                Assert.Equal("", data.Insert());
            }
            // ReadZoomExec and ReadZoomDescription list only decisions with DefStatus "1", ordered
            // by Serial. So "first" (serial 1) comes before "second" (serial 2), and "off" is left
            // out.
            ProData list = new ProData();
            Assert.Equal(new[] { "value > 1", "value > 2" }, list.ReadZoomExec());
            Assert.Equal(new[] { "first", "second" }, list.ReadZoomDescription());

            // The generated id is found by zooming on the description "off"; in this listing the
            // id column is named "ID".
            ProData zoom = new ProData("%");
            zoom.Fields.Description = "off";
            string id = Column(zoom.ReadZoom(""), "ID").Single();
            ProData read = new ProData();
            Assert.Equal("", read.Read(id));
            // Turning DefStatus to "1" makes the third decision active, so the executable list
            // grows to three.
            read.Fields.DefStatus = "1";
            Assert.Equal("", read.Update());
            Assert.Equal(3, list.ReadZoomExec().Count);
            Assert.Equal("", read.Delete(id));
            Assert.Equal(2, new ProData("%").ReadZoom("").Rows.Count);
        }

        [Fact]
        public void SensorsSnapInsertStoresTheCalibratedValue()
        {
            Build();
            // Snap stores a raw reading of 250 for C1/A0. The T1 calibration "value * 0.1" gives
            // the stored Value 25, while IOTValue keeps the raw 250.
            Assert.Equal("", Snap(250, DateTime.Now));
            DataTable rows = new SensorsSnap("%").ReadZoom("");
            Assert.Single(rows.Rows);
            Assert.Equal(25.0, (double)rows.Rows[0]["Value"], 6);
            Assert.Equal(250.0, (double)rows.Rows[0]["IOTValue"], 6);
        }

        [Fact]
        public void SensorsSnapAlarmFilterUpdateAndDelete()
        {
            CommaDecimals(() =>
            {
                // With filter 0.5, the second reading (253, which calibrates to 25.3) is not kept,
                // as the two remaining rows show. The reading of 400 gives 40 and raises the
                // alarm, while 25 does not.
                Build(filter: 0.5);
                Assert.Equal("", Snap(250, Noon));
                Assert.Equal("", Snap(253, Noon.AddSeconds(1)));
                Assert.Equal("", Snap(400, Noon.AddSeconds(2)));
            });
            DataTable rows = new SensorsSnap("%").ReadZoom("");
            // The zoom lists the newest row first: 40 before 25.
            Assert.Equal(new[] { "40", "25" }, Column(rows, "Value"));
            Assert.Equal(new[] { "1", "0" }, Column(rows, "Alarm"));

            SensorsSnap snap = new SensorsSnap();
            // ReadMaxId answers the id of the newest snapshot at or before the given time, here
            // the 400 reading at +2 s.
            string id = snap.ReadMaxId("C1", "A0", Noon.AddSeconds(5));
            Assert.Equal("", snap.Read(id));
            // Update recalculates from the new raw value: 100 calibrates to 10, which also clears
            // the alarm.
            snap.Fields.IOTValue = 100;
            Assert.Equal("", snap.Update());
            snap.Read(id);
            Assert.Equal(10, snap.Fields.Value, 6);
            Assert.Equal(0, snap.Fields.Alarm);
            Assert.Equal("", snap.Delete(id));
            Assert.Single(new SensorsSnap("%").ReadZoom("").Rows);
        }

        [Fact]
        public void SensorsSnapHistoryReads()
        {
            Build();
            // Raw readings 100, 100, 400, 300, 500 are stored 10 s apart from -40 s to noon, and
            // calibrate to 10, 10, 40, 30, 50.
            int[] raws = { 100, 100, 400, 300, 500 };
            for (int i = 0; i < raws.Length; i++)
                Snap(raws[i], Noon.AddSeconds(10 * i - 40));
            SensorsSnap history = new SensorsSnap();
            // ReadMax gives the highest calibrated value, 50. ReadMaxId at -5 s picks the reading
            // stored at -10 s, which is 30.
            Assert.Equal(50, history.ReadMax("C1", "A0"), 6);
            string id = history.ReadMaxId("C1", "A0", Noon.AddSeconds(-5));
            history.Read(id);
            Assert.Equal(30, history.Fields.Value, 6);

            // A second controller C2 in block 05, with sensor S2 on pin P1, adds one reading: 700
            // at -10 s, which calibrates to 70 and raises the alarm.
            Controllers second = new Controllers();
            second.Fields.Id = "C2";
            second.Fields.Block.id = "05";
            Assert.Equal("", second.Insert());
            Sensor("S2", "P1", controller: "C2");
            SensorsSnap other = new SensorsSnap();
            other.Fields.Controller.Id = "C2";
            other.Fields.Pin = "A0";
            other.Fields.IOTValue = 700;
            other.Fields.RegDateTime = Noon.AddSeconds(-10);
            Assert.Equal("", other.Insert());
            // ReadZoomMax gives each controller of block 05 its newest reading up to -5 s.
            // ReadDates at noon gives six rows: the five C1 readings plus the one for C2.
            DataTable max = history.ReadZoomMax("05", Noon.AddSeconds(-5));
            Assert.Equal(new[] { "C1=30/0", "C2=70/1" }, max.Rows.Cast<DataRow>().Select(r => r["Controller"] + "=" + r["Value"] + "/" + r["Alarm"]).OrderBy(r => r));
            Assert.Equal(6, history.ReadDates("05", Noon).Rows.Count);
            // ReadSnaps gives the 2 newest readings up to noon. ReadSnapsTime samples 4 points 5 s
            // apart, going back from noon, each taking the newest reading at or before it: 0 → 50,
            // -5 → 30, -10 → 30, -15 → 40.
            Assert.Equal(new[] { "50", "30" }, Column(history.ReadSnaps(Noon, "C1", "A0", 2), "Value"));
            Assert.Equal(new[] { "50", "30", "30", "40" }, Column(history.ReadSnapsTime(Noon, "C1", "A0", 5, 4), "Value"));
            // The two averages equal the mean of all five values, 140 / 5 = 28, and the mean of
            // the four newest, 130 / 4 = 32.5.
            DataTable avr = history.ReadSnapsAvr(Noon, "C1", "A0", 10, 4);
            Assert.Equal(28, (double)avr.Rows[0]["Value"], 6);
            Assert.Equal(32.5, (double)avr.Rows[1]["Value"], 6);
            // The period is the 3 newest readings up to -10 s (10, 40, 30); the global values cover all five.
            DataTable avg = history.ReadSnapsAvg(Noon.AddSeconds(-10), "C1", new List<string> { "A0" }, 10, 3);
            Assert.Equal(new[] { "Average Median (1th value)", "Average Mode (more often value)", "Average range (Max - Min)", "Max", "Min" }, Column(avg, "Description"));
            Assert.Equal(new[] { "30", "40", "30", "40", "10" }, Column(avg, "Period"));
            // Over all five values the median is 30, the mode is 10 (stored twice), and the range
            // is 50 - 10 = 40.
            Assert.Equal(new[] { "30", "10", "40", "50", "10" }, Column(avg, "Global"));
        }

        /// <summary>
        /// Inserts one relay snapshot of C1/D0 with the given value and time, asserts that the
        /// insert succeeded, and answers the new id.
        /// </summary>
        private static string RelaySnap(string value, DateTime at)
        {
            RelaysSnaps snap = new RelaysSnaps();
            snap.Fields.Controller.Id = "C1";
            snap.Fields.Pin = "D0";
            snap.Fields.Value = value;
            snap.Fields.RegDateTime = at;
            Assert.Equal("", snap.Insert());
            return snap.Fields.Id;
        }

        [Fact]
        public void RelaysSnapsInsertReadUpdateMaxAndDelete()
        {
            Build();
            // The value "1" is stored at -10 s and "0" at noon.
            string first = RelaySnap("1", Noon.AddSeconds(-10));
            string last = RelaySnap("0", Noon);
            RelaysSnaps snaps = new RelaysSnaps();
            // ReadMax answers the newest value by default. With true as its last argument it
            // answers the id instead, and a time limits it to snapshots at or before that time.
            Assert.Equal("0", snaps.ReadMax("C1", "D0"));
            Assert.Equal(last, snaps.ReadMax("C1", "D0", null, true));
            Assert.Equal(first, snaps.ReadMax("C1", "D0", Noon.AddSeconds(-5), true));
            Assert.Equal("", snaps.Read(first));
            Assert.Equal("Greenhouse", snaps.Fields.Controller.Description);
            // Moving the first snapshot to +10 s makes it the newest, so the controller's latest
            // value becomes "1". Deleting it brings back "0".
            snaps.Fields.RegDateTime = Noon.AddSeconds(10);
            Assert.Equal("", snaps.Update());
            DataTable latest = snaps.ReadZoomMaxFromController("C1");
            Assert.Equal(new[] { "1" }, Column(latest, "Value"));
            Assert.Equal(2, new RelaysSnaps("%").ReadZoom("").Rows.Count);
            Assert.Equal("", snaps.Delete(first));
            Assert.Equal("0", snaps.ReadMax("C1", "D0"));
        }

        [Fact]
        public void RelaysSnapsHistoryReads()
        {
            Build();
            // Relay values 0, 0, 1, 1, 0 are stored 10 s apart from -40 s to noon.
            string[] values = { "0", "0", "1", "1", "0" };
            for (int i = 0; i < values.Length; i++)
                RelaySnap(values[i], Noon.AddSeconds(10 * i - 40));
            RelaysSnaps history = new RelaysSnaps();
            // At noon the newest value is the "0" stored then. One second earlier it is the "1"
            // from -10 s.
            Assert.Equal(new[] { "0" }, Column(history.ReadZoomMax("05", Noon), "Value"));
            Assert.Equal(new[] { "1" }, Column(history.ReadZoomMax("05", Noon.AddSeconds(-1)), "Value"));
            Assert.Equal(new[] { "0", "1" }, Column(history.ReadSnaps(Noon, "C1", "D0", 2), "Value"));
            // Sampling 4 points 10 s apart from noon gives the values at 0, -10, -20 and -30 s.
            Assert.Equal(new[] { "0", "1", "1", "0" }, Column(history.ReadSnapsTime(Noon, "C1", "D0", 10, 4), "Value"));
            // 0.4 is the mean of all five values (2 / 5), and 0.5 the mean of the two newest (1
            // and 0).
            DataTable avr = history.ReadSnapsAvr(Noon, "C1", "D0", 10, 2);
            Assert.Equal(0.4, (double)avr.Rows[0]["Value"], 6);
            Assert.Equal(0.5, (double)avr.Rows[1]["Value"], 6);
            DataTable avg = history.ReadSnapsAvg(Noon, "C1", new List<string> { "D0" }, 10, 3);
            // Over the 3 newest values (0, 1, 1), the median, mode, range and max are 1 and the
            // min is 0. Over all five, 0 occurs most, so the median and mode are 0.
            Assert.Equal(new[] { "1", "1", "1", "1", "0" }, Column(avg, "Period"));
            Assert.Equal(new[] { "0", "0", "1", "1", "0" }, Column(avg, "Global"));
        }

        [Fact]
        public void ParPinListsAndReadByPosition()
        {
            ParPin par = new ParPin();
            // ReadZoom lists the fixed parameter rows of each TypeOfPar, and their names come back
            // in list order.
            Assert.Equal(new[] { "Data from Server !", "Local data !", "Data transfered to Server !" }, Column(par.ReadZoom(ParPin.TypeOfPar.Status), "name"));
            Assert.Equal(new[] { "Local", "Web" }, Column(par.ReadZoom(ParPin.TypeOfPar.web), "name"));
            Assert.Equal(new[] { "Digital", "Linear", "Radial" }, Column(par.ReadZoom(ParPin.TypeOfPar.GaugeValue), "name"));
            Assert.Equal(99, par.ReadZoom(ParPin.TypeOfPar.BlockValue).Rows.Count);
            Assert.Equal(9, par.ReadZoom(ParPin.TypeOfPar.ThemeStyle).Rows.Count);
            // Read takes a zero-based row position: position 4 of the 99 block rows is "05", and
            // position 8, the last of the 9 theme styles, is "Silver".
            par.Read(ParPin.TypeOfPar.BlockValue, 4);
            Assert.Equal("05", par.Fields.id);
            Assert.Equal("Block 05", par.Fields.name);
            par.Read(ParPin.TypeOfPar.ThemeStyle, 8);
            Assert.Equal("Silver", par.Fields.name);
        }

        [Fact]
        public void FilPinReadsOneRowAndKeepsFieldsOnAMiss()
        {
            Pin("P9", "B7");
            FilPin pin = new FilPin("%");
            // Read answers the number of rows found: 1 for the pinned P9 and 0 for P8. On a miss
            // it leaves the fields from the previous read in place.
            Assert.Equal(1, pin.Read("P9"));
            Assert.Equal("P9", pin.Fields.id);
            Assert.Equal("B7", pin.Fields.name);
            Assert.Equal(0, pin.Read("P8"));
            Assert.Equal("B7", pin.Fields.name);
        }

        [Fact]
        public void RefusedCallsAnswerTheRefusalInTheLanguage()
        {
            Build();
            // The refuse list is comma separated, and " SensorsSnap_Insert" is still refused
            // despite its leading space. Each refused call answers its message instead of running,
            // so no snapshot is stored.
            Settings("refuse=Controllers_Read, SensorsSnap_Insert,Custom_Functionality_ExecuteFunction\n");
            Assert.Equal("Rejected by customization -> control -> Controllers_Read !!", new Controllers().Read("C1"));
            Assert.Equal("Not allowed from customization -> control -> SensorsSnap_Insert !!", Snap(250, Noon));
            Assert.Empty(new SensorsSnap("%").ReadZoom("").Rows);
            // Sensors_Read is not in the list, so it still succeeds.
            Assert.Equal("", new Sensors().Read("S1"));
            // lang=gr switches both the refusal message and the ParPin names to their Greek texts.
            Settings("lang=gr\nrefuse=Custom_Functionality_ExecuteFunction\n");
            Assert.Equal("Άπορρίφθηκε απο το customization -> control -> Custom_Functionality_ExecuteFunction !!",
                new CustomClassLibrary.CustomClassLibrary.Functionality().ExecuteFunction("<CustomClassLibrary().Clickable_All(1,D0,C1,false)/>"));
            Assert.Equal("Δεδομένα απο τον Server !", Column(new ParPin().ReadZoom(ParPin.TypeOfPar.Status), "name")[0]);
        }

        [Fact]
        public void ClickableAllSwitchesTheNamedControllerAndTheSixteen()
        {
            Build();
            CustomClassLibrary.CustomClassLibrary.Functionality custom = new CustomClassLibrary.CustomClassLibrary.Functionality();
            // Clickable_All with first argument 1 writes a D0 relay snapshot for C1 and for
            // controllers "001" to "016", each with value "0".
            Assert.Equal("", custom.ExecuteFunction("<CustomClassLibrary().Clickable_All(1,D0,C1,false)/>"));
            DataTable rows = new RelaysSnaps("%").ReadZoom("");
            // The expected controllers are C1 plus the zero-padded numbers 001 to 016, sorted on
            // both sides so row order does not matter.
            string[] controllers = new[] { "C1" }.Concat(Enumerable.Range(1, 16).Select(i => i.ToString("000"))).OrderBy(c => c).ToArray();
            Assert.Equal(controllers, Column(rows, "Controller").OrderBy(c => c));
            Assert.All(Column(rows, "Value"), v => Assert.Equal("0", v));

            // With 0 and true, all rows read back as "1" and the count stays 17, so this call adds
            // no rows.
            Assert.Equal("", custom.ExecuteFunction("<CustomClassLibrary().Clickable_All(0,D0,C1,true)/>"));
            rows = new RelaysSnaps("%").ReadZoom("");
            Assert.Equal(17, rows.Rows.Count);
            Assert.All(Column(rows, "Value"), v => Assert.Equal("1", v));
        }

        [Fact]
        public void MissingRowsAnswerTheirMessagesAndKeepFields()
        {
            Controllers controller = new Controllers();
            controller.Fields.Description = "kept";
            // Read of a missing id answers the not-found message and leaves Fields.Description as
            // it was set.
            Assert.Equal("Unable to read registration! \n\nThis record does not exist or is deleted!", controller.Read("none"));
            Assert.Equal("kept", controller.Fields.Description);
            // Without Build there is no sensor behind C1/A0, so Insert and Update both answer the
            // not-found message.
            SensorsSnap snap = new SensorsSnap();
            snap.Fields.Controller.Id = "C1";
            snap.Fields.Pin = "A0";
            Assert.Equal("Unable to read registration! \n\nThis record does not exist or is deleted!", snap.Insert());
            Assert.Equal("Unable to read registration! \n\nThis record does not exist or is deleted!", snap.Update());
            ProData data = new ProData();
            data.Fields.Id = "none";
            // Updating a decision with an unknown id answers the update message instead.
            Assert.Equal("Unable to update registration\n\nThis record does not exist or is not deleted!", data.Update());
            Settings("lang=gr\n");
            // With lang=gr, the same kind of Sensors Read miss answers its Greek text.
            Assert.Equal("Δεν βρήκα την εγγραφή! \n\nη εγγραφή δεν υπάρχει !", new Sensors().Read("none"));
        }

        [Fact]
        public void ScriptErrorsAnswerTheirMessages()
        {
            Build();
            SensorType type = new SensorType();
            type.Read("T1");
            // The incomplete calibration script "value *" makes Snap answer "Error Calibration"
            // and store nothing.
            type.Fields.Calibration = "value *";
            type.Update();
            Assert.Equal("Error Calibration", Snap(250, Noon));
            Assert.Empty(new SensorsSnap("%").ReadZoom("").Rows);

            CustomClassLibrary.CustomClassLibrary.Functionality custom = new CustomClassLibrary.CustomClassLibrary.Functionality();
            // Open_All answers "false". Clickable_All with only two arguments answers a non-empty
            // message and writes no relay snapshot.
            Assert.Equal("false", custom.ExecuteFunction("<CustomClassLibrary().Open_All(1,D0,C1,false)/>"));
            string tooFew = custom.ExecuteFunction("<CustomClassLibrary().Clickable_All(1,D0)/>");
            Assert.NotEqual("", tooFew);
            Assert.Empty(new RelaysSnaps("%").ReadZoom("").Rows);
        }
    }
}
